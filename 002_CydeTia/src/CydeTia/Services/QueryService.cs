/*
 * Answers layer queries by building NHibernate criteria against a per-layer dynamic session and
 * shaping the rows into a JSON response, a KML result or related-record groups. QueryData composes
 * the text, where, geometry, object id and time filters, then adds ordering, a projection, paging
 * and a transformer that turns each row into a Hashtable keyed by field name. The names from
 * _buildFields must equal the projection aliases, because the transformer is given those names.
 * QueryRelatedRecords resolves a relationship to a table and its foreign-key column, loads the
 * matching rows and groups them by the requested object ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using NMG.Core.TextFormatter;
using CydeTia.Adapters;
using CydeTia.Helpers;
using CydeTia.Helpers.GeometryHandler;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.CatalogViewModels;
using CydeTia.Configs;
using NHibernate.Transform;
using Field = CydeTia.Models.Field;
using AdminField = CydeTia.Models.AdminViewModels.Field;

namespace CydeTia.Services
{
    internal class QueryService
    {
        private FeatureHelper featureHelper;
        /// <summary>
        /// The helpers are created once per service instance and shared by all its calls.
        /// </summary>
        RendererHelper _rendererHelper = new RendererHelper();
        KmlService _kmlService = new KmlService();
        SettingService _settingService = new SettingService();

        internal QueryService()
        {
            featureHelper = new FeatureHelper();
        }
        internal object QueryData(QueryParameters request, LayerConfig layer)
        {
            // A missing format means json. Lowercasing lets "KMZ" match the switch below, and any
            // unknown format falls through to the json branch.
            if (string.IsNullOrEmpty(request.f))
                request.f = "json";

            request.f = request.f.ToLower();

            //get all statistic field if exist
            List<StatisticField> statisticFields = _parseStatisticFields(request.outStatistics);
            List<string> errors = new List<string>();
            // Stays null when the query fails; the early error return below keeps it from being
            // read.
            List<object> rows = null;

            DynamicSessionHelper _dynamicSessionHelper = new DynamicSessionHelper();

            var session = _dynamicSessionHelper.Session(layer);

            List<Field> fields = null;
            try
            {
                //Build query
                var query = _buildQuery(request, layer, session, _dynamicSessionHelper);

                // Ordering is added before the projection replaces the selected columns, so order
                // names refer to mapped properties.
                _makeOrderBy(request, query);

                //build all field to for converting into hashtable
                fields = _buildFields(request, layer, statisticFields);

                //create projection and apply distinct
                query = _createProjectionAndDistinct(request, query, fields, statisticFields);

                //paging
                query = _paging(request, query, layer);

                // Each projection is aliased with the same name passed to the transformer, so
                // every Hashtable key is a field name or, for statistics, an
                // outStatisticFieldName.
                rows = (List<dynamic>)query
                        .SetCacheMode(CacheMode.Normal)//always use cache for rapid performance
                        .SetCacheable(true)
                        .SetResultTransformer(new HashtableResultTransformer(fields.Select(f => f.name).ToArray()))
                        .List();
            }
            catch (NHibernate.Exceptions.GenericADOException)
            {
                // Only database errors are turned into an error response; any other exception
                // propagates after the helper is disposed.
                errors.Add("Unable to complete Query operation.");
            }
            finally
            {
                _dynamicSessionHelper.Dispose();
            }

            if (errors.Count > 0)
                return new
                {
                    error = new
                    {
                        code = 400,
                        message = "Unable to complete operation.",
                        details = errors
                    }
                };

            //Return result
            if (request.returnCountOnly)
                return new { count = rows.Count };
            // Count is tested first, so when both flags are set only the count is returned. The
            // count is of the fetched page: resultOffset and resultRecordCount still apply, and
            // only the server cap is lifted.
            if (request.returnIdsOnly)
                return new
                {
                    objectIdFieldName = layer.IdField,
                    objectIds = rows.Select(r => ((Hashtable)r)[layer.IdField])
                };

            List<Feature> features = rows.Select(s => featureHelper.ToFeature((Hashtable)s, request, layer)).ToList();
            // The geometry column is left out of both the field list and the alias map.
            List<Field> displayFields = fields.Where(f => f.name != layer.GeoField).ToList();
            Dictionary<string, string> fieldAliases = Publishing.ServiceMapper.BuildFieldAliasMap(displayFields);

            switch (request.f)
            {
                case "kmz":
                    return _kmlService.GetFeaturesAsKml(request, layer, features, fieldAliases);
                case "json":
                default:
                    return new QueryJsonResponse
                    {
                        features = features,
                        displayFieldName = layer.DisplayField,
                        fields = displayFields,
                        fieldAliases = fieldAliases,
                        geometryType = layer.GeometryType,
                        objectIdFieldName = layer.IdField
                    };
            }
        }

        internal object QueryRelatedRecords(LayerConfig layer, QueryRelatedParameters request)
        {
            if (layer.Relationships == null)
                throw new CustomException("This layer don't have relationship.");

            if (string.IsNullOrEmpty(request.objectIds))
                throw new CustomException("'objectIds' parameter can not be null.");

            if (string.IsNullOrEmpty(request.relationshipId))
                throw new CustomException("'relationshipId' parameter can not be null.");

            // Ids are comma separated and trimmed, so "3, 5" gives 3 and 5; a non-numeric entry
            // makes int.Parse throw.
            int[] objectIds = request.objectIds.Split(',').Select(i => int.Parse(i.Trim())).ToArray();
            int id = int.Parse(request.relationshipId);
            string relateTableName = null;
            string mappingFile = null;

            // The formatter converts the relationship name into the entity name used to load the
            // stored XML mapping and to open the criteria.
            var tf = TextFormatterFactory.GetTextFormatter(new MappingGeneraterHelper().CreateApplicationPreferences("", new NMG.Core.Domain.Table()));

            // The first relationship with the id wins. If none matches, both names stay null, and
            // the column lookup and mapping load below cannot resolve them.
            foreach (var r in layer.Relationships)
                if (r.id == id)
                {
                    relateTableName = r.name;
                    mappingFile = tf.FormatText(relateTableName);
                    break;
                }

            string relateColumnName = _findRelatedColumnName(layer, relateTableName);
            var _dynamicSessionHelper = new DynamicSessionHelper();

            string xmlMapping = _settingService.GetXmlMapping(mappingFile);
            // Related rows are fetched in one query restricted to the foreign-key column taking
            // any of the requested ids.
            List<dynamic> rows = (List<dynamic>)_dynamicSessionHelper
                .Session(xmlMapping, layer.ServiceId, false)
                .CreateCriteria(mappingFile)
                .Add(Restrictions.In(relateColumnName, objectIds))
                .List();
            _dynamicSessionHelper.Dispose();

            List<Feature> features = rows.Select(s => featureHelper.ToFeature((Hashtable)s, request, layer)).ToList();

            List<RelatedRecordGroup> relatedRecordGroups = new List<RelatedRecordGroup>();
            foreach (var f in features)
            {
                // Dynamic-map rows carry an entity-name entry under this key; removing it keeps it
                // out of the returned attributes.
                if (f.attributes.ContainsKey("$type$"))
                    f.attributes.Remove("$type$");
            }

            // One group per requested id, in request order. An id with no rows still gets an empty
            // group, and a repeated id gives a repeated group.
            foreach (int objectId in objectIds)
            {
                RelatedRecordGroup relatedRecordGroup = new RelatedRecordGroup
                {
                    objectId = objectId,
                    relatedRecords = new List<Feature>()
                };

                // The cast unboxes the key value and holds only when the column maps to an int.
                // For ids 3 and 5, rows whose column is 3 go to the first group and rows with 5 to
                // the second.
                relatedRecordGroup.relatedRecords.AddRange(features.Where(f => (int)f.attributes[relateColumnName] == objectId));
                relatedRecordGroups.Add(relatedRecordGroup);
            }

            List<AdminField> fields = new List<AdminField>();

            // The response field list is rebuilt from the same XML mapping the related rows were
            // loaded with.
            Singleton.GenerateField(xmlMapping, 0, ref fields);

            var rr = new RelatedRecordResponse { relatedRecordGroups = relatedRecordGroups, fields = Publishing.ServiceMapper.ToFields(fields) };

            //if geometry, should add spatial reference
            if (fields.Any(f => f.Type == Field.FieldType.Geometry))
            {
                rr.spatialReference = new WkidBasedSpatialReference();
                // The geometry type is taken from the first feature only, and "Point" is used when
                // no rows came back.
                rr.geometryType = features.Count > 0 ? _getGeometryType(features[0].geometry) : "Point";
            }

            return rr;
        }

        private string _getGeometryType(object geometry)
        {
            // Maps the runtime class name of the geometry to a handler type, then to its esri
            // geometry type string.
            return HandlerHelper.GetEsriGeometryType(HandlerHelper.GetType(geometry.GetType().Name).ToString());
        }

        private string _findRelatedColumnName(LayerConfig layerConfig, string relateTableName)
        {
            //Must use database session mapping as this method have different behavior in each database
            var session = MetaDataConfigHelper.FindServerCongfig(layerConfig.ServiceId).SessionFactory().OpenSession();
            // sp_fkeys is called with the layer's table as its first argument, so it lists the
            // foreign keys that reference that table.
            List<dynamic> rows = (List<dynamic>)session.CreateSQLQuery("sp_fkeys :tableName")
                .SetString("tableName", layerConfig.TableName)
                .List();
            session.Close();
            session.Dispose();

            //find what column reference the given table name(relateTableName)
            var row = rows.Single(r =>
            {
                // In the sp_fkeys result, position 6 holds the foreign-key table name and position
                // 7 the foreign-key column name.
                string pktable = ((object[])r)[6].ToString();
                return pktable.ToLower() == relateTableName.ToLower();
            });

            return ((object[])row)[7].ToString();
        }

        private ICriteria _paging(QueryParameters request, ICriteria query, LayerConfig layerConfig)
        {
            // The offset applies independently of the record limit below.
            if (request.resultOffset != null)
                query = query.SetFirstResult(request.resultOffset.Value);

            int maxRecordCount = MetaDataConfigHelper.FindServerCongfig(layerConfig.ServiceId).MaxRecordCount;

            //Ignore setting max return record if return count only or return ids only.
            if (request.returnCountOnly || request.returnIdsOnly)
                maxRecordCount = int.MaxValue;

            // A maxRecordCount of 0 means no server cap. With a cap of 1000, a request for 5000
            // gets 1000 and a request for 200 gets 200; with no request, the cap alone applies.
            if (request.resultRecordCount != null)
            {
                //resultRecordCount should less or equal to maxRecordCount
                if (maxRecordCount != 0 && maxRecordCount < request.resultRecordCount.Value)
                    query = query.SetMaxResults(maxRecordCount);
                else
                    query = query.SetMaxResults(request.resultRecordCount.Value);
            }
            else if (maxRecordCount != 0)
            {
                query = query.SetMaxResults(maxRecordCount);
            }

            return query;
        }

        private List<Field> _buildFields(QueryParameters request, LayerConfig layer, List<StatisticField> statisticFields)
        {
            List<Field> fields = new List<Field>();
            if (statisticFields.Count == 0)
                fields = _makeSelects(request, layer);
            else
                foreach (var s in statisticFields)
                {
                    // Every statistic output is reported as a non-nullable double, including
                    // count, and uses its output name for both name and alias so it matches the
                    // projection alias.
                    fields.Add(new Field
                    {
                        alias = s.outStatisticFieldName,
                        editable = false,
                        nullable = false,
                        name = s.outStatisticFieldName,
                        type = "esriFieldTypeDouble"
                    });
                }
            return fields;
        }

        private ICriteria _buildQuery(QueryParameters request, LayerConfig layer, ISession session, DynamicSessionHelper _dynamicSessionHelper)
        {
            //Select table by class
            ICriteria query = _dynamicSessionHelper.CreateCustomCriteria(layer, session);

            //###search by text
            if (!string.IsNullOrEmpty(request.text))
            {
                // MatchMode.Anywhere wraps the text in wildcards on both sides, giving a contains
                // search on the display field.
                query.Add(Restrictions.Like(layer.DisplayField, request.text, MatchMode.Anywhere));
            }

            //Where
            buildWhereStatement(request, query, layer);

            //Geometry
            buildGeometryQuery(request, query, layer);

            //### object id(s)
            if (!string.IsNullOrEmpty(request.objectIds))
            {
                // Every restriction added to the criteria is combined with AND, so the object ids
                // narrow whatever the text, where and geometry filters kept.
                List<int> objectIds = request.objectIds.ToString().Split(',').Select(i => int.Parse(i.Trim())).ToList();
                if (objectIds != null)
                    query.Add(Restrictions.In(Projections.Id(), objectIds));
            }
            //### By time
            _buildQueryByTime(request, layer, query);
            return query;
        }

        private static void _buildQueryByTime(QueryParameters request, LayerConfig layer, ICriteria query)
        {
            // All three conditions are required; a TimeFieldId of -1 marks a layer without a time
            // field.
            if (!string.IsNullOrEmpty(request.time) && layer.IsSupportTime && layer.TimeFieldId != -1)
            {
                // Times are epoch milliseconds. One value filters by equality, and "1000,2000"
                // gives an inclusive range from the first to the second; any values after the
                // second are ignored.
                List<DateTime> times = request.time.Split(',').Select(t => App.Time.UnixTimeConverter.FromUnixMilliseconds(double.Parse(t.Trim()))).ToList();
                // Single throws unless exactly one layer field has the configured time field id.
                AdminField field = layer.Fields.Single(f => f.Id == layer.TimeFieldId);
                if (times.Count == 1)
                {
                    query.Add(Restrictions.Eq(field.Name, times[0]));
                }
                else
                {
                    query.Add(Restrictions.Ge(field.Name, times[0]));
                    query.Add(Restrictions.Le(field.Name, times[1]));
                }
            }
        }

        private static List<StatisticField> _parseStatisticFields(string outStatistics)
        {
            List<StatisticField> statisticFields = new List<StatisticField>();
            // An empty or missing parameter yields no statistics, which selects the plain field
            // projection. Malformed JSON throws here, outside QueryData's database error handling.
            if (!string.IsNullOrEmpty(outStatistics))
                statisticFields = JsonConvert.DeserializeObject<List<StatisticField>>(outStatistics);
            return statisticFields;
        }

        private ProjectionList _makeStatisticProjection(List<StatisticField> statisticFields)
        {
            ProjectionList projection = Projections.ProjectionList();

            foreach (var s in statisticFields)
            {
                // Matching is case sensitive; a type other than these five lowercase names adds no
                // projection for that entry.
                switch (s.statisticType)
                {
                    case "count":
                        projection.Add(Projections.Count(s.onStatisticField), s.outStatisticFieldName);
                        break;
                    case "sum":
                        projection.Add(Projections.Sum(s.onStatisticField), s.outStatisticFieldName);
                        break;
                    case "min":
                        projection.Add(Projections.Min(s.onStatisticField), s.outStatisticFieldName);
                        break;
                    case "max":
                        projection.Add(Projections.Max(s.onStatisticField), s.outStatisticFieldName);
                        break;
                    case "avg":
                        projection.Add(Projections.Avg(s.onStatisticField), s.outStatisticFieldName);
                        break;
                }
            }
            return projection;
        }

        private List<Field> _makeSelects(QueryParameters request, LayerConfig layer)
        {
            List<string> selects = _buildSelectsColumn(request, layer);
            return _makeFields(layer, selects);
        }

        private static void _makeOrderBy(QueryParameters request, ICriteria query)
        {
            //###orderByFields
            if (!string.IsNullOrEmpty(request.orderByFields))
            {
                List<string> orderByFields = request.orderByFields.ToString().Split(',').Select(o => o.Trim()).ToList();
                foreach (var field in orderByFields)
                {
                    // Each entry is split on single spaces, so "name desc, id" sorts name
                    // descending, then id ascending. "name ASC", or an entry with doubled spaces,
                    // sorts ascending.
                    string[] keyword = field.Split(' ');
                    if (keyword.Count() == 2 && keyword[1].ToLower() == "desc")
                        query.AddOrder(Order.Desc(keyword[0]));
                    else
                        //default is ascending order here
                        query.AddOrder(Order.Asc(keyword[0]));
                }
            }
        }

        private ICriteria _createProjectionAndDistinct(QueryParameters request, ICriteria query, List<Field> fields, List<StatisticField> statisticFields)
        {
            IProjection projection;

            // When statistics are requested they replace the field projection entirely, and
            // returnDistinctValues has no effect.
            if (statisticFields.Count != 0)
            {
                projection = _makeStatisticProjection(statisticFields);
            }
            else
            {
                ProjectionList projectionList;
                _createProjection(fields, out projection, out projectionList);
                projection = _checkForDistinct(request, projection, projectionList);
            }

            query = query.SetProjection(projection);

            return query;
        }

        private static void _createProjection(List<Field> fields, out IProjection iProjection, out ProjectionList projection)
        {
            iProjection = null;
            projection = Projections.ProjectionList();

            foreach (var field in fields)
                projection.Add(Projections.Property(field.name), field.name);

            iProjection = projection;
        }

        private static IProjection _checkForDistinct(QueryParameters request, IProjection iProjection, ProjectionList projection)
        {
            if (request.returnDistinctValues)
                iProjection = Projections.Distinct(projection);
            return iProjection;
        }

        private static List<Field> _makeFields(LayerConfig layer, List<string> selects)
        {
            // The result keeps the order of the layer fields followed by the system fields, not
            // the order of outFields, and names found in neither list are dropped.
            List<Field> fields = Publishing.ServiceMapper.ToFields(layer.Fields);
            fields.AddRange(Publishing.ServiceMapper.BuildSystemFields(layer));

            return fields.Where(f => selects.Contains(f.name)).ToList();
        }

        private void buildWhereStatement(QueryParameters request, ICriteria query, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.where))
                query.Add(WhereClause.ToCriterion(request.where, layer));
        }

        private void buildGeometryQuery(QueryParameters request, ICriteria query, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.geometryType))
            {
                // A geometry filter applies only when geometryType is given; the geometry text is
                // parsed according to that type.
                GeometryBase geom = App.Geometry.GeometryFactory.ParseGeometry(request.geometryType, request.geometry);

                //if there is spatial reference and need to be re-project to WEBMECATER
                if (geom is Envelope)
                {
                    var envelope = (Envelope)geom;

                    double xmin = envelope.xmin;
                    double xmax = envelope.xmax;
                    double ymin = envelope.ymin;
                    double ymax = envelope.ymax;

                    // An inSR of 0 or 102100 leaves the coordinates untouched. Any other wkid must
                    // be present in Singleton.SRs, and only the min and max corners are
                    // transformed to Web Mercator.
                    if (request.inSR != 0 && request.inSR != 102100)
                    {
                        var trans = SpatialReferenceHelper.BuildTrans(
                            Singleton.SRs[request.inSR],
                            "PROJCS[\"WGS_1984_Web_Mercator_Auxiliary_Sphere\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Mercator_Auxiliary_Sphere\"],PARAMETER[\"False_Easting\",0.0],PARAMETER[\"False_Northing\",0.0],PARAMETER[\"Central_Meridian\",0.0],PARAMETER[\"Standard_Parallel_1\",0.0],PARAMETER[\"Auxiliary_Sphere_Type\",0.0],UNIT[\"Meter\",1.0]]");
                        SpatialReferenceHelper.Transform(ref xmin, ref ymin, trans, false);
                        SpatialReferenceHelper.Transform(ref xmax, ref ymax, trans, false);
                    }

                    // Envelopes always use this bounding filter with SRID 102100, whatever
                    // spatialRel asks. The NetTopologySuite constructor takes x1, x2, y1, y2,
                    // matching the order given here.
                    query.Add(SpatialRestrictions.Filter(layer.GeoField,
                        new NetTopologySuite.Geometries.Envelope(xmin, xmax, ymin, ymax), 102100));
                }
                else
                {
                    // Other geometry kinds are converted to NetTopologySuite geometries.
                    // Intersects has its own restriction; every other relation goes through
                    // SpatialRelation.
                    var ss = HandlerHelper.GetHandler(geom);
                    var ssss = ss.BsGeometryToNetTopologySuiteGeometry(geom);
                    if (request.spatialRel == GlobalConstant.esriSpatialRelIntersects)
                        query.Add(SpatialRestrictions.Intersects(layer.GeoField, ssss));
                    else
                        query.Add(SpatialRelation.ToCriterion(request.spatialRel, layer.GeoField, ssss));
                }
            }
        }

        private List<string> _buildSelectsColumn(QueryParameters request, LayerConfig layer)
        {
            if (request.returnIdsOnly)
                return new List<string>() { layer.IdField };

            // Candidate columns are the layer's configured fields plus the id and geometry
            // columns, which are not necessarily among them.
            List<AdminField> fields = layer.Fields.Select(f => f).ToList();
            fields.Add(new AdminField() { Name = layer.IdField });
            fields.Add(new AdminField() { Name = layer.GeoField });

            List<string> selects = new List<string>();
            if (!string.IsNullOrEmpty(request.outFields))
            {
                var outFields = request.outFields.Trim();
                // The kmz output always loads every column, whatever outFields lists.
                if (outFields == "*" || request.f == "kmz")
                {
                    selects = fields.Select(f => f.Name).ToList();
                }
                else
                {
                    selects = new List<string>();
                    // Names are matched without regard to case but are not trimmed, so in "name,
                    // id" the entry " id" selects nothing. A name listed twice is selected twice.
                    foreach (var name in outFields.Split(',').ToList())
                    {
                        foreach (AdminField field in fields)
                            if (field.Name.ToLower() == name.ToLower())
                                selects.Add(field.Name);
                    }

                    if (request.returnGeometry && !selects.Contains(layer.GeoField))
                        selects.Add(layer.GeoField);
                }
            }
            else
            {
                // Without outFields, the id, display and geometry columns are returned, and
                // geometry is included even when returnGeometry is false.
                selects = new List<string>() { layer.IdField, layer.DisplayField, layer.GeoField };
            }

            // Geometry is removed for distinct queries, so for outFields "type" with
            // returnDistinctValues the selection is just type.
            if (request.returnDistinctValues)
                if (selects.Contains(layer.GeoField))
                    selects.Remove(layer.GeoField);

            return selects;
        }

        internal void UpdateDatabaseProjectWithCentral(int id)
        {
        }
    }
}
