/*
 * Exposes configured map layers as a dynamic OData service. GetModel builds one entity type and
 * entity set for each layer that is OData-enabled in a service allowing anonymous access. The two
 * Get overloads find the layer config from the requested type, open a session for that layer, and
 * turn each returned row into an EdmEntityObject through PopulateEdmObject. PopulateEdmObject
 * converts values by EDM type name and reprojects geometries with the transformation built in the
 * constructor. MatchAllRoutingConvention sends entity-set paths to the EdmEntity controller and
 * passes nav and key route values for GET navigation requests.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.OData;
using System.Web.OData.Query;
using System.Web.OData.Routing;
using System.Web.OData.Routing.Conventions;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using GeometryCore.Mapping;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Library;
using NHibernate.Criterion;
using OSGeo.OSR;
using Date = Microsoft.OData.Edm.Library.Date;

namespace CydeTia.OData
{
    public class LayerDataSource : BaseDataSource
    {
        /// <summary>
        /// Built once per instance and shared by every geometry conversion in PopulateEdmObject.
        /// </summary>
        private readonly CoordinateTransformation _trans;

        public LayerDataSource()
        {
            _trans = SpatialReferenceHelper.BuildTrans("5616", "3006");
        }

        public void Get(string key, EdmEntityObject entity)
        {
            // The type's full name, namespace included, selects the layer; key must parse as an
            // int, so "42" filters IdField = 42, and only the first matching row is used.
            var layerConfig = MetaDataConfigHelper.FindLayerByName(entity.GetEdmType().FullName());
            using (var nhh = new SessionManager())
            {
                var criteria = nhh.OpenSessionForLayer(layerConfig).CreateCriteria(layerConfig.Name);
                criteria.Add(Restrictions.Eq(layerConfig.IdField, int.Parse(key)));

                IList rows = criteria.List();
                if (rows.Count == 0)
                    throw new System.Web.Http.HttpResponseException(System.Net.HttpStatusCode.NotFound);
                PopulateEdmObject(entity, rows[0]);
            }
        }

        public void Get(EdmEntityTypeReference entityType, EdmEntityObjectCollection collection, ODataQueryOptions queryOptions)
        {
            // Unlike Get(key), this passes the unqualified type name to FindLayerByName.
            var layerConfig = MetaDataConfigHelper.FindLayerByName(((EdmEntityType)entityType.Definition).Name);

            using (var nhh = new SessionManager())
            {
                var session = nhh.OpenSessionForLayer(layerConfig);

                // The layer's configured filter expression is passed along with the OData query
                // options when the query is built.
                var query = queryOptions.ApplyTo(session, layerConfig.Name, layerConfig.FilterExpression);

                var maxRecordCount = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, false).MaxRecordCount;
                // A MaxRecordCount of 0 or less leaves the result unbounded, while 500 caps the
                // list at 500 rows.
                if (maxRecordCount > 0)
                {
                    query.SetMaxResults(maxRecordCount);
                }

                // Each row becomes a fresh entity of the requested type before being added to the
                // collection.
                foreach (var geo in query.List())
                {
                    var entity = new EdmEntityObject(entityType);

                    PopulateEdmObject(entity, geo);

                    collection.Add(entity);
                }
            }
        }

        public void GetModel(EdmModel model, EdmEntityContainer container)
        {
            foreach (var serviceConfig in Models.Singleton.GetFullHostConfig().ServiceConfigs)
            {
                foreach (var layerConfig in serviceConfig.LayerConfigs)
                {
                    // Layers failing either check get no type or entity set, so requests naming
                    // them find nothing in the model.
                    if (layerConfig.IsODataEnabled && serviceConfig.IsAllowAnonymous)
                    {
                        // Every type uses the namespace "Edm", so its full name is "Edm." plus the
                        // layer name, which is the form Get(key) looks up.
                        var proc = new EdmEntityType("Edm", layerConfig.Name);
                        // The id field is added first and made the key as Int32, matching the
                        // int.Parse in Get(key).
                        proc.AddKeys(proc.AddStructuralProperty(layerConfig.IdField, EdmPrimitiveTypeKind.Int32));

                        foreach (Field field in layerConfig.Fields)
                        {
                            proc.AddStructuralProperty(field.Name, GetEdmFieldType(field.Type));
                        }

                        // The geometry property is added last, with its kind taken from the
                        // layer's geometry type.
                        proc.AddStructuralProperty(layerConfig.GeoField,
                            GeometryTypeMapper.GetEdmTypeKind(layerConfig.Type));

                        model.AddElement(proc);

                        container.AddEntitySet(proc.Name, proc);


                    }
                }
            }
        }

        public object GetProperty(string property, EdmEntityObject entity)
        {
            object val;
            // The bool result is ignored; the caller gets whatever value TryGetPropertyValue
            // leaves in val.
            entity.TryGetPropertyValue(property, out val);
            return val;
        }

        private void PopulateEdmObject(EdmEntityObject entity, object geo)
        {
            // Each property of the entity's actual type is read from the row under the same name.
            // A CustomException affects only the property being filled, is written to the console,
            // and the remaining properties are still set; other exceptions propagate.
            foreach (var prop in entity.ActualEdmType.Properties())
            {
                try
                {
                    var typeName = prop.Type.FullName();
                    var val = GetPropValue(geo, prop);

                    switch (typeName)
                        {
                        case "Edm.Double":
                            // Convert accepts boxed numbers of other widths, so a long 7 becomes
                            // the int 7.
                            entity.TrySetPropertyValue(prop.Name, Convert.ToDouble(val));
                            break;

                        case "Edm.Int32":
                            entity.TrySetPropertyValue(prop.Name, Convert.ToInt32(val));
                            break;

                        case "Edm.Date":
                            {
                                // Only the calendar day is kept, so a DateTime at 14:30 becomes
                                // just that day's Date.
                                var dt = (DateTime) val;
                                entity.TrySetPropertyValue(prop.Name, new Date(dt.Year, dt.Month, dt.Day));
                                break;
                            }
                        case "Edm.GeographyPoint":
                        case "Edm.GeographyLineString":
                        case "Edm.GeographyPolygon":
                            {
                                var geometry = val as NetTopologySuite.Geometries.Geometry;
                                // The handler chosen for the concrete geometry type reprojects it
                                // with the shared _trans.
                                entity.TrySetPropertyValue(prop.Name, GeometryTypeMapper.GetHandlerForGeometry(geometry).Transform(geometry, _trans));
                                break;
                            }

                        default:
                            // Types without a case, such as string, Guid, Int16 and Single, are
                            // stored unconverted.
                            entity.TrySetPropertyValue(prop.Name, val);
                            break;
                    }


                }
                catch (CustomException ce)
                {
                    Console.WriteLine(ce.Message);
                }
            }
        }


        public static object GetPropValue(object src, IEdmProperty
            prop)
        {
            // Rows are read as Hashtables keyed by property name, and a missing key yields null.
            var hash = (Hashtable)src;
            return hash[prop.Name];
        }

        public static EdmPrimitiveTypeKind GetEdmFieldType(Models.Field.FieldType fieldType)
        {
            // Integer and OID both map to Int32, and any value without a case falls back to
            // String.
            switch (fieldType)
            {
                case Models.Field.FieldType.Date:
                    return EdmPrimitiveTypeKind.Date;
                case Models.Field.FieldType.Double:
                    return EdmPrimitiveTypeKind.Double;
                case Models.Field.FieldType.Geometry:
                    return EdmPrimitiveTypeKind.Geometry;
                case Models.Field.FieldType.GlobalID:
                    return EdmPrimitiveTypeKind.Guid;
                case Models.Field.FieldType.Integer:
                    return EdmPrimitiveTypeKind.Int32;
                case Models.Field.FieldType.SmallInteger:
                    return EdmPrimitiveTypeKind.Int16;
                case Models.Field.FieldType.String:
                    return EdmPrimitiveTypeKind.String;
                case Models.Field.FieldType.Single:
                    return EdmPrimitiveTypeKind.Single;
                case Models.Field.FieldType.OID:
                    return EdmPrimitiveTypeKind.Int32;
                default:
                    return EdmPrimitiveTypeKind.String;
            }
        }
    }

    public class MatchAllRoutingConvention : IODataRoutingConvention
    {
        public string SelectAction(ODataPath odataPath, HttpControllerContext controllerContext,
            ILookup<string, HttpActionDescriptor> actionMap)
        {
            // Only GET on entityset/key/navigation is taken; segment 1 holds the key because
            // segment 0 is the entity set.
            if (odataPath.PathTemplate == "~/entityset/key/navigation" && controllerContext.Request.Method == HttpMethod.Get)
            {
                var nav = (NavigationPathSegment)odataPath.Segments.Last();

                controllerContext.RouteData.Values["nav"] = nav.NavigationProperty.Name;
                var keyvalue = (KeyValuePathSegment)odataPath.Segments[1];
                controllerContext.RouteData.Values[ODataRouteConstants.Key] = keyvalue.Value;
                // The navigation name and key are placed in the route data above before the action
                // name is returned.
                return "All,Get";
            }
            else
            {
                // let someone else handle the route
                return null;
            }
        }

        public string SelectController(ODataPath odataPath, HttpRequestMessage request)
        {
            var first = odataPath.Segments.FirstOrDefault();

            // Any path that starts with an entity set is routed to one controller; other paths
            // return null, leaving them to other conventions.
            if (first is EntitySetPathSegment)
            {
                return "EdmEntity";
            }

            return null;
        }
    }
}
