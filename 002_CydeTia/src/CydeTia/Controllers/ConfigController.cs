using App.Mapping;
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using ConnectionAdmin;
using FileStorage;
using Licensing3;
using PreferenceFactories;
using ServiceLayerManagement;
using SettingsAccess;
using TileRendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Admin.Layers
{
    internal partial class CatalogManager
    {
        public CatalogManager()
        {
            cacheInvalidator = new TileCacheRenderer();
            schemaBuilder = new PreferencesFactory();
            entityMapper = new ObjectMapper();
            layerModel = new Layer();
            serviceModel = new Service();
            serviceLinker = new LicenseGate();
            configStore = new ConnectionManager2();
            featureCollector = new IconController();
            columnWriter = new SettingsStore();
        }

        /// <summary>
        /// save layer config
        /// </summary>
        /// <param name="layer"></param>
        internal LayerSetting SaveLayerSetting(LayerSetting layer)
        {
            RenameLayer(layer.Id, layer.Name);

            Hashtable table_layer_setting = (Hashtable)FindRecord("layer_setting", layer.Id);
            table_layer_setting["min_scale"] = layer.MinScale;
            table_layer_setting["max_scale"] = layer.MaxScale;
            table_layer_setting["enable_odata"] = layer.IsODataEnabled;
            if (layer.IsFeatureLayer)
            {
                table_layer_setting["has_attachment"] = layer.HasAttachments;
                table_layer_setting["enable_spatial_edit"] = layer.IsEditable;
            }
            SessionHelper.CurrentSession().Save("layer_setting", table_layer_setting);
            SessionHelper.CurrentSession().Flush();

            //更新配置
            ServiceLayerHelpers.UpdateLayer(ToLayer(table_layer_setting));

            return layer;
        }

        /// <summary>
        /// get tables
        /// </summary>
        internal List<TableInfo> ListTables(ConnectionInfo conn_str)
        {
            List<TableInfo> temp_tables = new List<TableInfo>();
            using (var conn = CydeTia.Core.ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(conn_str)))
            {
                conn.Open();
                DataTable t = conn.GetSchema("tables");
                foreach (DataRow row in t.Rows)
                {
                    var table = new TableInfo
                    {
                        Name = row.Field<string>("TABLE_NAME"), // TABLE_CATALOG,TABLE_SCHEMA,TABLE_NAME,TABLE_TYPE
                    };
                    temp_tables.Add(table);
                }
                conn.Close();
            }
            List<string> restricted_keywords = new List<string>() {  "aspnet_Users",
"aspnet_UsersInRoles",
"aspnet_WebEvent_Events",
"layer",
"layer_identify_list",
"layer_privilege",
"layer_service_relation",
"layer_setting",
"privilege",
"server_cache",
"service",
"spatial_ref_sys",
"sysdiagrams",
"table_privilege",
"user"};

            restricted_keywords.AddRange(from l in GetLayers() select l.TableName.ToLower());

            temp_tables = (from t in temp_tables where !restricted_keywords.Contains(t.Name) select t).ToList();

            return temp_tables;
        }


        /// <summary>
        /// get popup setting
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal Popup GetPopup(int id)
        {
            var setting_table = (Hashtable)FindRecord("layer_setting", id);

            Popup popup = new Popup();
            if (setting_table["popup_type"] != null)
            {
                popup.PopupType = (PopupType)(int)setting_table["popup_type"];
            }
            popup.PopupContent = (string)setting_table["popup_content_template"];

            return popup;
        }

        /// <summary>
        /// save popup setting
        /// </summary>
        /// <param name="popup"></param>
        /// <returns></returns>
        internal Popup SavePopup(Popup popup)
        {
            Hashtable table_layer_setting = (Hashtable)FindRecord("layer_setting", popup.Id);

            if (popup.PopupType != null)
            {
                table_layer_setting["popup_type"] = (int)(PopupType)popup.PopupType;
            }
            table_layer_setting["popup_content_template"] = popup.PopupContent;

            SessionHelper.CurrentSession().Save("layer_setting", table_layer_setting);
            SessionHelper.CurrentSession().Flush();

            //更新配置
            ServiceLayerHelpers.UpdateLayer(ToLayer(table_layer_setting));


            return popup;
        }

        /// <summary>
        /// make popups based on layer's fields
        /// </summary>
        private string BuildLayerQuery(int layer_id)
        {
            string hrefContent = "<div><a class=\"clickable-attachment-icon\" href=\"/Upload/image.jpg\"></a><div>";
            string imgAttachment = "";

            LayerConfig layer = ServiceLayerHelpers.GetLayerConfigById(layer_id);
            string spanWithID = string.Format("<span style='font-weight: bold;'>id：</span><span style='font-weight: bold;'>{{= {0} }}</span><br/>", layer.IdField, layer.IdField);

            foreach (var line in layer.Fields.Select((field, index) => new { field, index }).ToList())
            {
                var seenStyle = line.index % 2 == 0 ? "background:#F8F8F8;" : "";

                spanWithID += string.Format("<div style='{0}'><span style='font-weight: bold;'>{1}：</span><span style='font-weight: bold;'><%= {2} %></span></div>", seenStyle, line.field.Alia, line.field.Name);
            }

            return string.Format("<table style='border: 1px solid #eee !important;'>{0}{1}{2}</table>", hrefContent, spanWithID, imgAttachment);
        }

        /// <summary>
        /// get user layer
        /// </summary>
        /// <param name="layer_id"></param>
        /// <returns></returns>
        internal List<string> GetLayerChoices(int layer_id)
        {

            List<string> layers = new List<string>() { "", "NavTag", BuildLayerQuery(layer_id) };

            return layers;
        }
    }
}
