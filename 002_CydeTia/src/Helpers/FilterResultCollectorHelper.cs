/*
 * Turns service and layer configuration objects into the model objects that describe services,
 * layers and fields in responses. ToServiceJs picks a map or feature service model, sets its
 * common properties, and builds its layer list with ToLayerJsList. ToFeatureLayerInfo builds one
 * layer's description. Its field list is the configured fields from ToFieldJsList followed by the
 * id and geometry fields from CreateDefaultFields. ToFieldAliasMap turns such a field list into a
 * name-to-alias lookup. No state is shared: each method builds new objects from its arguments.
 */
using CydeTia.Configs;
using CydeTia.Models;
using System;
using System.Collections.Generic;

namespace DoW7egPryeLpvhI43NF
{
    static class ServiceConfigExtensions
    {

        /// <summary>
        /// Each config yields one entry named "Folder/Name" and typed by the enum's name, so Folder
        /// "Roads" and Name "Main" give "Roads/Main". A null Folder formats as empty, giving
        /// "/Main". An empty input gives an empty list.
        /// </summary>
        internal static List<ServiceJs> ToServiceJsList(this IEnumerable<ServiceConfig> serviceConfigs)
        {
            var services = new List<ServiceJs>();
            foreach (var serviceConfig in serviceConfigs)
            {
                var serviceJs = new ServiceJs();
                serviceJs.name = string.Format("{0}/{1}", serviceConfig.Folder, serviceConfig.Name);
                serviceJs.type = serviceConfig.ServiceType.ToString();
                services.Add(serviceJs);
            }
            return services;
        }

        /// <summary>
        /// Only the MapServer type produces a MapService; every other type produces a
        /// FeatureService limited to "Query". The properties after the branch are set for both
        /// kinds.
        /// </summary>
        internal static ServiceBase ToServiceJs(this ServiceConfig serviceConfig)
        {
            CydeTia.Models.ServiceBase service;
            if (serviceConfig.ServiceType == CydeTia.Models.AdminViewModels.ServiceType.MapServer)
            {
                service = new CydeTia.Models.MapService();

                if (serviceConfig.IsCached)
                {
                    // The tiling scheme is a fixed literal and does not depend on the config:
                    // 256-pixel PNG8 tiles at 96 dpi, origin 0,0, spatial reference 102100, levels
                    // 0 to 23. It is parsed again on each call. Uncached map services leave
                    // tileInfo unset.
                    service.tileInfo = Newtonsoft.Json.JsonConvert.DeserializeObject("{ \"rows\":256, \"cols\":256,\"dpi\":96,\"format\":\"PNG8\",\"origin\":{\"x\":0,\"y\":0},\"spatialReference\":{\"wkid\":102100},\"lods\":[{\"level\":0,\"resolution\":156543.033928,\"scale\":5.9165428411471E+08},{\"level\":1,\"resolution\":78271.5169639999,\"scale\":2.9582714205736E+08},{\"level\":2,\"resolution\":39135.7584820001,\"scale\":1.479135710287E+08},{\"level\":3,\"resolution\":19567.8792409999,\"scale\":73956785.5143498},{\"level\":4,\"resolution\":9783.93962049996,\"scale\":36978392.7571749},{\"level\":5,\"resolution\":4891.96981024998,\"scale\":18489196.3785874},{\"level\":6,\"resolution\":2445.98490512499,\"scale\":9244598.18929371},{\"level\":7,\"resolution\":1222.99245256249,\"scale\":4622299.09464685},{\"level\":8,\"resolution\":611.49622628138,\"scale\":2311149.54732343},{\"level\":9,\"resolution\":305.748113140558,\"scale\":1155574.77366171},{\"level\":10,\"resolution\":152.874056570411,\"scale\":577787.386830857},{\"level\":11,\"resolution\":76.4370282850732,\"scale\":288893.693415428},{\"level\":12,\"resolution\":38.2185141425366,\"scale\":144446.846707714},{\"level\":13,\"resolution\":19.1092570712683,\"scale\":72223.4233538568},{\"level\":14,\"resolution\":9.55462853563415,\"scale\":36111.7116769284},{\"level\":15,\"resolution\":4.77731426794937,\"scale\":18055.8558384642},{\"level\":16,\"resolution\":2.38865713397468,\"scale\":9027.92791923209},{\"level\":17,\"resolution\":1.19432856685505,\"scale\":4513.96395962604},{\"level\":18,\"resolution\":0.597164283559817,\"scale\":2256.98197981302},{\"level\":19,\"resolution\":0.298582141647617,\"scale\":1128.49098990651},{\"level\":20,\"resolution\":0.10728620000028406,\"scale\":564.245494953254},{\"level\":21,\"resolution\":0.05364310000014203,\"scale\":282.122747476627},{\"level\":22,\"resolution\":0.026821550000071016,\"scale\":141.0613737383133},{\"level\":23,\"resolution\":0.013410775000035508,\"scale\":70.53068686915665}]}");
                    service.singleFusedMapCache = true;
                }
            }
            else
            {
                service = new CydeTia.Models.FeatureService();
                service.capabilities = "Query";
            }
            // LayerConfigs must not be null, because ToLayerJsList iterates it directly.
            service.layers = serviceConfig.LayerConfigs.ToLayerJsList();
            service.Name = serviceConfig.Name;
            service.Folder = serviceConfig.Folder;
            service.Type = serviceConfig.ServiceType.ToString();
            service.initialExtent = serviceConfig.InitialExtent;
            service.fullExtent = serviceConfig.FullExtent;
            return service;
        }

        /// <summary>
        /// Each layer is listed as visible by default. Its id comes from UIId rather than from a
        /// database key.
        /// </summary>
        internal static List<LayerJs> ToLayerJsList(this List<LayerConfig> layerConfigs)
        {
            List<LayerJs> layers = new List<LayerJs>();
            foreach (LayerConfig layerConfig in layerConfigs)
            {
                LayerJs layerJs = new LayerJs();
                layerJs.id = layerConfig.UIId;
                layerJs.defaultVisibility = true;
                layerJs.name = layerConfig.Name;
                layers.Add(layerJs);
            }
            return layers;
        }

        // to layer info
        internal static FeatureLayerInfo ToFeatureLayerInfo(this LayerConfig layerConfig, string serviceType)
        {
            // Copies display settings from the config and then chooses a capabilities string. The
            // service type is checked first, so a "featureserver" service (case-insensitive) gets
            // the full editing set whatever IsEditable says. serviceType must not be null, because
            // ToLower is called on it.
            FeatureLayerInfo layerInfo = new FeatureLayerInfo();

            layerInfo.displayField = layerConfig.DisplayField;
            layerInfo.id = layerConfig.UIId;
            layerInfo.name = layerConfig.Name;
            // Configured fields come first and the id and geometry fields are appended after them,
            // so those two always end the list.
            layerInfo.fields = ToFieldJsList(layerConfig.Fields);//converted fields
            layerInfo.fields.AddRange(CreateDefaultFields(layerConfig));
            layerInfo.drawingInfo = layerConfig.DrawingInfo;
            layerInfo.geometryType = layerConfig.GeometryType;
            layerInfo.extent = layerConfig.Extent;
            layerInfo.minScale = layerConfig.VisibleRange;
            // The "none" popup type is the fallback; it is replaced only when the config carries a
            // value.
            layerInfo.htmlPopupType = CydeTia.Models.AdminViewModels.PopupType.esriServerHTMLPopupTypeNone.ToString();
            if (layerConfig.PopupType.HasValue)
            {
                layerInfo.htmlPopupType = layerConfig.PopupType.ToString();
            }
            if (serviceType.ToLower() == "featureserver".ToLower())
            {
                layerInfo.capabilities = "Create,Delete,Query,Update,Editing";
            }
            else if (layerConfig.IsEditable)
            {
                layerInfo.capabilities = "Query";
            }
            else
            {
                layerInfo.capabilities = "Query,Data";
            }

            layerInfo.hasAttachments = layerConfig.HasAttachments;
            return layerInfo;
        }

        /// <summary>
        /// Builds two read-only fields, an object-id field named by IdField and a geometry field
        /// named by GeoField. Each type string is the enum name with "esriFieldType" in front, so
        /// OID becomes "esriFieldTypeOID".
        /// </summary>
        internal static List<Field> CreateDefaultFields(LayerConfig layerConfig)
        {
            return new List<Field>()
            {
              new Field()
              {
                  name = layerConfig.IdField,
                  alias = layerConfig.IdField,
                  type="esriFieldType"+Field.FieldType.OID.ToString(),
                  editable= false
              },
            new Field()
            {
                name = layerConfig.GeoField,
                alias = layerConfig.GeoField,
                type="esriFieldType"+Field.FieldType.Geometry.ToString(),
                editable= false
            }

            };
        }

        /// <summary>
        /// Copies each admin field into a model field, taking the alias from Alia and prefixing the
        /// type name as in CreateDefaultFields. An empty input gives an empty list.
        /// </summary>
        internal static List<Field> ToFieldJsList(List<CydeTia.Models.AdminViewModels.Field> fields)
        {
            List<CydeTia.Models.Field> fieldsJs = new List<Field>();
            foreach (var f in fields)
            {
                fieldsJs.Add(new Field()
                {
                    name = f.Name,
                    alias = f.Alia,
                    type = "esriFieldType" + f.Type.ToString(),
                    editable = f.IsEditable
                });
            }
            return fieldsJs;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null field name, so names must be unique. A list
        /// from ToFeatureLayerInfo fails if a configured field repeats IdField or GeoField.
        /// </summary>
        internal static Dictionary<string, string> ToFieldAliasMap(List<Field> fields)
        {
            Dictionary<string, string> fieldDic = new Dictionary<string, string>();
            foreach (var f in fields)
            {
                fieldDic.Add(f.name, f.alias);
            }
            return fieldDic;

        }
    }
}
