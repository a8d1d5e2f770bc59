/*
 * Holds the description of one feature layer as settable properties, several typed as object so
 * nested values of any shape can be stored. The constructor presets flags, strings and two nested
 * objects, so a new instance already reports JSON query support, advanced queries and labels.
 * Callers fill id, name, fields, extent and similar members afterwards.
 */
using System.Collections.Generic;

namespace CydeTia.Models
{
    public class FeatureLayerInfo : CurrentVersionBasecs
    {
        public bool isOdataEnabled { get; set; }
        public object timeInfo { get; set; }
        public bool syncCanReturnChanges { get; set; }
        public bool canModifyLayer { get; set; }
        public bool canScaleSymbols { get; set; }
        public string capabilities { get; set; }
        public bool defaultVisibility { get; set; }
        public string description { get; set; }
        public string displayField { get; set; }
        public object drawingInfo { get; set; }
        public Envelope extent { get; set; }
        public List<Field> fields { get; set; }
        public string geometryType { get; set; }
        public bool hasAttachments { get; set; }
        public bool hasM { get; set; }
        public bool hasStaticData { get; set; }
        public bool hasZ { get; set; }
        public bool hasLabels { get; set; }
        public string htmlPopupType { get; set; }
        public int id { get; set; }

        /// <summary>
        /// Left at zero by the constructor, like minScale and maxScale, unless a caller assigns it.
        /// </summary>
        public int maxRecordCount { get; set; }
        public int maxScale { get; set; }
        public int minScale { get; set; }
        public string name { get; set; }
        public object ownershipBasedAccessControlForFeatures { get; set; }
        public object parentLayer { get; set; }
        public object relationships { get; set; }
        public object subLayers { get; set; }
        public string supportedQueryFormats { get; set; }
        public bool supportsAdvancedQueries { get; set; }
        public string type { get; set; }
        public string typeIdField { get; set; }
        public object types { get; set; }
        public bool useStandardizedQueries { get; set; }
        public object advancedQueryCapabilities { get; set; }

        public FeatureLayerInfo()
        {

            syncCanReturnChanges = true;
            defaultVisibility = true;
            description = "";
            // Starts as an empty list rather than null, so fields can be added without a null
            // check.
            fields = new List<Field>();
            hasLabels = true;
            // Anonymous objects are read-only and their members are reachable only through
            // reflection or dynamic, so changing this flag later means assigning a new object.
            ownershipBasedAccessControlForFeatures = new
            {
                allowOthersToQuery = true
            };
            supportedQueryFormats = "JSON";
            supportsAdvancedQueries = true;
            type = "Feature Layer";
            typeIdField = "";
            types = System.Web.Helpers.Json.Decode("");
            useStandardizedQueries = true;
            // Another read-only anonymous object: every flag is true except supportsHavingClause.
            advancedQueryCapabilities = new
            {
                supportsStatistics = true,
                supportsHavingClause = false,
                supportsCountDistinct = true,
                supportsOrderBy = true,
                supportsDistinct = true,
                supportsPagination = true

            };
        }

        /// <summary>
        /// Kept apart from id; the constructor leaves both at zero.
        /// </summary>
        public int DbId { get; set; }
        public string objectIdField { get; set; }
    }
}
