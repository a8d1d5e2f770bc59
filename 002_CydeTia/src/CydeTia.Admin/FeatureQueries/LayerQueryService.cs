/*
 * Answers a feature-layer query by turning request parameters into an NHibernate criteria query
 * against the layer, running it, and shaping the rows into a response. Query drives the path: it
 * normalizes the output format, builds filters (text, where clause, geometry, object ids, time),
 * adds ordering, picks either plain field projections or aggregate projections, applies paging,
 * then runs a cacheable query whose rows become hashtables keyed by the chosen field names. The
 * same field list feeds both the projection aliases and the hashtable keys, so the two must stay
 * aligned. Depending on the request flags, the rows become an error object, a count, an id list, a
 * JSON feature response or an ags_json export.
 */
using System;
using System.Collections;
using CydeTia;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using System.Collections.Generic;
using System.Linq;
using AdminField = CydeTia.Models.AdminViewModels.Field;

namespace FeatureQueries
{
    /// <summary>
    /// Holds no per-request state; each call to Query builds its own criteria and session helper,
    /// so the three helpers below are the only shared members.
    /// </summary>
    internal class LayerQueryService
    {
        readonly FeatureBuilder _featureBuilder;
        readonly RendererHelper _rendererHelper;
        private readonly ResultExporter _resultExporter;

        internal LayerQueryService()
        {
            _rendererHelper = new RendererHelper();
            _resultExporter = new ResultExporter();
            _featureBuilder = new FeatureBuilder();
        }

        /// <summary>
        /// Returns an anonymous object or a response model rather than a fixed type, because the
        /// shape depends on the request flags checked below in order: error, count only, ids only,
        /// then the feature formats.
        /// </summary>
        internal object Query(LayerQueryParameters request, LayerConfig layer)
        {
            // The format is defaulted and lowercased before anything else because
            // GetFinalSelections later compares it to "ags_json", so a request with "AGS_JSON"
            // still selects every field.
            if (string.IsNullOrEmpty(request.f))
            {
                request.f = "json";
            }
            request.f = request.f.ToLower();

            var statisticFields = GetStatisticFields(request.outStatistics);
            var errorMessages = new List<string>();

            List<object> result = null;

            CriteriaFactory helper = new CriteriaFactory();
            List<Field> fields;
            try
            {
                // The session comes from the factory helper, which is disposed in the finally
                // block whether the query succeeds or throws.
                ISession session = helper.GetSession(layer);

                var criteria = GetCriteria(request, layer, session, helper);

                AddOrderRule(request, criteria);

                // Fields are chosen after the criteria exists but before projections are set,
                // since SetSelectedFields builds its projection aliases from exactly this list.
                fields = GetReferenceFields(request, layer, statisticFields);
                criteria = SetSelectedFields(request, criteria, fields, statisticFields);
                criteria = SetResultOffsetAndCount(request, criteria);

                #region query
                try
                {
                    // The transformer maps each row's columns, in order, to the field names, so
                    // every result item is a Hashtable keyed by field name; the query is marked
                    // cacheable in NHibernate's query cache.
                    result = criteria.SetCacheMode(CacheMode.Normal)
                        .SetCacheable(true)
                        .SetResultTransformer(new HashtableResultTransformer(fields.Select(f => f.name).ToArray()))
                        .List<object>()
                        .ToList();
                }
                catch (NHibernate.Exceptions.GenericADOException)
                {
                    // When this is added, result stays null, so the error return below must come
                    // before anything reads result.
                    errorMessages.Add("检索");
                }

                #endregion
            }
            finally
            {
                helper.Dispose();
            }

            if (errorMessages.Count > 0)
            {
                return new
                {
                    error = new
                    {
                        code = 400,
                        message = "检索服务中发生错误。请检查服务参数是否错误。",
                        details = errorMessages
                    }
                };
            }

            #region 只返回要素数量

            // Count is the number of rows actually fetched, so resultOffset and resultRecordCount
            // also limit it; if both count-only and ids-only are set, count-only wins.
            if (request.returnCountOnly)
            {
                return new
                {
                    count = result.Count
                };
            }

            #endregion

            #region 只返回要素 ID

            if (request.returnIdsOnly)
            {
                // Ids are read from each row hashtable under the id field name, which
                // GetFinalSelections guarantees is the only selected column in this mode.
                return new
                {
                    objectIdFieldName = layer.IdField,
                    objectIds = result.Select(r => ((Hashtable)r)[layer.IdField]).ToList()
                };
            }

            #endregion

            var features = result.Select(s => _featureBuilder.CreateFeature((Hashtable)s, request, layer)).ToList();
            // The geometry column is left out of the field metadata because it is returned inside
            // each feature rather than as an attribute.
            var fieldList = fields.Where(f => f.name != layer.GeoField).ToList();
            var fieldDictionary = FieldHelper.GenerateFieldDictionary(fieldList);

            #region 默认的 Json 格式应答

            const String jsonKeyword = "json";
            const String AGSkeyword = "ags_json";

            // Any format other than "ags_json" gets the plain JSON response, so an unknown value
            // such as "html" is treated as "json".
            if (request.f == jsonKeyword || request.f != AGSkeyword)
            {
                var statisticsrResponse = new QueryJsonResponse()
                {
                    features = features,
                    displayFieldName = layer.DisplayField,
                    fields = fieldList,
                    fieldAliases = fieldDictionary,
                    geometryType = layer.GeometryType,
                    objectIdFieldName = layer.IdField,
                };

                return statisticsrResponse;
            }

            #endregion

            // Reached only when the format is exactly "ags_json"; that format also forced every
            // layer field into the selection.
            return _resultExporter.GeneratorAgsJsonResult(request, layer, features, fieldDictionary);
        }

        /// <summary>
        /// Paging is applied only for supplied values; for example offset 20 and count 10 return
        /// rows 21 to 30 of the ordered result.
        /// </summary>
        private static ICriteria SetResultOffsetAndCount(LayerQueryParameters request, ICriteria criteria)
        {
            if (request.resultOffset.HasValue)
            {
                criteria = criteria.SetFirstResult(request.resultOffset.Value );
            }

            if (request.resultRecordCount.HasValue )
            {
                criteria = criteria.SetMaxResults(request.resultRecordCount.Value );
            }

            return criteria;
        }

        /// <summary>
        /// 获取参与查询的字段列表。
        /// </summary>
        /// <param name="request"></param>
        /// <param name="layer"></param>
        /// <param name="statisticFields">参与统计的字段列表。</param>
        /// <returns></returns>
        private List<Field> GetReferenceFields(LayerQueryParameters request, LayerConfig layer, List<StatisticField> statisticFields)
        {
            List<Field> fields = new List<Field>();

            // With no statistics requested the normal field selection is used; otherwise each
            // statistic becomes a synthetic string field named by its output name, matching the
            // alias given in GetStatisticFieldsProjectionList.
            if (statisticFields.Count == 0)
            {
                fields = GetNonstatisticFields(request, layer);
            }
            else
            {
                foreach (var sf in statisticFields)
                {
                    fields.Add(new Field()
                    {
                        alias = sf.outStatisticFieldName,
                        editable = false,
                        nullable = false,
                        name = sf.outStatisticFieldName,
                        type = GlobalConstant.FieldType_String
                    });
                }
            }

            return fields;
        }

        private ICriteria GetCriteria(LayerQueryParameters request, LayerConfig layer, ISession session, CriteriaFactory helper)
        {
            // Every filter below is added to the same criteria, so all of them are combined with
            // AND.
            ICriteria criteria = helper.GetCriteria(layer, session);

            if (!string.IsNullOrEmpty(request.text))
            {
                // Matches the text anywhere in the display field, for example "abc" becomes a LIKE
                // on "%abc%".
                criteria.Add(Restrictions.Like(layer.DisplayField, request.text, MatchMode.Anywhere));
            }

            AddSqlFilter(request, criteria, layer);
            AddGeometryFilter(request, criteria, layer);

            if (!string.IsNullOrEmpty(request.objectIds))
            {
                // A list such as "3, 7,12" becomes the ids 3, 7 and 12; a non-integer entry makes
                // int.Parse throw.
                var ids = request.objectIds.ToString().Split(',').Select(i => int.Parse(i.Trim())).ToList();
                criteria.Add(NHibernate.Criterion.Restrictions.In(Projections.Id(), ids));
            }

            AddTimeFilter(request, layer, criteria);
            return criteria;
        }

        private static void AddTimeFilter(LayerQueryParameters request, LayerConfig layer, ICriteria criteria)
        {
            // The filter is applied only when the request has a time value and the layer both
            // supports time and names a time field; an id of -1 means no time field.
            if (!string.IsNullOrEmpty(request.time) && layer.IsSupportTime && layer.TimeFieldId != -1)
            {
                // Each comma-separated value is read as Unix milliseconds; a single value yields
                // an exact match, while two or more give an inclusive range from the first to the
                // second, and any further values are ignored.
                var timeArray = request.time.Split(',').Select(t => UnixTimeConverter.FromUnixMilliseconds(double.Parse(t.Trim()))).ToList();

                // Single throws unless exactly one layer field has the configured time field id.
                var field = layer.Fields.Single(f => f.Id == layer.TimeFieldId);

                if (timeArray.Count == 1)
                {
                    criteria.Add(Restrictions.Eq(field.Name, timeArray[0]));
                }
                else
                {
                    criteria.Add(
                        Restrictions.Ge(field.Name, timeArray[0]));
                    criteria.Add(
                        Restrictions.Le(field.Name, timeArray[1]));
                }
            }
        }

        private static List<StatisticField> GetStatisticFields(string outStatistics)
        {
            var statisticFields = new List<StatisticField>();
            // An empty or missing statistics parameter yields an empty list, which callers treat
            // as a non-statistic query.
            if (!string.IsNullOrEmpty(outStatistics))
            {
                statisticFields = Newtonsoft.Json.JsonConvert.DeserializeObject<List<StatisticField>>(outStatistics);
            }

            return statisticFields;
        }

        private ProjectionList GetStatisticFieldsProjectionList(List<StatisticField> statisticFields)
        {
            var projectionList = Projections.ProjectionList();

            foreach (var field in statisticFields)
            {
                // A statistic type matching none of these cases adds no projection for that entry.
                switch (field.statisticType)
                {
                    case GlobalConstant.StatisticType_Count:
                        projectionList.Add(Projections.Count(field.onStatisticField), field.outStatisticFieldName);
                        break;
                    case GlobalConstant.StatisticType_Sum:
                        projectionList.Add(Projections.Sum(field.onStatisticField),field.outStatisticFieldName);
                        break;
                    case GlobalConstant.StatisticType_Min:
                        projectionList.Add(Projections.Min(field.onStatisticField), field.outStatisticFieldName);
                        break;
                    case GlobalConstant.StatisticType_Max:
                        projectionList.Add(Projections.Max(field.onStatisticField), field.outStatisticFieldName);
                        break;
                    case GlobalConstant.StatisticType_Avg:
                        projectionList.Add(Projections.Avg(field.onStatisticField), field.outStatisticFieldName);
                        break;
                }
            }

            return projectionList;
        }

        /// <summary>
        /// 获取未经过统计的参与查询的字段列表。
        /// </summary>
        /// <param name="request"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        private List<Field> GetNonstatisticFields(LayerQueryParameters request, LayerConfig layer)
        {
            // Names are selected first, then resolved to full field definitions in GetFinalFields.
            var selects = GetFinalSelections(request, layer);

            return GetFinalFields(layer, selects);
        }

        private static void AddOrderRule(LayerQueryParameters request, ICriteria criteria)
        {
            if (!string.IsNullOrEmpty(request.orderByFields))
            {
                // Each comma-separated entry is split on a space; "AREA desc" sorts descending,
                // while "AREA", "AREA asc" or any entry that does not split into exactly two parts
                // sorts ascending by its first part.
                var orderDefinitions = request.orderByFields.ToString().Split(',').Select(o => o.Trim()).ToList();
                foreach (var definition in orderDefinitions)
                {
                    var keys = definition.Split(' ');
                    // Orders are added in the order given, so the first entry is the primary sort
                    // key.
                    if (keys.Count() == 2 && keys[1].ToLower() == "desc")
                    {
                        criteria.AddOrder(Order.Desc(keys[0]));
                    }
                    else
                    {
                        criteria.AddOrder(Order.Asc(keys[0]));
                    }
                }
            }
        }

        private ICriteria SetSelectedFields(LayerQueryParameters request, ICriteria criteria, List<Field> fields,
            List<StatisticField> statisticFields)
        {
            IProjection selectedFields;
            // Distinct applies only to plain field selections; statistic queries use their
            // aggregate projections unchanged.
            if (statisticFields.Count == 0) // 没有统计项
            {
                ProjectionList selects;
                GetSelectFields(fields, out selectedFields, out selects);
                selectedFields = SetDistinct(request, selectedFields, selects);
            }
            else // 统计查询
            {
                selectedFields = GetStatisticFieldsProjectionList(statisticFields);
            }

            criteria = criteria.SetProjection(selectedFields);
            return criteria;
        }

        private static void GetSelectFields(List<Field> fields, out IProjection selectedFields,
            out ProjectionList selects)
        {
            selectedFields = null;
            selects = Projections.ProjectionList();

            foreach (var field in fields)
            {
                // Each property is aliased by its own name so the result transformer can key the
                // row by that name.
                selects.Add(
                    Projections.Property(field.name), field.name);
            }

            selectedFields = selects;
        }

        private static IProjection SetDistinct(LayerQueryParameters request, IProjection selectedFields,
            ProjectionList selects)
        {
            if (request.returnDistinctValues)
            {
                // Wrapping the whole list makes the query return distinct rows across all selected
                // columns; GetFinalSelections removes the geometry column from the selection in
                // this mode.
                selectedFields = Projections.Distinct(selects);
            }

            return selectedFields;
        }

        private static List<Field> GetFinalFields(LayerConfig layer, List<string> selects)
        {
            // The result follows the order produced by CloneAndResort, not the order of the
            // requested names, and a name missing from both lists is dropped.
            var fields = FieldHelper.CloneAndResort(layer.Fields);
            fields.AddRange(FieldHelper.GetGeometryPropertyFields(layer));

            // 过滤出需要返回的字段。
            var finalFields = fields.Where(f => selects.Contains(f.name)).ToList();
            return finalFields;
        }

        private void AddSqlFilter(LayerQueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.where))
            {
                // The where text is converted to a criterion against this layer's fields by
                // WhereClause.
                criteria.Add(WhereClause.ToCriterion(request.where, layer));
            }
        }

        private void AddGeometryFilter(LayerQueryParameters request, ICriteria criteria, LayerConfig layer)
        {
             // Without a geometry type no spatial filter is added, even if a geometry string is
             // present.
             if (!string.IsNullOrEmpty(request.geometryType))
            {
                var geometry = GeometryParser.GetGeometryBase(request.geometryType, request.geometry);
                var typeName = geometry.GetType().Name;
                // An envelope always uses a bounding-box filter, whatever spatialRel the request
                // names, and returns before the relation is checked.
                if (geometry is Envelope)
                {
                    var extent = (Envelope)geometry;
                    // NetTopologySuite's Envelope constructor takes x1, x2, y1, y2, which is why
                    // xmin and xmax come before ymin and ymax.
                    criteria.Add(SpatialRestrictions.Filter(layer.GeoField, new NetTopologySuite.Geometries.Envelope(extent.xmin, extent.xmax,extent.ymin,extent.ymax),102100) );
                    return;
                }
                NetTopologySuite.Geometries.Geometry internalGeometry = GeometryConverter.GeometryConvertHelper(geometry).GetGeometry(geometry);
                
                // The default relation maps directly to Intersects; any other value is resolved by
                // SpatialRelation.ToCriterion.
                if (request.spatialRel == GlobalConstant.DefaultSpatialRel)
                {
                    criteria.Add(SpatialRestrictions.Intersects(layer.GeoField,internalGeometry));
                    return;
                }
                else
                {
                    criteria.Add(SpatialRelation.ToCriterion(request.spatialRel, layer.GeoField, internalGeometry));                    
                }
            }
        }

        private List<string> GetFinalSelections(LayerQueryParameters request, LayerConfig layer)
        {
            // In ids-only mode only the id column is selected, whatever outFields or
            // returnGeometry request.
            if (request.returnIdsOnly)
            {
                return new List<string>() { layer.IdField };
            }

            var fieldsConsiderSchema = layer.Fields
                .Select(i => i).ToList();
            
            // 这部分比较特别，Id 和 Geo 必须返回。
            fieldsConsiderSchema.Add(new AdminField() { Name = layer.IdField });
            fieldsConsiderSchema.Add(new AdminField() { Name = layer.GeoField });

            List<string> selections = new List<string>();
            if (!string.IsNullOrEmpty(request.outFields))
            {
                var outFields = request.outFields.Trim();
                // Either "*" or the ags_json format selects every known field.
                if (outFields == "*" || request.f == "ags_json")
                {
                    selections =
                        fieldsConsiderSchema.Select(
                            q => q.Name).ToList();
                }
                else
                {
                    // 获取前台请求字段。相同则追加

                    selections = new List<string>();

                    var outFieldList = outFields.Split(',').ToList();

                    foreach (var of in outFieldList)
                    {
                        foreach (var limitationField in fieldsConsiderSchema)
                        {
                            // Names match case-insensitively but are stored with the layer's own
                            // spelling, so "area" selects "AREA"; a name listed twice in outFields
                            // is added twice.
                            if (limitationField.Name.ToLower() == of.ToLower())
                            {
                                selections.Add(limitationField.Name);
                            }
                        }
                    }

                    // Geometry is appended when requested so feature building gets a shape even if
                    // outFields omitted it.
                    if (request.returnGeometry && !selections.Contains(layer.GeoField))
                    {
                        selections.Add(layer.GeoField);
                    }
                }
            }
            else
            {
                // With no outFields only the id, display and geometry fields are returned.
                selections = new List<string> { layer.IdField, layer.DisplayField, layer.GeoField };
            }

            // Geometry is removed from the selection when distinct values are requested, so only
            // attribute columns are compared; Remove drops only its first occurrence.
            if (request.returnDistinctValues && selections.Contains(layer.GeoField))
            {
                selections.Remove(layer.GeoField);
            }

            return selections;
        }
    }
}
