/*
 * Maps service and layer configuration objects into the JSON-facing models and into an NMG table
 * description. ToServiceBase picks a map or feature service model and fills its layer list through
 * ToLayerJsList. ToFeatureLayerInfo builds the field list from ToFields, then appends the id and
 * geometry fields from BuildSystemFields, and looks up the owning service for its record limit.
 * Several literal values come from StringResources.GetString2 by numeric key. The static
 * constructor validates the license before any mapping runs.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CydeTia.Publishing
{
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal static class ServiceMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Newtonsoft.Json.Formatting GetJsonFormatting(string format)
        {
            // A null format yields null through the ?. chain, which never equals the resource
            // string, so null gives Formatting.None. The input is lowercased before comparing, so
            // if the resource value is lowercase, any casing of that word returns Indented.
            if ((format?.ToLower() == Localization.StringResources.GetString2(56784)))
            {
                return Newtonsoft.Json.Formatting.Indented;
            }
            return Newtonsoft.Json.Formatting.None;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static NMG.Core.Domain.Table BuildTable(CydeTia.Configs.LayerConfig layer)
        {
            NMG.Core.Domain.Table table = new NMG.Core.Domain.Table();
            table.Name = layer.TableName;
            // The key is a single Int identity column named by IdField. It is stored only on
            // PrimaryKey and is not added to Columns.
            table.PrimaryKey = new NMG.Core.Domain.PrimaryKey();
            table.PrimaryKey.Columns = new System.Collections.Generic.List<NMG.Core.Domain.Column>();
            table.PrimaryKey.Columns.Add(new NMG.Core.Domain.Column()
            {
                Name = layer.IdField,
                DataType = System.Data.SqlDbType.Int.ToString(),
                IsIdentity = true
            });

            table.Columns = new System.Collections.Generic.List<NMG.Core.Domain.Column>();
            // Configured fields keep their order and the geometry column follows them. For
            // example, two fields give three entries in Columns.
            foreach (var col in layer.Fields)
            {
                table.Columns.Add(new NMG.Core.Domain.Column()
                {
                    Name = col.Name,
                    DataType = col.SqlType,
                    IsNullable = col.IsNullable
                });
            }
            // The geometry column's type comes from a resource string, and IsNullable is left at
            // the Column default.
            table.Columns.Add(new NMG.Core.Domain.Column()
            {
                Name = layer.GeoField,
                DataType = Localization.StringResources.GetString2(7908)
            });

            return table;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.List<CydeTia.Models.ServiceJs> ToServiceJsList(this System.Collections.Generic.IEnumerable<CydeTia.Configs.ServiceConfig> services)
        {
            System.Collections.Generic.List<CydeTia.Models.ServiceJs> result = new System.Collections.Generic.List<CydeTia.Models.ServiceJs>();
            // Each service gives one entry. Its name is built from Folder and Name with a resource
            // format string, and its type is the ServiceType enum name.
            foreach (CydeTia.Configs.ServiceConfig service in services)
            {
                CydeTia.Models.ServiceJs serviceJs = new CydeTia.Models.ServiceJs();
                serviceJs.name = string.Format(Localization.StringResources.GetString2(14318), service.Folder, service.Name);
                serviceJs.type = service.ServiceType.ToString();
                result.Add(serviceJs);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CydeTia.Models.ServiceBase ToServiceBase(this CydeTia.Configs.ServiceConfig config)
        {
            CydeTia.Models.ServiceBase service;
            // Only MapServer becomes a MapService; every other ServiceType becomes a
            // FeatureService with a fixed capabilities string.
            if (config.ServiceType == CydeTia.Models.AdminViewModels.ServiceType.MapServer)
            {
                service = new CydeTia.Models.MapService();
                // Cached map services get tileInfo parsed from a JSON resource string into a
                // dynamic object, and singleFusedMapCache is set. Uncached ones leave both at
                // their defaults.
                if (config.IsCached)
                {
                    service.tileInfo = Newtonsoft.Json.JsonConvert.DeserializeObject(Localization.StringResources.GetString2(56798));
                    service.singleFusedMapCache = true;
                }
            }
            else
            {
                service = new CydeTia.Models.FeatureService();
                service.capabilities = Localization.StringResources.GetString2(60330);
            }
            // The properties shared by both subtypes are copied after the subtype is chosen. The
            // order of layers follows LayerConfigs.
            service.layers = config.LayerConfigs.ToLayerJsList();
            service.Name = config.Name;
            service.Folder = config.Folder;
            service.Type = config.ServiceType.ToString();
            service.initialExtent = config.InitialExtent;
            service.fullExtent = config.FullExtent;
            service.minScale = config.MinScale;
            service.maxScale = config.MaxScale;
            service.maxRecordCount = config.MaxRecordCount;

            return service;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.List<CydeTia.Models.LayerJs> ToLayerJsList(this System.Collections.Generic.List<CydeTia.Configs.LayerConfig> layers)
        {
            System.Collections.Generic.List<CydeTia.Models.LayerJs> result = new System.Collections.Generic.List<CydeTia.Models.LayerJs>();
            foreach (CydeTia.Configs.LayerConfig layer in layers)
            {
                CydeTia.Models.LayerJs layerJs = new CydeTia.Models.LayerJs();
                layerJs.id = layer.UIId;
                // Every layer is marked visible by default, whatever its configuration says.
                layerJs.defaultVisibility = true;
                layerJs.name = layer.Name;
                result.Add(layerJs);
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CydeTia.Models.FeatureLayerInfo ToFeatureLayerInfo(this CydeTia.Configs.LayerConfig layer, global::System.String serviceType)
        {
            CydeTia.Models.FeatureLayerInfo info = new CydeTia.Models.FeatureLayerInfo();
            info.displayField = layer.DisplayField;
            info.id = layer.UIId;
            info.name = layer.Name;
            // Configured fields come first and the id and geometry fields are appended. For
            // example, a layer with three fields reports five.
            info.fields = ToFields(layer.Fields);
            info.fields.AddRange(BuildSystemFields(layer));
            info.drawingInfo = layer.DrawingInfo;
            info.relationships = layer.Relationships;
            info.geometryType = layer.GeometryType;
            info.extent = layer.Extent;
            info.minScale = layer.MinScale;
            info.maxScale = layer.MaxScale;
            // The record limit comes from the owning service, not the layer, so the layer's
            // ServiceId must resolve to a service.
            info.maxRecordCount = ServiceLayerManagement.ServiceLayerHelpers.GetServiceById(layer.ServiceId).MaxRecordCount;
            // The popup type defaults to None and is replaced by the layer's PopupType name only
            // when that value is set.
            info.htmlPopupType = CydeTia.Models.AdminViewModels.PopupType.esriServerHTMLPopupTypeNone.ToString();
            if (layer.PopupType.HasValue)
            {
                info.htmlPopupType = layer.PopupType.ToString();
            }
            // serviceType is lowercased directly, so it must not be null. A match with the
            // resource value takes precedence over IsEditable. Otherwise, editable layers get the
            // same capabilities resource key that ToServiceBase uses for feature services, and
            // non-editable layers get a third value.
            if ((serviceType.ToLower() == Localization.StringResources.GetString2(12532).ToLower()))
            {
                info.capabilities = Localization.StringResources.GetString2(60402);
            }
            else if (layer.IsEditable)
            {
                info.capabilities = Localization.StringResources.GetString2(60330);
            }
            else
            {
                info.capabilities = Localization.StringResources.GetString2(60434);
            }
            info.hasAttachments = layer.HasAttachments;

            return info;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.List<CydeTia.Models.Field> BuildSystemFields(CydeTia.Configs.LayerConfig layer)
        {
            // Exactly two fields are returned, id first and then geometry. Both are non-editable,
            // each alias equals its name, and each type is a resource prefix followed by the
            // FieldType enum name.
            return new System.Collections.Generic.List<CydeTia.Models.Field>()
            {
                new CydeTia.Models.Field()
                {
                    name = layer.IdField,
                    alias = layer.IdField,
                    type = Localization.StringResources.GetString2(19578) + CydeTia.Models.Field.FieldType.OID.ToString(),
                    editable = false
                },
                new CydeTia.Models.Field()
                {
                    name = layer.GeoField,
                    alias = layer.GeoField,
                    type = Localization.StringResources.GetString2(19578) + CydeTia.Models.Field.FieldType.Geometry.ToString(),
                    editable = false
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.List<CydeTia.Models.Field> ToFields(System.Collections.Generic.List<CydeTia.Models.AdminViewModels.Field> fields)
        {
            System.Collections.Generic.List<CydeTia.Models.Field> result = new System.Collections.Generic.List<CydeTia.Models.Field>();
            // Each input field gives one output field, in the same order. The alias comes from
            // Alia, and the type uses the same resource prefix as BuildSystemFields.
            foreach (CydeTia.Models.AdminViewModels.Field field in fields)
            {
                result.Add
                (
                    new CydeTia.Models.Field()
                    {
                        name = field.Name,
                        nullable = field.IsNullable,
                        alias = field.Alia,
                        type = Localization.StringResources.GetString2(19578) + field.Type.ToString(),
                        editable = field.IsEditable,
                        domain = field.Domain
                    }
                );
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.Dictionary<string, string> BuildFieldAliasMap(System.Collections.Generic.List<CydeTia.Models.Field> fields)
        {
            System.Collections.Generic.Dictionary<string, string> aliases = new System.Collections.Generic.Dictionary<string, string>();
            foreach (CydeTia.Models.Field field in fields)
            {
                // Dictionary.Add throws on a duplicate or null name, so field names must be unique
                // and non-null. For example, two fields both named "ID" throw on the second.
                aliases.Add(field.name, field.alias);
            }
            return aliases;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ServiceMapper()
        {
            // This runs before the first member access, so an unlicensed type fails every mapping
            // call with a type initialization error.
            LicenseManager.Validate(typeof(ServiceMapper));
        }
    }
}
