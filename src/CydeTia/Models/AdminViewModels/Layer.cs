/*
 * Holds only public get/set properties, so the persistence mapping and the view binding can fill
 * it directly. Type and PopupType are nullable, so a layer can have neither set.
 */
namespace CydeTia.Models.AdminViewModels
{
    // A catalog layer record (table "Layer"): the layer of a service, its table mapping and settings.
    public class Layer : MetaDataBase
    {
        public int ServiceId { get; set; }
        public string TableName { get; set; }
        public string XmlMapping { get; set; }
        /// <summary>
        /// Null when no geometry kind is recorded. A LineString table is recorded as Polyline.
        /// </summary>
        public GeometryType? Type { get; set; }
        public Envelope Extent { get; set; }

        // Renderer (ArcGIS drawingInfo JSON) and relationships (JSON)
        public string Drawing { get; set; }
        public string RelationshipsJson { get; set; }
        public int VisibleRange { get; set; }
        public int MinScale { get; set; }
        public int MaxScale { get; set; }

        public bool IsEditable { get; set; }
        public bool HasAttachments { get; set; }
        public bool IsODataEnabled { get; set; }
        public PopupType? PopupType { get; set; }
        public bool IsSupportTime { get; set; }
        /// <summary>
        /// A plain int with no null state, so an unset field id reads as 0.
        /// </summary>
        public int TimeFieldId { get; set; }
        public string FilterExpression { get; set; }

        /// <summary>
        /// Nine independent switches, one for each pair of event channel (SignalR, PubNub, Azure)
        /// and edit kind (add, update, delete). None of them depends on another.
        /// </summary>
        public bool SignalRIsAddEventEnabled { get; set; }
        public bool SignalRIsUpdateEventEnabled { get; set; }
        public bool SignalRIsDeleteEventEnabled { get; set; }
        public bool PubNubIsAddEventEnabled { get; set; }
        public bool PubNubIsUpdateEventEnabled { get; set; }
        public bool PubNubIsDeleteEventEnabled { get; set; }
        public bool AzureIsAddEventEnabled { get; set; }
        public bool AzureIsUpdateEventEnabled { get; set; }
        public bool AzureIsDeleteEventEnabled { get; set; }

        // Read by the older service line (ODK forms, versioning, time range)
        public bool IsOdkEnabled { get; set; }
        public bool IsVersioned { get; set; }
        public string OdkForm { get; set; }
        /// <summary>
        /// Kept as float, not as a date type, so any conversion to a date is left to the code that
        /// reads them.
        /// </summary>
        public float MinDate { get; set; }
        public float MaxDate { get; set; }
    }
}
