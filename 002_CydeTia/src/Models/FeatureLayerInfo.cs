/*
 * Plain data classes that describe a feature layer and its attribute fields, plus the response
 * format and callback of a request. FeatureLayerInfo holds its fields as a list of Field objects
 * and sets defaults for every capability flag in its constructor, so a new instance already
 * describes a queryable feature layer with no attachments, Z or M values.
 */
using System;
using System.Collections.Generic;
using System.Web.Helpers;

namespace CydeTia.Models
{
    public class Field
    {
        public enum FieldType { Integer, SmallInteger, Double, Single, String, Date, Geometry, OID, Blob, GlobalID, Raster, GUID, XML, Unknown };
        public object domain { get; set; }
        public string alias { get; set; }
        public bool editable { get; set; }
        public int length { get; set; }
        public string name { get; set; }
        public bool nullable { get; set; }
        public string type { get; set; }

        public Field()
        {
            // Every new field starts with a length of 254, whatever its type, until the caller
            // assigns another value.
            length = 254;
        }
    }

    public class Format
    {
        public string responseFormat { get; set; }
        // ArcGIS clients send the response format as "f".
        public string f { get { return responseFormat; } set { responseFormat = value; } }
        public string callback { get; set; }

    }

    public class FeatureLayerInfo : CurrentVersionBasecs
    {
        public bool syncCanReturnChanges { get; set; }
        public bool canModifyLayer { get; set; }
        public bool canScaleSymbols { get; set; }
        public string capabilities { get; set; }
        public string copyrightText { get; set; }
        public bool defaultVisibility { get; set; }
        public string description { get; set; }
        public string displayField { get; set; }
        /// <summary>
        /// Kept as object so that any JSON-shaped value can be stored here without a matching
        /// class.
        /// </summary>
        public object drawingInfo { get; set; }
        public Envelope extent { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add fields without first checking for null.
        /// </summary>
        public List<Field> fields { get; set; }
        public string geometryType { get; set; }
        public bool hasAttachments { get; set; }
        public bool hasM { get; set; }
        public bool hasStaticData { get; set; }
        public bool hasZ { get; set; }
        public bool hasLabels { get; set; }
        public string htmlPopupType { get; set; }
        public int id { get; set; }
        public int maxRecordCount { get; set; }
        /// <summary>
        /// Together with minScale below, this defaults to 0.
        /// </summary>
        public int maxScale { get; set; }
        public int minScale { get; set; }
        public string name { get; set; }
        public object ownershipBasedAccessControlForFeatures { get; set; }
        public object parentLayer { get; set; }
        public object relationships { get; set; }
        public object subLayers { get; set; }
        public string supportedQueryFormats { get; set; }
        public bool supportsAdvancedQueries { get; set; }
        public bool supportsStatistics { get; set; }
        public string type { get; set; }
        public string typeIdField { get; set; }
        public object types { get; set; }
        public bool useStandardizedQueries { get; set; }
        public object advancedQueryCapabilities { get; set; }

        public FeatureLayerInfo()
        {
            syncCanReturnChanges = true;
            copyrightText = "";
            defaultVisibility = true;
            description = "";
            fields = new List<Field>();
            hasAttachments = false;
            hasM = false;
            hasStaticData = false;
            hasZ = false;
            hasLabels = true;
            maxScale = 0;
            minScale = 0;
            // Wraps true in a ValueWrapper object rather than storing a plain bool.
            ownershipBasedAccessControlForFeatures = new ValueWrapper<bool>(true);
            parentLayer = null;
            subLayers = null;
            supportedQueryFormats = "JSON";
            supportsAdvancedQueries = true;
            supportsStatistics = true;
            type = "Feature Layer";
            typeIdField = null;
            // Decoding the literal "[]" yields an empty JSON array rather than null.
            types = Json.Decode(@"[]");
            useStandardizedQueries = true;
            // Holds true inside a ValueBox object rather than a plain bool.
            advancedQueryCapabilities = new ValueBox<bool>(true);
        }
    }
}
