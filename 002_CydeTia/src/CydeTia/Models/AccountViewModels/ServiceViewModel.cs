/*
 * Carries a service's id, name, folder name and ServiceType as a plain mutable object; the strings
 * stay null and the id zero until set.
 */
namespace CydeTia.Models.AccountViewModels
{
    public class ServiceViewModel
    {
        string folderName;
        int id;
        string name;
        AdminViewModels.ServiceType serviceType;

        public string FolderName { get => folderName; set => folderName = value; }
        public int Id { get => id; set => id = value; }
        public string Name { get => name; set => name = value; }
        public AdminViewModels.ServiceType ServiceType { get => serviceType; set => serviceType = value; }

        public ServiceViewModel()
        {
        }
    }
}
