/*
 * Converts stored service and layer configuration into the shapes other code consumes: a table
 * schema with an identity key and a trailing geometry column, lightweight service and layer lists,
 * and full MapService, FeatureService and FeatureLayerInfo descriptions. ToService calls
 * ToLayerJsList for its layers. ToFeatureLayer combines ConvertFields with
 * BuildIdAndGeometryFields and reads the owning service through MetaDataConfigHelper for spatial
 * reference, anonymous access and record limits. Field type strings are formed by prefixing
 * esriFieldType to a type name.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using NetTopologySuite.Geometries;
using Newtonsoft.Json;
using NMG.Core.Domain;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CydeTia.Core;
using Field = CydeTia.Models.Field;

namespace CydeTia.Adapters
{
    /// <summary>
    /// 转换器
    /// </summary>
    public static class Adapter
    {
        /// <summary>
        /// 获取格式化
        /// </summary>
        /// <param name="format">格式化字段</param>
        /// <returns>返回类型</returns>
        public static Formatting GetJsonFormat(string format)
        {
            // The null-conditional call makes a null format compare as null, so it yields
            // Formatting.None, as does any value other than "indented" in any casing.
            return format?.ToLower() == "indented"
                ? Formatting.Indented
                : Formatting.None;
        }

        /// <summary>
        /// 转码表
        /// </summary>
        /// <param name="layerConfig">bs数据源配置信息</param>
        /// <returns>返回表结果</returns>
        public static Table ConvertLayerConfigToTable(LayerConfig layerConfig)
        {
            var table = new Table
            {
                Name = layerConfig.TableName,
                PrimaryKey = new PrimaryKey
                {
                    Columns = new List<Column>()
                }
            };
            // The primary key is always a single integer identity column named by IdField,
            // whatever the configured field list holds.
            table.PrimaryKey.Columns.Add(new Column
            {
                Name = layerConfig.IdField,
                DataType = SqlDbType.Int.ToString(),
                IsIdentity = true,
            });
            table.Columns = new List<Column>();
            foreach (var field in layerConfig.Fields)
            {
                table.Columns.Add(new Column
                {
                    Name = field.Name,
                    DataType = field.SqlType,
                    IsNullable = field.IsNullable
                });
            }
            // The geometry column is appended after all configured fields, so it is always the
            // last column; the id column sits only in the primary key, not in Columns.
            table.Columns.Add(new Column
            {
                Name = layerConfig.GeoField,
                DataType = "Geometry",
            });

            return table;
        }

        /// <summary>
        /// bs服务配置信息转json
        /// </summary>
        /// <param name="services">服务结合</param>
        /// <returns>返回数据列表</returns>
        internal static List<ServiceJs> ToServiceJsList(this IEnumerable<ServiceConfig> services)
        {
            var ssList = new List<ServiceJs>();
            foreach (var service in services)
            {
                // The name joins folder and service name with a slash, e.g. Folder "base" and Name
                // "roads" give "base/roads"; an empty folder leaves a leading slash.
                var serviceJs = new ServiceJs
                {
                    name = service.Folder + "/" + service.Name,
                    type = service.ServiceType.ToString()
                };

                ssList.Add(serviceJs);
            }
            return ssList;
        }

        /// <summary>
        /// 把配置文件转换入util能识别的数据格式
        /// </summary>
        /// <param name="serviceConfig">bs服务配置信息</param>
        /// <returns>返回数据列表</returns>
        public static ServiceBase ToService(this ServiceConfig serviceConfig)
        {
            ServiceBase service;
            if (serviceConfig.ServiceType == ServiceConfig.ServiceTypeEnum.MapServer)
            {
                service = new MapService();
                // Only cached map services receive tile info, deserialized from an embedded
                // resource on each call; uncached map services leave tileInfo at its default.
                if (serviceConfig.IsCached)
                {
                    service.tileInfo = JsonConvert.DeserializeObject(Resources.Resource.tileinfo);
                    service.singleFusedMapCache = true;
                }
            }
            else
            {
                service = new FeatureService
                {
                    capabilities = Resources.Resource.FeatureServiceCapabilities
                };
            }
            // Layers here carry only id, name and visibility; full layer details are built
            // separately by ToFeatureLayer.
            service.layers = serviceConfig.LayerConfigs.ToLayerJsList();

            service.spatialReference = new WkidBasedSpatialReference(serviceConfig.SpatialReference);
            service.Name = serviceConfig.Name;
            service.Folder = serviceConfig.Folder;
            service.Type = serviceConfig.ServiceType.ToString();
            service.initialExtent = serviceConfig.InitialExtent;
            service.fullExtent = serviceConfig.FullExtent;
            service.minScale = serviceConfig.MinScale;
            service.maxScale = serviceConfig.MaxScale;
            service.maxRecordCount = serviceConfig.MaxRecordCount;
            return service;
        }

        /// <summary>
        /// 转换图层
        /// </summary>
        /// <param name="layerConfigs">要素服务信息列表</param>
        /// <returns>返回列表</returns>
        internal static List<LayerJs> ToLayerJsList(this List<LayerConfig> layerConfigs)
        {
            var layers = new List<LayerJs>();
            foreach (var layerConfig in layerConfigs)
            {
                // The id shown to clients is UIId, not the database Id; ToFeatureLayer keeps both,
                // the latter as DbId.
                var layerJs = new LayerJs
                {
                    id = layerConfig.UIId,
                    defaultVisibility = true,
                    name = layerConfig.Name
                };

                layers.Add(layerJs);
            }
            return layers;
        }

        /// <summary>
        /// 转换数据格式
        /// </summary>
        /// <param name="layerConfig">要素服务信息列表</param>
        /// <param name="serverType">服务类型</param>
        /// <returns>返回数据</returns>
        public static FeatureLayerInfo ToFeatureLayer(this LayerConfig layerConfig, string serverType)
        {
            //获取要素服务信息
            var serviceConfig = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId,false);
            // OData is reported for the layer only when the layer enables it and its owning
            // service allows anonymous access.
            var featureLayerInfo = new FeatureLayerInfo
            {
                displayField = layerConfig.DisplayField,
                id = layerConfig.UIId,
                DbId = layerConfig.Id,
                name = layerConfig.Name,
                fields = ConvertFields(layerConfig.Fields),
                objectIdField = layerConfig.IdField,
                isOdataEnabled = layerConfig.IsODataEnabled && serviceConfig.IsAllowAnonymous
            };
            //是否支持时间
            if (layerConfig.IsSupportTime)
            {
                // Single throws unless exactly one field has the TimeFieldId, so a time-enabled
                // layer must include its time field in Fields; dateYears holds MinDate then
                // MaxDate.
                featureLayerInfo.timeInfo = new
                {
                    timeField = layerConfig.Fields.Single(f => f.Id == layerConfig.TimeFieldId).Name,
                    startTimeField = "",
                    endTimeField = "",
                    dateYears = new double[] { layerConfig.MinDate, layerConfig.MaxDate },
                    timeExtent = new { unit = "esriTimeUnitsYears", value = false },
                    defaultTimeInterval = 0,
                    defaultTimeIntervalUnits = "",
                    exportOptions = new { useTime = false, timeDataCumulative = false, timeOffset = 0, timeOffsetUnits = "" },
                    hasLiveData = false
                };
            }
            // Id and geometry fields are appended after the converted configured fields, so for
            // two configured fields the list is field1, field2, OID, geometry.
            featureLayerInfo.fields.AddRange(BuildIdAndGeometryFields(layerConfig));
            featureLayerInfo.drawingInfo = layerConfig.DrawingInfo;
            featureLayerInfo.relationships = layerConfig.Relationships;
            featureLayerInfo.geometryType = layerConfig.GeometryType;
            featureLayerInfo.extent = layerConfig.Extent;
            // The extent takes the owning service's wkid, so every layer of a service reports that
            // service's spatial reference regardless of what the stored extent held.
            featureLayerInfo.extent.spatialReference = new WkidBasedSpatialReference { wkid = serviceConfig.SpatialReference };

            featureLayerInfo.minScale = layerConfig.MinScale;
            featureLayerInfo.maxScale = layerConfig.MaxScale;
            // The record limit comes from the service, not the layer, found by a second lookup of
            // the same service.
            featureLayerInfo.maxRecordCount = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId,false).MaxRecordCount;
            featureLayerInfo.htmlPopupType = PopupType.esriServerHTMLPopupTypeNone.ToString();
            // Without a stored popup type the layer reports esriServerHTMLPopupTypeNone; otherwise
            // the stored number is cast to PopupType and its name is used.
            if (layerConfig.PopupType != null)
            {
                featureLayerInfo.htmlPopupType = ((PopupType)layerConfig.PopupType).ToString();
            }
            // The check ignores case, and a null serverType throws here. ArcGIS servers always get
            // Query only, even for editable layers, while others get the full capability resource
            // when editable and "Query,OData" otherwise.
            if (serverType.ToLower() == "arcgis")
            {
                featureLayerInfo.capabilities = "Query";
            }
            else
            {
                featureLayerInfo.capabilities = layerConfig.IsEditable ? Resources.Resource.FeatureServiceCapabilities : "Query,OData";
            }
            featureLayerInfo.hasAttachments = layerConfig.HasAttachments;
            return featureLayerInfo;
        }

        /// <summary>
        /// 把要素服务信息列表转换为要素列表
        /// </summary>
        /// <param name="layerConfig">要素服务信息列表</param>
        /// <returns>返回转换的要素列表</returns>
        internal static List<Field> BuildIdAndGeometryFields(LayerConfig layerConfig)
        {
            return new List<Field>
            {
               new Field
                {
                    // The id field is typed with the OID name and the geometry field with the
                    // Geometry name, both with alias equal to the name and not editable.
                    name = layerConfig.IdField,
                    alias = layerConfig.IdField,
                    type = "esriFieldType" + Field.FieldType.OID,
                    editable = false
                },
                new Field
                {
                    name = layerConfig.GeoField,
                    alias = layerConfig.GeoField,
                    type = "esriFieldType" + Field.FieldType.Geometry,
                    editable = false
                }
            };
        }

        /// <summary>
        /// 把要素和要素字段信息列表转换为要素列表
        /// </summary>
        /// <param name="fields">要素和要素字段信息列表</param>
        /// <returns>要素列表</returns>
        internal static List<Field> ConvertFields(List<Models.AdminViewModels.Field> fields)
        {
            var list = new List<Field>();
            foreach (var field in fields)
            {
                // Alias, nullability, editability and domain are copied as stored; only the type
                // is rewritten by prefixing esriFieldType to the stored type.
                list.Add(new Field
                {
                    name = field.Name,
                    nullable = field.IsNullable,
                    alias = field.Alias,
                    type = "esriFieldType" + field.Type,
                    editable = field.IsEditable,
                    domain = field.Domain
                });
            }
            return list;
        }

        /// <summary>
        /// 把要素列表转换为字典列表
        /// </summary>
        /// <param name="fields">要素列表</param>
        /// <returns>字典列表</returns>
        internal static Dictionary<string, string> BuildFieldAliasMap(List<Field> fields)
        {
            var fieldAliasDict = new Dictionary<string, string>();
            foreach (var f in fields)
            {
                // Add throws on a repeated field name, so the list must hold unique names; each
                // name maps to its alias.
                fieldAliasDict.Add(f.name, f.alias);
            }
            return fieldAliasDict;
        }
    }
}
