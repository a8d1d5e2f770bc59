/*
 * A tree node that its constructor tags as a Folder.
 */
namespace CydeTia.Models.AdminViewModels
{
    public class FolderTreeNode : TreeNode
    {
        public FolderTreeNode()
        {
            this.MetadataType = MetadataType.Folder;
        }
    }
}
