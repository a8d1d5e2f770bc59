/*
 * Answers feature-layer query requests by building an NHibernate criteria query from the request's
 * text, where, geometry, id and time filters, then adding ordering, a field or statistics
 * projection and paging. QueryData runs that query and turns the rows into a count, an id list, a
 * shapefile, GeoJSON, CSV, PBF or a JSON response object, chosen by the request's WhereClause
 * value. QueryRelatedRecords reads the layer's foreign-key constraints from the PostgreSQL catalog
 * to find the linking column, loads the related rows and groups them under each requested object
 * id. The private helpers must run in the order QueryData calls them, because the projected field
 * names are also the keys of each result row.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Core.Helpers;
using CydeTia.Core.resources;
using CydeTia.Core.Services;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.CatalogViewModels;
using CsvHelper;
using DataAccess;
using FeatureConversion;
using GeometryCore.Mapping;
using GeometryParsing;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Exceptions;
using NHibernate.Spatial.Criterion;
using NMG.Core.TextFormatter;
using OSGeo.OSR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using App.Time;

namespace CydeTia.Services
{
    /// <summary>
    /// Stateless between calls apart from the helper services created in the constructor, so one
    /// instance can serve several queries.
    /// </summary>
    public class QueryService
    {
        private readonly KmlService _kmlService;
        private readonly MapboxTileService _mapboxService;
        private readonly SettingService _settingService;
        /// <summary>
        /// Shared by QueryData and QueryRelatedRecords to turn each Hashtable row into a feature.
        /// </summary>
        private readonly FeatureBuilder _featureBuilder = new FeatureBuilder();

        public QueryService()
        {
            _kmlService = new KmlService();
            _mapboxService = new MapboxTileService();
            _settingService = new SettingService();
        }

        /// <summary>
        /// Builds and runs one layer query and shapes the result by output format. Database
        /// failures surface as an anonymous error object with code 400 rather than as an exception,
        /// while other exceptions propagate.
        /// </summary>
        public async Task<object> QueryData(QueryParameters request, LayerConfig layer)
        {
            // WhereClause holds the output format here, not a filter. An empty value falls back to
            // the JSON format, and the value is lowercased before the FormatTypes comparisons
            // below.
            if (string.IsNullOrEmpty(request.WhereClause))
                request.WhereClause = FormatTypes.json;
            request.WhereClause = request.WhereClause.ToLower();

            // A non-empty outStatistics switches the query from plain field selection to aggregate
            // projections. It also changes the field list built on the next lines.
            var statisticFields = ParseStatisticFields(request.outStatistics);
            List<string> logs = new List<string>();
            List<object> queryList = null;

            var sessionManager = new SessionManager();
            var session = sessionManager.OpenSessionForLayer(layer);
            // Filters go on first, then ordering. The field list must be computed before
            // ApplyProjection, because the same list names the keys in each result Hashtable.
            var criteria = CreateCriteria(request, layer, session, sessionManager);
            ApplyOrderBy(request, criteria);
            var requiredDbFields = GetRequiredDbFields(request, layer, statisticFields);
            criteria = ApplyProjection(request, criteria, requiredDbFields, statisticFields);
            criteria = ApplyPaging(request, criteria, layer);

            try
            {
                // The transformer receives the projected names in the same order as the projection
                // list. Each row can then be read by field name, for example row[layer.IdField].
                var list = await criteria.SetCacheMode(CacheMode.Normal)
                    .SetCacheable(true)
                    .SetResultTransformer(new HashtableResultTransformer(requiredDbFields.Select(f => f.name).ToArray()))
                    .ListAsync();
                // The cast assumes that the IList returned by ListAsync is a List<object>.
                queryList = (List<object>)list;
                sessionManager.Dispose();
            }
            catch (GenericADOException)
            {
                logs.Add(Messages.QueryService_QueryData_Unable_to_complete_Query_operation_);
            }

            if (logs.Count > 0)
                return new
                {
                    error = new
                    {
                        code = 400,
                        message = Messages.QueryService_QueryData_Unable_to_complete_operation_,
                        details = logs
                    }
                };

            // Paging lifts the record cap for count-only requests. The count is therefore every
            // match after any resultOffset, not one page of them.
            if (request.returnCountOnly && queryList != null)
                return new { count = queryList.Count };

            // getSelectFields returns only the id field for this flag, so each row holds just that
            // key.
            if (request.returnIdsOnly)
                return new { idFieldName = layer.IdField, objectIds = queryList.Select(r => ((Hashtable)r)[layer.IdField]) };

            if (request.WhereClause == FormatTypes.shape)
            {
                return ShapeFileHelper.CreateShapeFile(layer, queryList);
            }

            // The geometry column is removed from the field list and from the alias map, because
            // geometry travels on each feature rather than as an attribute field.
            var features = queryList.Select(s => _featureBuilder.BuildFeature((Hashtable)s, request, layer)).ToList();
            var newField = requiredDbFields.Where(f => f.name != layer.GeoField).ToList();
            var fieldAliases = Adapter.BuildFieldAliasMap(newField);

            if (request.WhereClause == FormatTypes.geoJson)
            {
                // GeoJSON features carry render information from the layer's renderer, keyed by
                // its render field name.
                var rendererHelper = new RendererHelper();
                var renderInfo = rendererHelper.GetRenderInfo(layer);
                var renderField = renderInfo.GetRenderFieldName();

                return new GeoJSON.Net.Feature.FeatureCollection(features.Select(f =>
                    f.ToGeoJsonFeature(renderInfo, renderField)).ToList());
            }
            else if (request.WhereClause == FormatTypes.csv)
            {
                var csvText = "";

                var newFeatures = new List<dynamic>();
                // Each feature is flattened into a dictionary and converted to an expando, so
                // CsvHelper writes its keys as columns. Point geometries gain extra X and Y
                // columns. Other geometry types add no coordinate columns.
                foreach (var item in features)
                {
                    var dict = item.ToDictionary();
                    if (item.geometry is CydeTia.Models.Point)
                    {
                        var point = (CydeTia.Models.Point) item.geometry;
                        dict.Add("X", point.x);
                        dict.Add("Y", point.y);
                    }

                    newFeatures.Add(dict.ToExpando());
                }
                var sw = new StringWriter();
                var csvWriter = new CsvWriter(sw);
                csvWriter.WriteRecords(newFeatures);

                // returnFile yields the CSV as UTF-8 bytes. Otherwise the same text is returned as
                // a string.
                if (request.returnFile)
                {
                    var bytes = Encoding.UTF8.GetBytes(sw.ToString());
                    return bytes;
                }
                    
                csvText = sw.ToString();
                return csvText;
            }
            else if (request.WhereClause == FormatTypes.pbf)
            {
                return _kmlService.CreatePbf(request, layer, features, fieldAliases);
            }
            else
            {
                // The fallback for json and any other format value not handled above. Spatial
                // reference wkid 102100 is passed through GlobalConstant.
                return new QueryJsonResponse(GlobalConstant.wkid_102100)
                {
                    features = features,
                    displayFieldName = layer.DisplayField,
                    fields = newField,
                    fieldAliases = fieldAliases,
                    geometryType = layer.GeometryType,
                    objectIdFieldName = layer.IdField
                };
            }
        }

        /// <summary>
        /// Returns the rows of a related table grouped by parent object id. Missing relationships,
        /// objectIds or relationshipId raise CustomException. Non-numeric ids make int.Parse throw
        /// FormatException.
        /// </summary>
        public object QueryRelatedRecords(LayerConfig layer, QueryRelatedParameters request)
        {
            if (layer.Relationships == null)
                throw new CustomException(Messages.QueryService_QueryRelatedRecords_This_layer_don_t_have_relationship_);
            if (string.IsNullOrEmpty(request.objectIds))
                throw new CustomException(Messages.QueryService_QueryRelatedRecords__objectIds__parameter_can_not_be_null_);
            if (string.IsNullOrEmpty(request.relationshipId))
                throw new CustomException(Messages.QueryService_QueryRelatedRecords__relationshipId__parameter_can_not_be_null_);

            // objectIds is a comma-separated list such as "3, 7". Each entry is trimmed and parsed
            // to an int.
            var objectIds = request.objectIds.Split(',').Select(i => int.Parse(i.Trim())).ToArray();
            var relationShipId = int.Parse(request.relationshipId);
            string relateTableName = null;
            string summaryTextTail = null;
            // The formatter turns the relationship name into the name used both as the criteria
            // entity and, after prefixing, as the server name for the session.
            var formatter = TextFormatterFactory.GetTextFormatter(new MappingGeneraterHelper().CreateApplicationPreferences("", new NMG.Core.Domain.Table()));
            // The first relationship whose Id equals relationshipId wins. If none matches, both
            // names stay null and are passed on as null.
            foreach (var r in layer.Relationships)
            {
                if (relationShipId == r.Id)
                {
                    relateTableName = r.Name;
                    summaryTextTail = formatter.FormatText(relateTableName);
                    break;
                }
            }

            // The foreign-key column in the related table is found from the database catalog
            // rather than from layer configuration.
            var relateColumnName = GetRelatedColumnName(layer, relateTableName);
            var sessionManager = new SessionManager();
            var prefixedName = _settingService.GetPrefixed(summaryTextTail);
            // Loads every related row whose key column holds one of the requested ids, in one IN
            // query, before the session manager is disposed.
            var relatedData = (List<object>)sessionManager.OpenSessionForServer(prefixedName, layer.ServiceId, false)
                .CreateCriteria(summaryTextTail)
                .Add(Restrictions.In(relateColumnName, objectIds))
                .List();
            sessionManager.Dispose();
            var records = relatedData.Select(s => _featureBuilder.BuildFeature((Hashtable)s, request, layer)).ToList();

            var relatedRecordGroups = new List<RelatedRecordGroup>();

            // Drops any Shape_Length attribute from each related record before grouping.
            foreach (var feature in records)
            {
                if (feature.attributes.ContainsKey("Shape_Length"))
                {
                    feature.attributes.Remove("Shape_Length");
                }
            }
            // Every requested id gets a group, even with no matching records, and a repeated id
            // gives a repeated group. The match unboxes the key attribute as int, so that column's
            // value must be a boxed int.
            foreach (var objectId in objectIds)
            {
                var relatedRecordGroup = new RelatedRecordGroup
                {
                    objectId = objectId,
                    relatedRecords = new List<CydeTia.Models.Feature>()
                };
                relatedRecordGroup.relatedRecords.AddRange(records.Where(f => (int)f.attributes[relateColumnName] == objectId));
                relatedRecordGroups.Add(relatedRecordGroup);
            }

            var datafields = new List<CydeTia.Models.AdminViewModels.Field>();
            // GenerateField fills datafields through ref for the prefixed table name.
            Singleton.GenerateField(prefixedName, 0, ref datafields);

            var relatedRecordResponse = new RelatedRecordResponse
            {
                relatedRecordGroups = relatedRecordGroups,
                fields = Adapter.ConvertFields(datafields)
            };
            // Spatial fields are reported only when the related table has a geometry column. The
            // geometry type is read from the first record alone and is an empty string when there
            // are no records.
            if (datafields.Any(f => f.Type == CydeTia.Models.Field.FieldType.Geometry))
            {
                relatedRecordResponse.spatialReference = new WkidBasedSpatialReference();
                relatedRecordResponse.geometryType = records.Count > 0 ? GetGeometryType(records[0].geometry) : "";
            }

            return relatedRecordResponse;
        }

        /// <summary>
        /// Maps the runtime class name of a geometry object to a parsed geometry type, then to its
        /// response type name.
        /// </summary>
        private string GetGeometryType(object a)
        {
            return GeometryTypeMapper.ResolveGeometryTypeName(GeometryTypeMapper.ParseGeometryType(a.GetType().Name).ToString());
        }

        /// <summary>
        /// Reads pg_constraint for constraints whose referenced table is the layer's table, that
        /// is, foreign keys pointing at it. The query returns the referencing table, the constraint
        /// name and its definition.
        /// </summary>
        private string GetRelatedColumnName(LayerConfig layer, string relateTableName)
        {
            var sql1 =
                "SELECT conrelid::regclass AS table_from \n      , conname\n      , pg_get_constraintdef(oid)       AS condef\n FROM   pg_constraint \n WHERE  confrelid = CAST(:tableName AS regclass)";
            IEnumerable enumerable;
            using (var session = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, false).SessionFactory().OpenSession())
            {
                enumerable = session.CreateSQLQuery(sql1).SetParameter("tableName", layer.TableName).List();
            }

            var results = enumerable.Cast<object>();
            // Single throws unless exactly one constraint comes from the related table. The table
            // names are compared case-insensitively against the regclass text.
            var row = (object[])results.Single(r => ((object[])r)[0].ToString().ToLower() == relateTableName.ToLower());
            var condef = (string)row[2];
            // Takes the text between the first '(' and the first ')'. For "FOREIGN KEY (parcel_id)
            // REFERENCES parcels(id)" this gives "parcel_id".
            return condef.Substring(condef.IndexOf('(') + 1, condef.IndexOf(')') - condef.IndexOf('(') - 1);
        }

        /// <summary>
        /// Applies resultOffset and a row limit. The server's MaxRecordCount caps normal pages, and
        /// 0 means no cap.
        /// </summary>
        private ICriteria ApplyPaging(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (request.resultOffset.HasValue)
                criteria = criteria.SetFirstResult(request.resultOffset.Value);
            var maxCount = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, false).MaxRecordCount;
            // Count-only, ids-only and file requests are not capped by the server limit.
            if (request.returnCountOnly || request.returnIdsOnly || request.returnFile)
                maxCount = int.MaxValue;
            if (request.resultRecordCount.HasValue)
            {
                // The smaller limit wins. With MaxRecordCount 1000, a request for 5000 gets 1000,
                // a request for 200 gets 200, and with MaxRecordCount 0 the requested count is
                // used as given.
                if (maxCount != 0 && maxCount < request.resultRecordCount.Value)
                    criteria = criteria.SetMaxResults(maxCount);
                else
                    criteria = criteria.SetMaxResults(request.resultRecordCount.Value);
            }
            else
            {
                if (maxCount != 0)
                    criteria = criteria.SetMaxResults(maxCount);
            }

            return criteria;
        }

        /// <summary>
        /// Returns the fields that name the result columns. For statistics requests these are
        /// synthetic fields named by each outStatisticFieldName and typed Integer whatever the
        /// statistic, which matches the aliases set in CreateStatisticProjections.
        /// </summary>
        private List<CydeTia.Models.Field> GetRequiredDbFields(QueryParameters request, LayerConfig layer, List<CydeTia.Models.StatisticField> statisticFields)
        {
            var requiredDbFields = new List<CydeTia.Models.Field>();
            if (statisticFields.Count == 0)
            {
                requiredDbFields = GetSelectedDbFields(request, layer);
            }
            else
            {
                foreach (var statisticField in statisticFields)
                {
                    requiredDbFields.Add(new CydeTia.Models.Field
                    {
                        alias = statisticField.outStatisticFieldName,
                        editable = false,
                        nullable = false,
                        name = statisticField.outStatisticFieldName,
                        type = CydeTia.Models.Field.FieldType.Integer
                    });
                }
            }

            return requiredDbFields;
        }

        /// <summary>
        /// Adds all row filters to a new criteria for the layer. Criteria.Add joins them with AND,
        /// so the text, where, geometry, id and time conditions must all hold.
        /// </summary>
        private ICriteria CreateCriteria(QueryParameters request, LayerConfig layer, ISession session, SessionManager sessionManager)
        {
            var criteria = sessionManager.CreateLayerCriteria(layer, session);

            // text is matched as a substring of the display field.
            if (!string.IsNullOrEmpty(request.text))
                criteria.Add(Restrictions.Like(layer.DisplayField, request.text, MatchMode.Anywhere));

            ApplyWhere(request, criteria, layer);
            ApplyGeometryFilter(request, criteria, layer);

            if (!string.IsNullOrEmpty(request.objectIds))
            {
                // Object ids restrict the entity's mapped id, not a named column. Entries are
                // trimmed and parsed as int.
                var onlyIds = request.objectIds.Split(',').Select(i => int.Parse(i.Trim())).ToList();
                criteria.Add(Restrictions.In(Projections.Id(), onlyIds));
            }

            ApplyTimeFilter(request, layer, criteria);
            return criteria;
        }

        /// <summary>
        /// Runs only when time is given and the layer supports time with a configured field. Single
        /// throws if no layer field has TimeFieldId.
        /// </summary>
        private static void ApplyTimeFilter(QueryParameters request, LayerConfig layer, ICriteria criteria)
        {
            if (!string.IsNullOrEmpty(request.time) && layer.IsSupportTime && layer.TimeFieldId != -1)
            {
                // Times are Unix milliseconds. "1000" filters time = 1000. "1000,2000" gives an
                // inclusive range from 1000 to 2000, and any later values are ignored.
                var times = request.time.Split(',').Select(t => UnixTimeConverter.FromUnixMilliseconds(double.Parse(t.Trim()))).ToList();
                var timeField = layer.Fields.Single(f => f.Id == layer.TimeFieldId);

                if (times.Count == 1)
                {
                    criteria.Add(Restrictions.Eq(timeField.Name, times[0]));
                    return;
                }

                criteria.Add(Restrictions.Ge(timeField.Name, times[0]));
                criteria.Add(Restrictions.Le(timeField.Name, times[1]));
            }
        }

        /// <summary>
        /// Parses the outStatistics JSON into statistic definitions. A null or empty string gives
        /// an empty list.
        /// </summary>
        private static List<CydeTia.Models.StatisticField> ParseStatisticFields(string outStatistics)
        {
            var statisticFields = new List<CydeTia.Models.StatisticField>();

            if (!string.IsNullOrEmpty(outStatistics))
                statisticFields = JsonConvert.DeserializeObject<List<CydeTia.Models.StatisticField>>(outStatistics);

            return statisticFields;
        }

        /// <summary>
        /// Builds one aggregate projection per definition, aliased by outStatisticFieldName. Type
        /// names are matched case-sensitively, and an unrecognised statisticType adds nothing for
        /// that entry.
        /// </summary>
        private ProjectionList CreateStatisticProjections(List<CydeTia.Models.StatisticField> statisticFields)
        {
            var projectionList = Projections.ProjectionList();

            foreach (var statisticField in statisticFields)
            {
                var type = statisticField.statisticType;

                if (type == "count")
                {
                    projectionList.Add(
                        Projections.Count(statisticField.onStatisticField),
                        statisticField.outStatisticFieldName);
                    continue;
                }

                if (type == "sum")
                {
                    projectionList.Add(
                        Projections.Sum(statisticField.onStatisticField),
                        statisticField.outStatisticFieldName);
                    continue;
                }

                if (type == "min")
                {
                    projectionList.Add(
                        Projections.Min(statisticField.onStatisticField),
                        statisticField.outStatisticFieldName);
                    continue;
                }

                if (type == "max")
                {
                    projectionList.Add(
                        Projections.Max(statisticField.onStatisticField),
                        statisticField.outStatisticFieldName);
                    continue;
                }


                if (type == "avg")
                {
                    projectionList.Add(
                        Projections.Avg(statisticField.onStatisticField),
                        statisticField.outStatisticFieldName);
                }

            }

            return projectionList;
        }

        private List<CydeTia.Models.Field> GetSelectedDbFields(QueryParameters request, LayerConfig layer)
        {
            var selects = getSelectFields(request, layer);
            return GetFieldsFromLayerConf(layer, selects);
        }

        /// <summary>
        /// orderByFields is comma-separated "field [desc]". "name desc, id" sorts name descending,
        /// then id ascending. Only exactly two space-separated parts ending in desc give a
        /// descending sort. "name  desc" splits into three parts and sorts name ascending.
        /// </summary>
        private static void ApplyOrderBy(QueryParameters request, ICriteria criteria)
        {
            if (!string.IsNullOrEmpty(request.orderByFields))
            {
                var orderByFields = request.orderByFields.Split(',').Select(o => o.Trim()).ToList();
                foreach (var orderByField in orderByFields)
                {
                    var parts = orderByField.Split(' ');
                    if (parts.Length == 2 && parts[1].ToLower() == "desc")
                    {
                        criteria.AddOrder(Order.Desc(parts[0]));
                    }
                    else
                    {
                        criteria.AddOrder(Order.Asc(parts[0]));
                    }
                }
            }
        }

        /// <summary>
        /// Statistics replace the field projection entirely, and in that case returnDistinctValues
        /// is not applied.
        /// </summary>
        private ICriteria ApplyProjection(QueryParameters request, ICriteria criteria, List<CydeTia.Models.Field> fields, List<CydeTia.Models.StatisticField> statisticFields)
        {
            IProjection projection;
            if (statisticFields.Count != 0)
            {
                projection = CreateStatisticProjections(statisticFields);
            }
            else
            {
                ProjectionList projectionList;
                CreatePropertyProjections(fields, out projection, out projectionList);
                projection = ApplyDistinct(request, projection, projectionList);
            }

            criteria = criteria.SetProjection(projection);
            return criteria;
        }

        private static void CreatePropertyProjections(List<CydeTia.Models.Field> fields, out IProjection projection, out ProjectionList projectionList)
        {
            projection = null;
            projectionList = Projections.ProjectionList();
            foreach (var field in fields)
            {
                // Each property is aliased by its own name, so result row keys equal the field
                // names.
                projectionList.Add(Projections.Property(field.name), field.name);
            }

            projection = projectionList;
        }

        /// <summary>
        /// Wraps the whole field list in DISTINCT, so rows are de-duplicated across all selected
        /// columns together.
        /// </summary>
        private static IProjection ApplyDistinct(QueryParameters request, IProjection projection, ProjectionList projectionList)
        {
            if (request.returnDistinctValues)
                projection = Projections.Distinct(projectionList);
            return projection;
        }

        /// <summary>
        /// Adds the layer's id and geometry fields to its configured fields before filtering. The
        /// result follows the layer's field order rather than the order of selects.
        /// </summary>
        private static List<CydeTia.Models.Field> GetFieldsFromLayerConf(LayerConfig layer, List<string> selects)
        {
            var aFields = Adapter.ConvertFields(layer.Fields);
            aFields.AddRange(Adapter.BuildIdAndGeometryFields(layer));

            return aFields.Where(f => selects.Contains(f.name)).ToList();
        }

        private void ApplyWhere(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            // The where text is converted to a criterion against the layer by
            // WhereClause.ToCriterion.
            if (!string.IsNullOrEmpty(request.where))
                criteria.Add(WhereClause.ToCriterion(request.where, layer));
        }

        /// <summary>
        /// Adds one spatial condition on the layer's geometry column. No condition is added when
        /// geometryType is empty.
        /// </summary>
        private void ApplyGeometryFilter(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if(string.IsNullOrEmpty(request.geometryType))
                return;
            var geo = GeometryParser.ParseGeometry(request.geometryType, request.geometry);

            // Envelopes become a closed one-ring polygon, corners running anticlockwise from
            // (xmin,ymin) and repeating the first point. Envelope 0,0 to 2,1 gives
            // (0,0),(2,0),(2,1),(0,1),(0,0).
            if (geo is CydeTia.Models.Envelope env)
            {
                geo = new CydeTia.Models.Polygon
                {
                    rings = new List<List<List<double>>>
                    {
                        new List<List<double>>
                        {
                            new List<double> {env.xmin, env.ymin},
                            new List<double> {env.xmax, env.ymin},
                            new List<double> {env.xmax, env.ymax},
                            new List<double> {env.xmin, env.ymax},
                            new List<double> {env.xmin, env.ymin}
                        }
                    }
                };
            }

            var transformer = GeometryTypeMapper.GetHandler(geo);
            CoordinateTransformation trans = null;
            var isGtConvert = false;
            var tableSpatialReference = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, true);

            // A transformation is built only when an input spatial reference is given and differs
            // from the table's. Both wkids are resolved through Singleton.Lookup.
            if (request.parsedinSR != 0 && request.parsedinSR != tableSpatialReference.SpatialReference)
            {
                trans = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[request.parsedinSR],
                    Singleton.Lookup[tableSpatialReference.SpatialReference]);

                if (tableSpatialReference.SpatialReference == 4326)
                    isGtConvert = true;
            }

            var g = transformer.ToTopologyGeometry(geo, tableSpatialReference.SpatialReference, trans, isGtConvert);

            if (request.distance.HasValue)
            {
                // With a distance the query geometry is buffered by distance × 1.45, in the
                // table's units, and spatialRel is ignored in favour of Intersects. A distance of
                // 10 buffers by 14.5.
                NetTopologySuite.Geometries.Geometry buffGeo = g.Buffer(request.distance.Value * 1.45);
                criteria.Add(SpatialRestrictions.Intersects(layer.GeoField, buffGeo));
                return;
            }

            // The layer's geometry column is the first operand and the query geometry the second.
            // esriSpatialRelContains maps to Within and esriSpatialRelWithin to Contains.
            // Envelope-intersects uses the same exact Intersects test. Any other value, including
            // null, requires geometric equality.
            switch (request.spatialRel)
            {
                case "esriSpatialRelTouches":
                    criteria.Add(SpatialRestrictions.Touches(layer.GeoField, g));
                    break;
                case "esriSpatialRelOverlaps":
                    criteria.Add(SpatialRestrictions.Overlaps(layer.GeoField, g));
                    break;
                case "esriSpatialRelCrosses":
                    criteria.Add(SpatialRestrictions.Crosses(layer.GeoField, g));
                    break;
                case "esriSpatialRelContains":
                    criteria.Add(SpatialRestrictions.Within(layer.GeoField, g));
                    break;
                case "esriSpatialRelWithin":
                    criteria.Add(SpatialRestrictions.Contains(layer.GeoField, g));
                    break;
                case "esriSpatialRelIntersects":
                case "esriSpatialRelEnvelopeIntersects":
                    criteria.Add(SpatialRestrictions.Intersects(layer.GeoField, g));
                    break;
                case "esriSpatialRelDisjoint":
                    criteria.Add(SpatialRestrictions.Disjoint(layer.GeoField, g));
                    break;
                default:
                    criteria.Add(SpatialRestrictions.Eq(layer.GeoField, g));
                    break;
            }
            
        }

        /// <summary>
        /// Converts a distance in metres to degrees of longitude at a latitude, using about 111320
        /// m per degree at the equator. For example, 1000 m at latitude 60° gives 1000 / (111320 ×
        /// 0.5) ≈ 0.018.
        /// </summary>
        double MetersToDegrees(double meters, double latitude) => meters / (111320 * Math.Cos(latitude * Math.PI / 180.0));

        /// <summary>
        /// Decides which column names the query selects. The layer's id and geometry fields count
        /// as selectable alongside its configured fields.
        /// </summary>
        List<string> getSelectFields(QueryParameters request, LayerConfig layer)
        {
            var selects = new List<string>();


            if (request.returnIdsOnly)
            {
                selects.Add(layer.IdField);
            }
            else
            {
                var lFields = layer.Fields.Select(f => new CydeTia.Models.AdminViewModels.Field
                {
                    Alias = f.Alias,
                    Editable = f.Editable,
                    Name = f.Name,
                    Nullable = f.Nullable,
                    Type = f.Type,

                }).ToList();

                    // The id and geometry columns are added so that "*" and explicit outFields can
                    // include them.
                    lFields.Add(new CydeTia.Models.AdminViewModels.Field {Name = layer.IdField});
                    lFields.Add(new CydeTia.Models.AdminViewModels.Field {Name = layer.GeoField});

                if (!string.IsNullOrEmpty(request.outFields))
                {
                    var outFields = request.outFields.Trim();
                    // PBF output always selects every field, whatever outFields lists.
                    if (outFields == "*" || request.WhereClause == FormatTypes.pbf)
                    {
                        selects = lFields.Select(f => f.Name).ToList();
                    }
                    else
                    {
                        selects = new List<string>();
                        // Names match case-insensitively and keep the layer's spelling, and
                        // unknown names are dropped. Entries are not trimmed, so in "name, id" the
                        // second entry is " id" and matches nothing. A repeated name is selected
                        // twice.
                        foreach (var fn in outFields.Split(',').ToList())
                        {
                            foreach (var field in lFields)
                            {
                                if (field.Name.ToLower() == fn.ToLower())
                                {
                                    selects.Add(field.Name);
                                }
                            }
                        }

                        if (request.returnGeometry && !selects.Contains(layer.GeoField))
                            selects.Add(layer.GeoField);

                    }
                }
                else
                {
                    // Without outFields, only the id, display and geometry fields are returned.
                    selects = new List<string> {layer.IdField, layer.DisplayField, layer.GeoField};
                }

            }

            // Geometry is removed for distinct queries, even when requested, so only attribute
            // columns are de-duplicated.
            if (request.returnDistinctValues && selects.Contains(layer.GeoField))
                selects.Remove(layer.GeoField);

            return selects;
        }

        public void UpdateDatabaseProjectWithCentral(int id)
        {
        }
    }
}
