/*
 * Defines service-metadata objects whose public lowercase properties are shaped for JSON
 * serialization and filled with defaults at construction. ServiceBase holds the shared fields.
 * MapService and FeatureService add a few defaulted fields of their own, and LayerJs describes one
 * entry of the layers list.
 */
using CydeTia.arcgisHelpers.OpenGis.Sf;
using GeoJSON.Net.Geometry;
using NMG.Core.Domain;
using System;
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Models
{
    public class ServiceBase : CurrentVersionBasecs
    {
        #region Properties

        public string serviceDescription { get; set; }
        public List<LayerJs> layers { get; set; }
        public List<Table> tables { get; set; }
        public string supportedQueryFormats { get; set; }
        public string description { get; set; }
        public string copyrightText { get; set; }
        public SpatialReference spatialReference { get; set; }
        public Envelope initialExtent { get; set; }
        public Envelope fullExtent { get; set; }
        public string units { get; set; }
        public string capabilities { get; set; }
        public bool singleFusedMapCache { get; set; }
        public TimeInfo timeInfo { get; set; }
        public object tileInfo { get; set; }
        public string supportedImageFormatTypes { get; set; }
        /// <summary>
        /// ScriptIgnore keeps Name and Folder out of JavaScriptSerializer output, so they are
        /// available only in server code.
        /// </summary>
        [System.Web.Script.Serialization.ScriptIgnore]
        public string Name { get; set; }
        [System.Web.Script.Serialization.ScriptIgnore]
        public string Folder { get; set; }
        /// <summary>
        /// Only code in the same assembly can set Type, and the constructor leaves it null.
        /// </summary>
        public string Type { get; internal set; }
        public int minScale { get; set; }
        public int maxScale { get; set; }
        public int maxRecordCount { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Strings and lists start empty rather than null. initialExtent, fullExtent, tileInfo,
        /// Type, Name and Folder stay null, and minScale, maxScale and maxRecordCount stay 0.
        /// </summary>
        public ServiceBase()
        {
            serviceDescription = "";
            layers = new List<LayerJs>();
            tables = new List<Table>();
            supportedQueryFormats = "JSON";
            description = "";
            copyrightText = "";
            spatialReference = new WkidBasedSpatialReference();
            units = "esriMeters";
            capabilities = "Map,Query,Data";
            timeInfo = new TimeInfo();
            // Formats are one comma-separated string, not a list.
            supportedImageFormatTypes = "PNG32,PNG24,PNG,JPG,DIB,TIFF,EMF,PS,PDF,GIF,SVG,SVGZ,BMP";
        }
        #endregion

    }

    public class MapService : ServiceBase
    {
        public string mapName { get; set; }
        public MapService()
        {
            mapName = "Layers";
        }
    }

    public class FeatureService : ServiceBase
    {
        public bool allowGeometryUpdates { get; set; }
        public bool supportsDisconnectedEditing { get; set; }
        public FeatureService()
        {
            allowGeometryUpdates = true;
            supportsDisconnectedEditing = true;
        }
    }

    public class LayerJs
    {
        public int id { get; set; }
        public string name { get; set; }
        public bool defaultVisibility { get; set; }
        public int parentLayerId { get; set; }
        public List<int> subLayerIds { get; set; }
        public int minScale { get; set; }
        public int maxScale { get; set; }
        public LayerJs()
        {
            // A value of -1 marks a layer with no parent. subLayerIds stays null until assigned.
            parentLayerId = -1;
        }
    }
}
