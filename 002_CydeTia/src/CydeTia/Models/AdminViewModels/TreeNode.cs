/*
 * Base for the admin tree nodes. Each node holds an id, a name, a MetadataType tag, a disabled
 * flag and a list of child nodes, so folders, services and layers can nest.
 */
using System.Collections.Generic;

namespace CydeTia.Models.AdminViewModels
{
    public abstract class TreeNode
    {
        int id;
        string name;
        MetadataType metadataType;
        List<TreeNode> nodes;
        bool isDisabled;

        public int Id { get => id; set => id = value; }
        public string Name { get => name; set => name = value; }
        public MetadataType MetadataType { get => metadataType; set => metadataType = value; }
        public List<TreeNode> Nodes { get => nodes; set => nodes = value; }
        public bool IsDisabled { get => isDisabled; set => isDisabled = value; }

        protected TreeNode()
        {
            // Starting with an empty list lets callers add children without a null check, though
            // the public setter can still replace it.
            nodes = new List<TreeNode>();
        }
    }
}
