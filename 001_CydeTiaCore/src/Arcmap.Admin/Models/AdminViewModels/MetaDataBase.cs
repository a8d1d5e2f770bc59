/*
 * Base model shared by the admin view models Field, Folder, OriginDomain and Service. It gives
 * each an Id, a required Name, a State and a disabled flag.
 */
using System.ComponentModel.DataAnnotations;

namespace CydeTia.Models.AdminViewModels
{
    public class MetaDataBase
    {
        public int Id { get; set; }

        [Required(ErrorMessage = "Name is required")]
        public string Name { get; set; }
        public State State { get; set; }
        public bool IsDisabled { get; set; }
    }
}
