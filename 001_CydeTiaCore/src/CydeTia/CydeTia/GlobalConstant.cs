/*
 * Holds shared constant values: route prefixes, server type names, geometry and output format
 * tokens, database provider names, folder names, a tile level table, default symbol JSON and many
 * string keys. Most members are const and are compiled into callers. SupportedServers,
 * TilesLevels, wkid_102100 and esriSpatialRelIntersects are static and read at runtime.
 * esriSpatialRelIntersects is filled from the string table during type initialization, which runs
 * on first use of any of those static members.
 */
using CydeTia.Models.AdminViewModels;
using System;
using System.Collections.Generic;

namespace CydeTia
{
    public static class GlobalConstant
    {
        /// <summary>
        /// Has no leading or trailing slash, so any separator must be added when building a route
        /// from it.
        /// </summary>
        public const string ARCRESTROUTEPREFIX = "cydetia/rest/services";
        public const string MapServer = "MapServer";
        public const string FeatureServer = "FeatureServer";
        /// <summary>
        /// Entries are lowercased so that ValidateSupportedServers, which lowercases its input,
        /// matches case-insensitively; the list holds exactly mapserver and featureserver.
        /// </summary>
        public static List<string> SupportedServers = new List<string>
        {
            MapServer.ToLower(),
            FeatureServer.ToLower()
        };

        public const string GeometryType_Point = "Point";
        public const string GeometryType_Polygon = "Polygon";
        public const string GeometryType_MultiPolygon = "MultiPolygon";

        public const string SettingMappingFile = "Setting.hbm.xml";
        public const string ConnectionStringKeyName = "connection.connection_string";
        /// <summary>
        /// ADO.NET provider names for SQL Server and PostgreSQL.
        /// </summary>
        public const string MssqlProvider = "System.Data.SqlClient";
        public const string PostgresProvider = "Npgsql";

        public const string IsDbCreated = "IsDbCreated";

        /// <summary>
        /// Lowercase format names compared as written; geojson and topojson further down follow the
        /// same style.
        /// </summary>
        public const string Json = "json";
        public const string pjson = "pjson";
        public const string html = "html";
        public const string kmz = "kmz";
        public const string pbf = "pbf";
        public const string csv = "csv";
        public const string shp = "shp";

        public const string esriGeometryPolygon = "esriGeometryPolygon";
        public const string esriGeometryPoint = "esriGeometryPoint";
        public const string esriGeometryPolyline = "esriGeometryPolyline";
        /// <summary>
        /// Stored as static readonly behind a property, so its value is read at runtime, unlike the
        /// const wkid_4326, whose value is copied into callers at compile time.
        /// </summary>
        private readonly static int _wkid102100 = 102100;
        public static int wkid_102100 => _wkid102100;
        public const string IsDefaultConnectionInserted = "IsDefaultConnectionInserted";
        public const string NotHaveConnection = "NotHaveConnection";
        public const int wkid_4326 = 4326;

        public const string dbo = "dbo";
        public const string FieldName_Geom = "Geom";
        public const string FID = "FID";

        /// <summary>
        /// Bare folder names with no path separators.
        /// </summary>
        public const string Folder_CachedTiles = "CachedTiles";
        public const string Folder_Attachments = "Attachments";
        public const string Folder_GISFiles = "GISFiles";
        public const string Folder_MetaDataConfigFiles = "MetaDataConfigFiles";
        public const string Folder_MapPreview = "MapPreview";

        public const string ServicePrefix_S = "S";
        public const string LayerPrefix_L = "L";
        public const string Legend_Default = "Default";
        public const string IsCatalogDisabled = "IsCatalogDisabled";
        public const string MapboxToken = "MapboxToken";
        public const int BatchSize = 1000;
        public const string SqlType_geometry = "geometry";

        public const string PostgresServer = "postgres";
        public const string MySqlServer = "mysql";

        public const string DefaultConnectionString = "DefaultConnection";

        public const string LicenseFileName = "LicenseFileName";
        public const string Username = "Username";
        public const string Password = "Password";
        public const string ClaimTypeServices = "ClaimTypeServices";

        /// <summary>
        /// Twenty-three levels, 0 to 22. The second and third arguments each halve from one level
        /// to the next, so level n equals level 0 divided by 2^n; for example, 156543.033928 / 2^22
        /// ≈ 0.0373228 at level 22.
        /// </summary>
        public static List<TileLevel> TilesLevels = new List<TileLevel> {
               new TileLevel(0,156543.033928, 591657527.591555),
               new TileLevel(1,78271.5169639999, 295828763.795777),
               new TileLevel(2,39135.7584820001, 147914381.897889),
               new TileLevel(3,19567.8792409999, 73957190.948944),
               new TileLevel(4,9783.93962049996, 36978595.474472),
               new TileLevel(5,4891.96981024998, 18489297.737236),
               new TileLevel(6,2445.98490512499, 9244648.868618),
               new TileLevel(7,1222.99245256249, 4622324.434309),
               new TileLevel(8,611.49622628138, 2311162.217155),
               new TileLevel(9,305.748113140558, 1155581.108577),
               new TileLevel(10,152.874056570411, 577790.554289),
               new TileLevel(11,76.4370282850732, 288895.277144),
               new TileLevel(12,38.2185141425366, 144447.638572),
               new TileLevel(13,19.1092570712683, 72223.819286),
               new TileLevel(14,9.55462853563415, 36111.909643),
               new TileLevel(15,4.77731426794937, 18055.954822),
               new TileLevel(16,2.38865713397468, 9027.977411),
               new TileLevel(17,1.19432856685505, 4513.988705),
               new TileLevel(18,0.597164283559817, 2256.994353),
               new TileLevel(19,0.298582141647617, 1128.497176),
               new TileLevel(20,0.14929107082380833, 564.248588),
               new TileLevel(21,0.07464553541190416, 282.124294),
               new TileLevel(22,0.03732276770595208, 141.062147),
            };

        public const string IdentityServerURL = "IdentityServerURL";
        public const string ServerType = "ServerType";
        /// <summary>
        /// This value is loaded from the string table when the class initializes, so it cannot be
        /// const; an exception from that lookup would surface as a TypeInitializationException on
        /// first static access.
        /// </summary>
        public readonly static string esriSpatialRelIntersects = Localization.StringTable.GetString(7464);
        public const string HavePreview = "HavePreview";

        public const string geojson = "geojson";
        public const string topojson = "topojson";

        public const string OdataRoutePrefix = "cydetiaodata";

        public const string PubNubPushlishKey = "PubNubPushlishKey";
        public const string PubNubSubscribeKey = "PubNubSubscribeKey";

        public const string AzureEventHubName = "AzureEventHubName";
        public const string AzureConnectionString = "AzureConnectionString";

        /// <summary>
        /// Uses a 24-hour clock with no fractional seconds or time zone, so sub-second precision is
        /// lost when a value is formatted with it.
        /// </summary>
        public const string SqlDateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Kept as escaped JSON text so it can be written out unchanged; the line and polygon
        /// defaults below have the same form with their own type and style values.
        /// </summary>
        public const string DefaultPointSymbolJson = "{\"type\":\"esriSMS\",\"style\":\"esriSMSCircle\",\"color\":[0,13,255,255],\"size\":7.5,\"yoffset\":0,\"xoffset\":0,\"angle\":0,\"outline\":{\"color\":[6,19,245,255],\"width\":2}}";
        public const string DefaultLineSymbolJson = "{\"type\":\"esriSLS\",\"style\":\"esriSLSSolid\",\"color\":[203,94,25,255],\"width\":2}";
        public const string DefaultPolygonSymbolJson = "{\"style\":\"esriSFSSolid\",\"color\":[76,129,205,191],\"outline\":{\"style\":\"esriSLSSolid\",\"color\":[0,0,0,255],\"width\":0.75,\"type\":\"esriSLS\"},\"type\":\"esriSFS\"}";

        public const string BaseNgrokUrl = "https://tunnel.example";

        /// <summary>
        /// Both folder paths are app-relative (marked by ~), use backslashes and end in a
        /// separator, so a file name can be appended directly.
        /// </summary>
        public const string OdkFormFoler = @"~\App_Data\forms\";

        public const string SubmitsionDataFoler = @"~\App_Data\submissions\";
    }
}
