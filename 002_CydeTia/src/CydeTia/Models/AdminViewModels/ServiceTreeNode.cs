/*
 * A tree node that its constructor tags as a Service, and that also stores the service's
 * ServiceType.
 */
namespace CydeTia.Models.AdminViewModels
{
    public class ServiceTreeNode : TreeNode
    {
        ServiceType serviceType;

        public ServiceTreeNode()
        {
            this.MetadataType = MetadataType.Service;
        }

        public ServiceType ServiceType { get => serviceType; set => serviceType = value; }
    }
}
