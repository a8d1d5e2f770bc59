/*
 * Answers feature-layer queries by building NHibernate criteria from the request, running them and
 * shaping the rows into a JSON object, an error object or a KML document. Criteria are built in a
 * fixed order: restrictions, sort order, projections, then paging, and only then are the rows
 * listed. Rows come back as Hashtables keyed by the selected field names and are turned into
 * features by the shared FeatureBuilder. Related-record queries resolve a relationship on the
 * layer, find the joining column from the database schema, and group the related rows under each
 * requested object id.
 */
using CydeTia;
using CydeTia.Models;
using CydeTia.Configs;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Exceptions;
using NHibernate.Spatial.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using CydeTia.Helpers;
using NHibernate.Transform;
using CydeTia.Models.CatalogViewModels;
using CydeTia.Publishing;
using App.Errors;
using App.Geometry;
using App.Time;
using FeatureMapping;
using GeometryConversion;
using Hosting;
using KmlExport3;
using PreferenceFactories;
using ServiceLayerManagement;
using SettingsAccess;
using DataSessions;

namespace FeatureService.Query
{
    /// <summary>
    /// Holds one instance of each helper, created in the constructor, and reuses them for every
    /// query made through this instance.
    /// </summary>
    internal class FeatureQueryService
    {
        private FeatureBuilder featureBuilder;
        private RendererHelper rendererHelper;
        private KmlExportService kmlExportService;
        private SettingsStore settingsStore;

        internal FeatureQueryService()
        {
            rendererHelper = new RendererHelper();
            kmlExportService = new KmlExportService();
            settingsStore = new SettingsStore();
            featureBuilder = new FeatureBuilder();
        }

        /// <summary>
        /// Defaults the output format to JSON and lower-cases it, so later comparisons with
        /// QueryFormats values are exact matches. Any database error while listing rows is returned
        /// as a 400 error object rather than thrown. Count-only and ids-only requests return early;
        /// otherwise features are built and sent as JSON, or as a KML document when the format is
        /// kmz.
        /// </summary>
        internal object QueryFeatures(QueryParameters request, LayerConfig layer)
        {
            if (string.IsNullOrEmpty(request.f))
            {
                request.f = QueryFormats.JSON;
            }
            request.f = request.f.ToLower();

            // Empty or missing outStatistics gives an empty list, which switches the query to
            // plain field projections further down.
            List<StatisticField> statFields = GetStatFields(request.outStatistics);
            List<string> errors = new List<string>();

            IList<object> items = null;

            SessionProvider nhh = new SessionProvider();
            var session = nhh.OpenCatalogSession(layer);

            List<Field> fields = null;
            try
            {
                // Restrictions must be in place before the projection is set, because
                // ProcessQueryStats replaces the criteria's projection with field or aggregate
                // columns.
                var criteria = CreateConstraints(request, layer, session, nhh);
                AddOrder(request, criteria);

                // The order of this list matters: the projection list and the result transformer
                // both take their names from it, so aliases and Hashtable keys line up one to one.
                fields = GetFields(request, layer, statFields);
                criteria = ProcessQueryStats(request, criteria, fields, statFields);

                // Paging comes last so the service's record cap and offset apply to the final
                // projected query.
                criteria = SetPaging(request, criteria, layer);
                // Each row is returned as a Hashtable keyed by the projected field names, which is
                // the shape FeatureBuilder and the ids-only branch both read from.
                items = criteria
                    .SetCacheMode(NHibernate.CacheMode.Normal)
                    .SetCacheable(true)
                    .SetResultTransformer(new HashtableResultTransformer(fields.Select(f => f.name).ToArray()))
                    .List<object>();
            }
            catch (GenericADOException)
            {
                // GenericADOException is the NHibernate wrapper for a failed database call; here
                // it is reported as a request for missing attribute fields.
                errors.Add("You have asked for attribute fields that do not exist");
            }
            finally
            {
                // Runs whether or not the query failed, so the provider opened above is disposed
                // on both paths.
                nhh.Dispose();
            }

            if (errors.Count > 0)
            {
                return new
                {
                    error = new
                    {
                        code = 400,
                        message = "Unable to complete operation.",
                        details = errors
                    }
                };
            }

            // The count is the number of rows fetched, not a database COUNT; paging removes the
            // service cap for this case, so only resultRecordCount can limit it.
            if (request.returnCountOnly)
            {
                return new
                {
                    count = items.Count
                };
            }

            // GetSelects projects only the id field here, so each Hashtable holds a single key and
            // the ids are read straight from it.
            if (request.returnIdsOnly)
            {
                return new
                {
                    objectIdFieldName = layer.IdField,
                    objectIds = items.Select(r => ((Hashtable)r)[layer.IdField]),
                };
            }

            var features = items.Select(i => featureBuilder.ToFeature((Hashtable)i, request, layer)).ToList();
            // The geometry column is dropped from the field list, so the response describes
            // attributes only.
            var actualFields = fields.Where(f => f.name != layer.GeoField).ToList();

            var actualAliases = ServiceMapper.BuildFieldAliasMap(actualFields);

            // Any format other than kmz, including unknown values such as html, gets the JSON
            // response.
            if (request.f == QueryFormats.JSON || request.f != QueryFormats.KMZ)
            {
                return new CydeTia.Models.QueryJsonResponse
                {
                    features = features,
                    displayFieldName = layer.DisplayField,
                    fields = actualFields,
                    fieldAliases = actualAliases,
                    geometryType = layer.GeometryType,
                    objectIdFieldName = layer.IdField
                };
            }
            return kmlExportService.BuildKmlDocument(request, layer, features, actualAliases);
        }

        /// <summary>
        /// Validates the request, parses the ids, resolves the relationship, loads related rows
        /// through a mapped session, then builds one group per requested id. Each group holds the
        /// related features whose join column equals that id.
        /// </summary>
        internal object QueryRelatedRecords(LayerConfig layer, QueryRelatedParameters request)
        {
            if (layer.Relationships == null)
            {
                throw new UnsupportedServerException("This layer doesn't allow to query the related. Please specify the relationship in admin section");
            }
            if (string.IsNullOrEmpty(request.objectIds))
            {
                throw new UnsupportedServerException("This query doesn't ask for any objectIds to query the related");
            }
            if (string.IsNullOrEmpty(request.relationshipId))
            {
                throw new UnsupportedServerException("This query doesn't specify relationship Id to query the related");
            }
            // For objectIds "3, 7" this gives [3, 7]; a non-numeric entry makes int.Parse throw a
            // FormatException.
            int[] objIds = request.objectIds.Split(',').Select(i => int.Parse(i.Trim())).ToArray();
            int relId = int.Parse(request.relationshipId);
            string relTable = null;
            string relTitle = null;

            // The formatter is built from default preferences on an empty table, and its output is
            // used both as the setting key and as the entity name for the criteria.
            NMG.Core.TextFormatter.ITextFormatter contextHead = NMG.Core.TextFormatter.TextFormatterFactory.GetTextFormatter(new PreferencesFactory().CreatePreferences("", new NMG.Core.Domain.Table()));
            

            // The first relationship whose id equals relId wins; if none matches, relTable and
            // relTitle stay null.
            foreach (var r in layer.Relationships)
            {
                if (relId == r.id)
                {
                    relTable = r.document;
                    relTitle = contextHead.FormatText(relTable);
                    break;
                }
            }

            // The join column is looked up from schema metadata, not from the layer configuration.
            var relateColumnName = GetRelationshipColumnName(layer, relTable);

            SessionProvider nh = new SessionProvider();
            
            // The returned mapping text is used twice below: to open the mapped session and to
            // parse the related field list.
            string temp = settingsStore.GetScopedSetting(relTitle);

            var items = nh.OpenMappedSession(temp, layer.ServiceId, false)
                .CreateCriteria(relTitle)
                .Add(Restrictions.In(relateColumnName, objIds)).List<object>();
            nh.Dispose();

            // The Shape attribute is removed from each feature so that geometry does not also
            // appear among the attributes.
            var features = items.Select(i => featureBuilder.ToFeature((Hashtable)i, request, layer)).ToList();
            foreach (Feature feature in features)
            {
                if (feature.attributes.ContainsKey("Shape"))
                {
                    feature.attributes.Remove("Shape");
                }
            }
            RelatedRecordResponse ret = new RelatedRecordResponse()
            {
                relatedRecordGroups = new List<RelatedRecordGroup>()

            };
            // A group is created for every requested id, even when no related rows match it, so
            // the response has one group per id in request order.
            foreach (int k in objIds)
            {

                var grp = new RelatedRecordGroup()
                {
                    objectId = k,
                    relatedRecords = new List<Feature>()
                };
                // The cast unboxes the join column value, so it must be stored as an int; a row
                // whose value is null or of another type makes the cast throw.
                grp.relatedRecords.AddRange(features.Where(f => (int)f.attributes[relateColumnName] == k));
                ret.relatedRecordGroups.Add(grp);
            }
            List<CydeTia.Models.AdminViewModels.Field> relFields = new List<CydeTia.Models.AdminViewModels.Field>();
            HostConfigLoader.ParseFieldsFromMapping(temp, 0, ref relFields);
            ret.fields = ServiceMapper.ToFields(relFields);
            // The spatial reference and geometry type are set only when the mapping declares a
            // geometry field; with no features, polyline is reported.
            if (relFields.Any(f => f.Type == Field.FieldType.Geometry))
            {
                ret.spatialReference = new WkidBasedSpatialReference();
                ret.geometryType = (features.Count > 0) ? GetGeometryType(features[0].geometry) : "esriGeometryPolyline";
            }
            return ret;
        }
        /// <summary>
        /// Maps the runtime type name of a geometry object to the geometry-type name used in the
        /// response.
        /// </summary>
        string GetGeometryType(Object o)
        {
            return GeometryTypeHelper.ResolveGeometryName(GeometryTypeHelper.ParseGeometryType(o.GetType().Name).ToString());
        }
        /// <summary>
        /// Opens a short-lived session on the layer's service, lists schema rows for the layer's
        /// table, and closes it before searching the rows in memory.
        /// </summary>
        string GetRelationshipColumnName(LayerConfig layer, string relateTableName)
        {
            var session = ServiceLayerHelpers.GetServiceById(layer.ServiceId).SessionFactory().OpenSession();
            var allTables = session.CreateSQLQuery(String.Format(SQLServerQuery.GET_ALL_TABLES_FROM_INFORMATION_SCHEMA, layer.TableName)).List<object>();
            session.Close();
            session.Dispose();
           
            // Picks the row whose seventh column equals the related table name, ignoring case, and
            // returns its eighth column; Single throws if there are no matches or several.
            object[] relatedTexts = allTables.Single(r => ((string)((object[])r)[6]).ToLower() == relateTableName.ToLower()) as object[];
            return (string)relatedTexts[7];
        }

        internal void NotifyCount(int count)
        {
        }


        #region Construct Query

        /// <summary>
        /// Offset is applied as given. The cap is the service's MaxRecordCount, where 0 means no
        /// cap. With a cap of 1000, a request for 5000 gets 1000 and a request for 50 gets 50;
        /// without resultRecordCount, the cap alone applies.
        /// </summary>
        ICriteria SetPaging(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (request.resultOffset.HasValue)
            {
                criteria = criteria.SetFirstResult(request.resultOffset.Value);
            }

            int maxRecordCount = ServiceLayerHelpers.GetServiceById(layer.ServiceId).MaxRecordCount;
            // Count-only and ids-only requests lift the cap to int.MaxValue so every matching row
            // is counted or listed unless resultRecordCount limits it.
            if (request.returnCountOnly || request.returnIdsOnly)
            {
                maxRecordCount = int.MaxValue;
            }

            if (request.resultRecordCount.HasValue)
            {
                if (maxRecordCount != 0 && maxRecordCount < request.resultRecordCount.Value)
                {
                    criteria = criteria.SetMaxResults(maxRecordCount);
                }
                else
                {
                    criteria = criteria.SetMaxResults(request.resultRecordCount.Value);
                }
            }
            else
            {
                if (maxRecordCount != 0)
                    criteria = criteria.SetMaxResults(maxRecordCount);
            }


            return criteria;
        }



        /// <summary>
        /// With statistics, each output field is described as an integer field, whatever statistic
        /// produced it, with its alias and name both set to the output name.
        /// </summary>
        List<Field> GetFields(QueryParameters request, LayerConfig layer, List<StatisticField> statFields)
        {
            List<Field> ret = new List<Field>();
            if (statFields.Count == 0)
            {
                ret = GetNormalFields(request, layer);
            }
            else
            {
                foreach (StatisticField item in statFields)
                {
                    ret.Add(new Field
                    {
                        alias = item.outStatisticFieldName,
                        editable = false,
                        nullable = false,
                        name = item.outStatisticFieldName,
                        type = "esriFieldTypeInteger"
                    });
                }
            }
            return ret;
        }

        /// <summary>
        /// Every restriction is added to the same criteria, so text, where, geometry, id and time
        /// filters are combined with AND.
        /// </summary>
        ICriteria CreateConstraints(QueryParameters request, LayerConfig layer, ISession session, SessionProvider nhh)
        {
            ICriteria criteria = nhh.CreateLayerCriteria(layer, session);
            if (!string.IsNullOrEmpty(request.text))
            {
                // Anywhere mode matches the text at any position in the display field, so "oak"
                // matches "Red Oak".
                criteria.Add(Restrictions.Like(layer.DisplayField, request.text, MatchMode.Anywhere));
            }
            AddWhereClause(request, criteria, layer);
            AddGeometryFilter(request, criteria, layer);
            if (!string.IsNullOrEmpty(request.objectIds))
            {
                // The ids are compared with the entity identifier through Projections.Id(), not
                // with a named column.
                List<int> intIds = request.objectIds.ToString().Split(',').Select(i => int.Parse(i.Trim())).ToList();
                criteria.Add(Restrictions.In(Projections.Id(), intIds));
            }
            AddTimeFilter(request, criteria, layer);
            return criteria;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Filtering applies only when the request has a time value and the layer supports time
        /// with a configured time field. Values are Unix milliseconds: "1000" gives an equality
        /// test and "1000,2000" an inclusive range; values after the second are ignored.
        /// </summary>
        static void AddTimeFilter(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.time) && layer.IsSupportTime && layer.TimeFieldId != -1)
            {
                var times = request.time.Split(',').Select(t => UnixTimeConverter.FromUnixMilliseconds(double.Parse(t.Trim()))).ToList();
                // Single throws unless exactly one layer field has the configured time field id.
                var timeField = layer.Fields.Single(f => f.Id == layer.TimeFieldId);
                if (times.Count == 1)
                {
                    criteria.Add(Restrictions.Eq(timeField.Name, times[0]));
                }
                else
                {
                    criteria.Add(Restrictions.Ge(timeField.Name, times[0]));
                    criteria.Add(Restrictions.Le(timeField.Name, times[1]));
                }
            }
        }

        static List<StatisticField> GetStatFields(string jsonInput)
        {
            List<StatisticField> statFields = new List<StatisticField>();
            if (!string.IsNullOrEmpty(jsonInput))
            {
                statFields = JsonConvert.DeserializeObject<List<StatisticField>>(jsonInput);
            }
            return statFields;
        }

        /// <summary>
        /// Each statistic becomes an aggregate on its source field, aliased to its output name.
        /// Statistic types other than count, sum, min, max and avg are silently skipped and add no
        /// column.
        /// </summary>
        NHibernate.Criterion.ProjectionList GetStatisticProjections(List<StatisticField> statFields)
        {
            NHibernate.Criterion.ProjectionList pl = NHibernate.Criterion.Projections.ProjectionList();
            foreach (var item in statFields)
            {
                switch (item.statisticType)
                {
                    case "count":
                        pl.Add(NHibernate.Criterion.Projections.Count(item.onStatisticField), item.outStatisticFieldName);
                        break;
                    case "sum":
                        pl.Add(NHibernate.Criterion.Projections.Sum(item.onStatisticField), item.outStatisticFieldName);
                        break;
                    case "min":
                        pl.Add(NHibernate.Criterion.Projections.Min(item.onStatisticField), item.outStatisticFieldName);
                        break;
                    case "max":
                        pl.Add(NHibernate.Criterion.Projections.Max(item.onStatisticField), item.outStatisticFieldName);
                        break;
                    case "avg":
                        pl.Add(NHibernate.Criterion.Projections.Avg(item.onStatisticField), item.outStatisticFieldName);
                        break;
                }
            }
            return pl;
        }

        /// <summary>
        /// The result follows the order of the layer fields and then the system fields, not the
        /// order of outFields, and keeps only names found in the select list.
        /// </summary>
        List<Field> GetNormalFields(QueryParameters request, LayerConfig layer)
        {
            var selects = GetSelects(request, layer);
            return ServiceMapper.ToFields(layer.Fields).Concat(ServiceMapper.BuildSystemFields(layer)).Where(f => selects.Contains(f.name)).ToList();
        }

        /// <summary>
        /// For "pop desc, name" this adds a descending order on pop and then an ascending order on
        /// name; anything other than exactly two parts ending in desc sorts ascending on the first
        /// part.
        /// </summary>
        static void AddOrder(QueryParameters request, ICriteria criteria)
        {
            if (!string.IsNullOrEmpty(request.orderByFields))
            {
                var orders = request.orderByFields.ToString().Split(',').Select(o => o.Trim()).ToList();
                foreach (string order in orders)
                {
                    var orderSplits = order.Split(' ');
                    if (orderSplits.Count() == 2 && orderSplits[1].ToLower() == "desc")
                    {
                        criteria.AddOrder(NHibernate.Criterion.Order.Desc(orderSplits[0]));
                    }
                    else
                    {
                        criteria.AddOrder(NHibernate.Criterion.Order.Asc(orderSplits[0]));
                    }
                }
            }
        }

        /// <summary>
        /// Statistic requests replace the field projection entirely, so returnDistinctValues has no
        /// effect when outStatistics is given.
        /// </summary>
        ICriteria ProcessQueryStats(QueryParameters request, ICriteria criteria, List<Field> fields, List<StatisticField> statFields)
        {
            NHibernate.Criterion.IProjection projections;
            if (statFields.Count == 0)
            {
                ProjectionList pl;
                CreateProjections(fields, out projections, out pl);
                projections = GetDistingctiveProjection(request, projections, pl);
            }
            else
            {
                projections = GetStatisticProjections(statFields);
            }

            criteria = criteria.SetProjection(projections);

            return criteria;
        }

        /// <summary>
        /// Projects each field as a property aliased by its own name, keeping the order of the
        /// fields list.
        /// </summary>
        static void CreateProjections(List<Field> fields, out IProjection projections, out ProjectionList pl)
        {
            projections = null;
            pl = Projections.ProjectionList();
            foreach (Field field in fields)
            {
                pl.Add(Projections.Property(field.name), field.name);
            }
            projections = pl;
        }

        /// <summary>
        /// Distinct wraps the whole projection list, so rows are de-duplicated on all selected
        /// columns together.
        /// </summary>
        static IProjection GetDistingctiveProjection(QueryParameters request, IProjection projections, ProjectionList pl)
        {
            if (request.returnDistinctValues)
            {
                projections = NHibernate.Criterion.Projections.Distinct(pl);
            }

            return projections;
        }

        /// <summary>
        /// Builds the candidate list from the layer fields plus the id and geometry fields, then
        /// chooses which names to project. Names from outFields are matched without regard to case
        /// and returned in the layer's spelling.
        /// </summary>
        List<string> GetSelects(QueryParameters request, LayerConfig layer)
        {
            if (request.returnIdsOnly)
            {
                return new List<string> { layer.IdField };
            }

            List<CydeTia.Models.AdminViewModels.Field> allFields = layer.Fields.Select(f => f).ToList();
            allFields.Add(new CydeTia.Models.AdminViewModels.Field { Name = layer.IdField });

            allFields.Add(new CydeTia.Models.AdminViewModels.Field { Name = layer.GeoField });
            List<string> selects = new List<string>();
            if (!string.IsNullOrEmpty(request.outFields))
            {
                string cleanOutFields = request.outFields.Trim();
                // "*" and the kmz format both select every candidate field, including the id and
                // geometry fields.
                if (cleanOutFields == "*" || request.f == QueryFormats.KMZ)
                {
                    selects = allFields.Select(f => f.Name).ToList();
                }
                else
                {
                    selects = new List<string>();
                    var outFields = cleanOutFields.Split(',').ToList();
                    // Each piece of outFields is compared as it stands after splitting on commas,
                    // so "NAME" selects a field named "Name".
                    foreach (string outField in outFields)
                    {
                        foreach (var field in allFields)
                        {
                            if (field.Name.ToLower() == outField.ToLower())
                            {
                                selects.Add(field.Name);
                            }
                        }
                    }
                    // Geometry is added only for an explicit field list; the "*" branch already
                    // contains it.
                    if (request.returnGeometry)
                    {
                        if (!selects.Contains(layer.GeoField))
                            selects.Add(layer.GeoField);
                    }
                }
            }
            else
            {
                // Without outFields, the default selection is the id, display and geometry fields.
                selects = new List<string> { layer.IdField, layer.DisplayField, layer.GeoField };
            }

            // Geometry is removed for distinct queries, so distinct compares attribute columns
            // only.
            if (request.returnDistinctValues && selects.Contains(layer.GeoField))
            {
                selects.Remove(layer.GeoField);
            }

            return selects;
        }

        /// <summary>
        /// The where text is turned into a criterion by WhereClause using the layer's definition.
        /// </summary>
        void AddWhereClause(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.where))
            {
                criteria.Add(WhereClause.ToCriterion(request.where, layer));
            }
        }

        /// <summary>
        /// Nothing is added unless geometryType is set. Envelopes become a bounding-box filter;
        /// every other geometry is converted to an NTS geometry and tested with the requested
        /// spatial relation.
        /// </summary>
        void AddGeometryFilter(QueryParameters request, ICriteria criteria, LayerConfig layer)
        {
            if (!string.IsNullOrEmpty(request.geometryType))
            {
                GeometryBase geometry = GeometryFactory.ParseGeometry(request.geometryType, request.geometry);
                if (geometry is CydeTia.Models.Envelope)
                {
                    var env = (CydeTia.Models.Envelope)geometry;
                    double xmin = env.xmin;
                    double xmax = env.xmax;
                    double ymin = env.ymin;
                    double ymax = env.ymax;

                    // An inSR of 0 or 102100 skips the transform; any other value is looked up in
                    // the configured name table and both corners are reprojected to EPSG:3857.
                    if (request.inSR != 0 && request.inSR != 102100)
                    {
                        var transform = CoordinateTransformFactory.CreateTransform(HostConfigLoader.LayerNames()[request.inSR], "EPSG:3857");
                        CoordinateTransformFactory.TransformPoint(ref xmin, ref ymin, transform, false);
                        CoordinateTransformFactory.TransformPoint(ref xmax, ref ymax, transform, false);
                    }

                    // The NTS Envelope constructor takes x1, x2, y1, y2, which is why xmax comes
                    // before ymin here.
                    criteria.Add(SpatialRestrictions.Filter(layer.GeoField, new NetTopologySuite.Geometries.Envelope(xmin, xmax, ymin, ymax), 102100));
                }
                else
                {
                    var ntsGeometry = GeometryTypeHelper.GetConverter(geometry).ToNtsGeometry(geometry);
                    // Intersects uses the built-in spatial restriction; every other relation is
                    // mapped by SpatialRelation.
                    if (request.spatialRel == GlobalConstant.esriSpatialRelIntersects)
                    {
                        criteria.Add(SpatialRestrictions.Intersects(layer.GeoField, ntsGeometry));
                    }
                    else
                    {
                        criteria.Add(SpatialRelation.ToCriterion(request.spatialRel, layer.GeoField, ntsGeometry));
                    }
                }
            }
        }

        #endregion
    }

    

}
