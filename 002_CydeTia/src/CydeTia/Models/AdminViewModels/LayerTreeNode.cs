/*
 * Describes a layer in the admin tree. The constructor tags it as a Layer, and its fields record
 * editing, attachments, time support, OData and geometry type.
 */
using System;

namespace CydeTia.Models.AdminViewModels
{
    public class LayerTreeNode : TreeNode
    {
        bool isEditable;
        bool hasAttachments;
        bool isSupportTime;
        int timeFieldId;
        bool isODataEnabled;
        GeometryType? type;

        public LayerTreeNode()
        {
            this.MetadataType = MetadataType.Layer;
        }

        public bool IsEditable { get => isEditable; set => isEditable = value; }
        public bool HasAttachments { get => hasAttachments; set => hasAttachments = value; }
        public bool IsSupportTime { get => isSupportTime; set => isSupportTime = value; }
        /// <summary>
        /// Defaults to 0, and nothing here links it to IsSupportTime.
        /// </summary>
        public int TimeFieldId { get => timeFieldId; set => timeFieldId = value; }
        public bool IsODataEnabled { get => isODataEnabled; set => isODataEnabled = value; }
        /// <summary>
        /// Nullable, so a layer can have no geometry type; it starts as null.
        /// </summary>
        public GeometryType? Type { get => type; set => type = value; }
    }
}
