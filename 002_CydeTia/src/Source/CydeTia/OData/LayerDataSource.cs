/*
 * Exposes configured map layers as OData entity sets, reading their rows through NHibernate and
 * shaping them as untyped EDM entities. GetModel builds one entity type and one entity set per
 * OData-enabled layer, named after the layer. The two Get overloads then recover the layer from
 * the requested entity type's name, open a catalog session for it, and copy each returned row into
 * an entity through PopulateEntity. PopulateEntity converts numbers, dates and geometries per EDM
 * property, using the coordinate transformation created once in the constructor.
 */
namespace CydeTia.OData
{
    using System;
    using System.Collections;
    using Microsoft.AspNet.OData;
    using Microsoft.AspNet.OData.Query;
    using Microsoft.OData.Edm;
    using Localization;
    using ODataEntityModel;
    using DataSessions;
    using NHibernate;
    using NHibernate.Criterion;
    using NetTopologySuite.Geometries;
    using OSGeo.OSR;
    using App.Errors;
    using CydeTia.Configs;
    using CydeTia.Models.AdminViewModels;
    using GeometryConversion;
    using Hosting;
    using ServiceLayerManagement;

    public class LayerDataSource : EntityDataSourceBase, IEdmEntityProvider
    {
        /// <summary>
        /// Built once per instance and reused for every geometry converted by PopulateEntity.
        /// </summary>
        private CoordinateTransformation coordinateTransform;

        public LayerDataSource()
        {
            coordinateTransform = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));
        }

        public void Get(string key, EdmEntityObject entity)
        {
            // The entity type's name equals the layer name, because GetModel names each type after
            // its layer.
            LayerConfig layer = ServiceLayerHelpers.FindLayerByName(((EdmEntityType)entity.GetEdmType().Definition).Name);
            using (SessionProvider sessionProvider = new SessionProvider())
            {
                ICriteria criteria = sessionProvider.OpenCatalogSession(layer).CreateCriteria(layer.Name);
                // The key is parsed as an integer to match the Int32 key property declared in
                // GetModel, so a non-numeric key throws a FormatException.
                criteria.Add(Restrictions.Eq(layer.IdField, int.Parse(key)));
                IList rows = criteria.List();
                // An empty result becomes an HTTP 404; when rows exist, only the first one fills
                // the entity.
                if (rows.Count == 0)
                    throw new System.Web.Http.HttpResponseException(System.Net.HttpStatusCode.NotFound);
                PopulateEntity(entity, rows[0]);
            }
        }

        public void Get(EdmEntityTypeReference entityType, EdmEntityObjectCollection collection, ODataQueryOptions queryOptions)
        {
            LayerConfig layer = ServiceLayerHelpers.FindLayerByName(((EdmEntityType)entityType.Definition).Name);
            using (SessionProvider sessionProvider = new SessionProvider())
            {
                ISession session = sessionProvider.OpenCatalogSession(layer);
                // The OData query options are turned into an NHibernate query for the layer,
                // together with the layer's own filter expression.
                IQuery query = queryOptions.ApplyTo(session, layer.Name, layer.FilterExpression);
                int maxRecordCount = ServiceLayerHelpers.GetServiceById(layer.ServiceId).MaxRecordCount;
                if (maxRecordCount > 0)
                {
                    // A positive service limit caps the row count, and $top can only lower it:
                    // with a limit of 1000, $top=50 gives 50, $top=5000 gives 1000, and no $top
                    // gives 1000. A limit of zero or below sets no maximum here.
                    query.SetMaxResults(Math.Min(maxRecordCount, queryOptions.Top?.Value ?? maxRecordCount));
                }

                foreach (object record in query.List())
                {
                    EdmEntityObject entity = new EdmEntityObject(entityType);
                    PopulateEntity(entity, record);
                    collection.Add(entity);
                }
            }
        }

        private void PopulateEntity(EdmEntityObject entity, object record)
        {
            // Each property of the entity's EDM type is read from the record by name and converted
            // according to its EDM type name.
            foreach (IEdmProperty property in entity.ActualEdmType.Properties())
            {
                try
                {
                    string typeName = property.Type.FullName();
                    object rawValue = GetPropValue(record, property);
                    object value;
                    if (typeName == StringResources.GetString2(33000))
                    {
                        value = Convert.ToDouble(rawValue);
                    }
                    else if (typeName == StringResources.GetString2(33024))
                    {
                        value = Convert.ToInt32(rawValue);
                    }
                    else if (typeName == StringResources.GetString2(33046))
                    {
                        DateTime dateTime = (DateTime)rawValue;
                        // Only the calendar date is kept, so a value of 14:30 on a given day keeps
                        // just that day.
                        value = new Date(dateTime.Year, dateTime.Month, dateTime.Day);
                    }
                    else if (typeName == StringResources.GetString2(33066)
                        || typeName == StringResources.GetString2(33106)
                        || typeName == StringResources.GetString2(33160)
                        || typeName == StringResources.GetString2(33210))
                    {
                        Geometry geometry = rawValue as Geometry;
                        // The converter is chosen from the geometry's own type and reprojects it
                        // with the shared transformation.
                        value = GeometryTypeHelper.GetConverterForNtsGeometry(geometry).ToSpatialGeography(geometry, coordinateTransform);
                    }
                    else
                    {
                        value = rawValue;
                    }

                    // The boolean result of TrySetPropertyValue is not checked.
                    entity.TrySetPropertyValue(property.Name, value);
                }
                catch (UnsupportedServerException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        public static object GetPropValue(object src, IEdmProperty prop)
        {
            // Records are expected to be Hashtables keyed by property name, so a missing key
            // yields null.
            return ((Hashtable)src)[prop.Name];
        }

        public void GetModel(EdmModel model, EdmEntityContainer container)
        {
            foreach (ServiceConfig service in HostConfigLoader.LoadHostConfig().ServiceConfigs)
            {
                foreach (LayerConfig layer in service.LayerConfigs)
                {
                    if (layer.IsODataEnabled)
                    {
                        EdmEntityType entityType = new EdmEntityType(StringResources.GetString2(33254), layer.Name);
                        // The layer's ID field becomes the entity key and is always declared as
                        // Int32.
                        entityType.AddKeys(entityType.AddStructuralProperty(layer.IdField, EdmPrimitiveTypeKind.Int32));
                        foreach (Field field in layer.Fields)
                        {
                            entityType.AddStructuralProperty(field.Name, GetEDMFieldType(field.Type));
                        }

                        // The geometry property is added after all attribute fields, and its EDM
                        // kind is derived from the layer type.
                        entityType.AddStructuralProperty(layer.GeoField, GeometryTypeHelper.GetEdmPrimitiveKind(layer.Type));
                        model.AddElement(entityType);
                        // The entity set shares the type's name, so the set name also identifies
                        // the layer.
                        container.AddEntitySet(entityType.Name, entityType);
                    }
                }
            }
        }

        public object GetProperty(string property, EdmEntityObject entity)
        {
            object value;
            // The value written to the out parameter is returned; the success flag is ignored.
            entity.TryGetPropertyValue(property, out value);
            return value;
        }

        public static EdmPrimitiveTypeKind GetEDMFieldType(CydeTia.Models.Field.FieldType fieldType)
        {
            switch (fieldType)
            {
                case CydeTia.Models.Field.FieldType.Date:
                    return EdmPrimitiveTypeKind.Date;
                case CydeTia.Models.Field.FieldType.Double:
                    return EdmPrimitiveTypeKind.Double;
                case CydeTia.Models.Field.FieldType.Geometry:
                    return EdmPrimitiveTypeKind.Geometry;
                case CydeTia.Models.Field.FieldType.GlobalID:
                    return EdmPrimitiveTypeKind.Guid;
                case CydeTia.Models.Field.FieldType.Integer:
                    return EdmPrimitiveTypeKind.Int32;
                case CydeTia.Models.Field.FieldType.SmallInteger:
                    return EdmPrimitiveTypeKind.Int16;
                case CydeTia.Models.Field.FieldType.String:
                    return EdmPrimitiveTypeKind.String;
                case CydeTia.Models.Field.FieldType.Single:
                    return EdmPrimitiveTypeKind.Single;
                case CydeTia.Models.Field.FieldType.OID:
                    // OID maps to Int32 like Integer, matching the integer key.
                    return EdmPrimitiveTypeKind.Int32;
                default:
                    // Any field type not listed above is exposed as a String.
                    return EdmPrimitiveTypeKind.String;
            }
        }
    }
}
