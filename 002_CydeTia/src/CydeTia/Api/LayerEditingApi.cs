/*
 * Edits features of configured map layers through NHibernate sessions and reports a result for
 * each feature. The public entry points resolve a LayerConfig, reject read-only layers, open a
 * catalog session from a fresh SessionProvider, and pass parsed FeatureVM lists to the private
 * Add, Update and Delete routines before they flush and dispose. Add and Update convert incoming
 * geometry to NetTopologySuite shapes, repair invalid ones with a zero buffer, write attributes
 * into Hashtable rows and widen the stored layer and service extents. Each routine pushes add,
 * update or delete notices to SignalR, PubNub and Azure emitters when the layer enables them. The
 * read paths fetch one row as a Hashtable to build a feature or to fill HTML popup placeholders.
 */
namespace FeatureEditing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using Admin.Layers;
    using App.Errors;
    using App.Time;
    using CydeTia.Configs;
    using CydeTia.EventProviders;
    using CydeTia.Models;
    using Eventing;
    using FeatureMapping;
    using IGeometry = NetTopologySuite.Geometries.Geometry;
    using GeometryConversion;
    using Localization;
    using NetTopologySuite.Geometries;
    using NHibernate;
    using NHibernate.Criterion;
    using DataSessions;
    using ServiceLayerManagement;
    using System.Data;
    using CydeTia.Helpers;

    internal class FeatureLayerEditor
    {
        /// <summary>
        /// Turns a row Hashtable plus its layer config into the Feature that GetFeature returns.
        /// </summary>
        private FeatureBuilder featureBuilder;

        /// <summary>
        /// Used only to build layer criteria in Delete and QueryContentForUpdate; the sessions
        /// themselves come from SessionProvider instances that each entry point creates and
        /// disposes.
        /// </summary>
        private SessionProvider sessionProvider;

        /// <summary>
        /// Supplies popup templates and persists layer extents when an edit widens them.
        /// </summary>
        private CatalogManager catalogManager;

        /// <summary>
        /// Transform between the two resource-defined coordinate systems, built once in the
        /// constructor and applied to the geometry of every add and update event payload.
        /// </summary>
        private OSGeo.OSR.CoordinateTransformation transformto;

        /// <summary>
        /// One of three event channels; Add, Update and Delete check a separate per-layer flag for
        /// each channel, so a channel stays silent unless its flag is on.
        /// </summary>
        private EventEmitter signalREvent;

        private EventEmitter pubnubEvent;

        private EventEmitter azureEvent;

        /// <summary>
        /// Each editor owns its emitters and transform, so constructing one per request repeats the
        /// coordinate-transform setup.
        /// </summary>
        public FeatureLayerEditor()
        {
            featureBuilder = new FeatureBuilder();
            sessionProvider = new SessionProvider();
            catalogManager = new CatalogManager();
            signalREvent = new SignalREvent();
            pubnubEvent = new PubnubEvent();
            azureEvent = new AzureEvent();
            transformto = CoordinateTransformFactory.CreateTransform(StringResources.GetString2(6338), StringResources.GetString2(7210));
        }

        /// <summary>
        /// It adds, updates and deletes features at the same time. 
        /// </summary>
        internal ApplyEditResponse ApplyEdit(string service, string layer, int uiId, ApplyEditObject request)
        {
            var result = new ApplyEditResponse();

            // The layer is looked up under a fixed UI name from the resources together with uiId,
            // and EditableCheck throws before any session is opened, so read-only layers never
            // reach the database.
            var config = ServiceLayerHelpers.GetLayerConfig(service, layer, StringResources.GetString2(12554), uiId);
            this.EditableCheck(config);

            // A fresh SessionProvider per call; the finally block disposes it even when an edit
            // throws, so the session does not outlive the request.
            SessionProvider dao = new SessionProvider();
            try
            {
            var session = dao.OpenCatalogSession(config);

            List<FeatureVM> updates = null;
            List<FeatureVM> adds = null;
            // Either output may come back null, which the checks below treat like an empty list.
            DeserializeApplyRequest(request, out updates, out adds);

            // Order is updates, then adds, then deletes, all on one session; a delete with an
            // unknown id throws after the earlier updates and adds have already run.
            if (updates != null && updates.Count > 0)
            {
                result.updateResults = this.Update(config, updates, session);
            }

            if (adds != null && adds.Count > 0)
            {
                result.addResults = this.Add(config, adds, session, null);
            }

            // Deletes need no decoding because request.deletes is already a list of ids.
            if (request.deletes != null)
            {
                result.deleteResults = this.Delete(config, request.deletes, session);
            }

            // Update and Delete only stage changes on the session and this flush writes them,
            // while Add commits its own transaction.
            session.Flush();
            }
            finally
            {
                dao.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Accepts two request shapes: ApplyEdit carries adds and updates as serialised strings,
        /// decoded only when non-empty, while ApplyEditFeatureServer already carries FeatureVM
        /// lists. Any other ApplyEditObject subtype throws UnsupportedServerException, so a new
        /// request type must be handled here.
        /// </summary>
        private static void DeserializeApplyRequest(ApplyEditObject request, out List<FeatureVM> updates, out List<FeatureVM> adds)
        {
            if (request is CydeTia.Models.ApplyEdit)
            {
                CydeTia.Models.ApplyEdit request0 = (CydeTia.Models.ApplyEdit)request;

                updates = null;
                if (!string.IsNullOrEmpty(request0.updates))
                {
                    updates = FeatureVMDeserialize.DeserializeFeatureModel(request0.updates);
                }

                adds = null;
                if (!string.IsNullOrEmpty(request0.adds))
                {
                    adds = FeatureVMDeserialize.DeserializeFeatureModel(request0.adds);
                }
            }
            else if (request is ApplyEditFeatureServer)
            {
                ApplyEditFeatureServer request0 = (ApplyEditFeatureServer)request;
                updates = request0.updates;
                adds = request0.adds;
            }
            else
            {
                throw new UnsupportedServerException("Unknown request for apply edits");
            }
        }

        /// <summary>
        /// Guard used by ApplyEdit, AddOrUpdateFeatures and DeleteFeatures; AddFeatures and the
        /// read methods do not call it.
        /// </summary>
        private void EditableCheck(LayerConfig config)
        {
            if (!config.IsEditable)
            {
                throw new UnsupportedServerException("This layer is read-only");
            }
        }

        internal List<ApplyEditFeatureServerResponse> ApplyFeatureServerEdit(string service, string layer, List<ApplyEditFeatureServer> requests)
        {
            // Only a one-element list is accepted; an empty list or two entries throw
            // NotImplementedException.
            if (requests.Count != 1)
            {
                throw new NotImplementedException("Multiple uiids are not supported");
            }

            var request = requests[0];

            // The request's id doubles as the uiId that selects the layer config, and the combined
            // results are echoed back under that same id.
            var response = this.ApplyEdit(service, layer, request.id, request);

            return new List<ApplyEditFeatureServerResponse>() { new ApplyEditFeatureServerResponse()
                {
                    id = request.id,
                    addResults = response.addResults,
                    updateResults = response.updateResults,
                    deleteResults = response.deleteResults
                }};
        }

        /// <summary>
        /// Returns popup content in HTML for a feature by interpolating feature values into the UI's popup content for this layer.
        /// </summary>
        internal CydeTia.Models.AdminViewModels.Popup GetPopup(string service, string layer, string uiName, int uiId, int oid)
        {
            // A missing oid makes attributes null and the method returns null rather than an
            // error; otherwise the config's Id picks the popup template whose placeholders are
            // filled from the row.
            var attributes = this.GetFeatureAttributes(service, layer, uiName, uiId, oid);

            var config = ServiceLayerHelpers.GetLayerConfig(service, layer, uiName, uiId);

            if (attributes == null)
            {
                return null;
            }

            var popup = this.catalogManager.GetPopup(config.Id);

            var popupContent = popup.PopupContent;

            popupContent = ReplacePopupPlaceholders(popupContent, attributes);

            return new CydeTia.Models.AdminViewModels.Popup()
            {
                PopupType = popup.PopupType,
                PopupContent = popupContent
            };
        }

        /// <summary>
        /// Loops through hashtable of attribute names/values and replaces each {name} placeholder in the popup content with its value.
        /// </summary>
        public string ReplacePopupPlaceholders(string popupContent, Hashtable attributes)
        {
            // A null or empty template returns an empty string without touching attributes.
            if (string.IsNullOrEmpty(popupContent))
            {
                return "";
            }
            else
            {
                // Each key becomes a literal token and its value is HTML-encoded; a null value
                // replaces the token with nothing. Example: content "<b>{NAME}</b>" with NAME =
                // "A&B" becomes "<b>A&amp;B</b>". Tokens with no matching key stay in the output,
                // and matching is case-sensitive.
                foreach (var key in attributes.Keys)
                {
                    string value = "";
                    if (attributes[key] != null)
                    {
                        value = attributes[key].ToString();
                    }
                    // The doubled braces in the format string are escapes, so key NAME produces
                    // the token {NAME}.
                    popupContent = popupContent.Replace(string.Format("{{{0}}}", key), WebUtility.HtmlEncode(value));
                }
                return popupContent;
            }
        }

        /// <summary>
        /// Narrow variant of ApplyEdit in which all features are updates or all are adds, chosen by
        /// isUpdate, with the same editable check, session lifetime and final flush.
        /// </summary>
        internal ApplyEditResponse AddOrUpdateFeatures(string service, string layer, int uiId, AddOrUpdateFeature request, bool isUpdate = false)
        {
            var result = new ApplyEditResponse();

            var config = ServiceLayerHelpers.GetLayerConfig(service, layer, StringResources.GetString2(12554), uiId);
            this.EditableCheck(config);

            SessionProvider dao = new SessionProvider();
            try
            {
            var session = dao.OpenCatalogSession(config);

            // Unlike ApplyEdit, request.features is decoded without an emptiness check, so empty
            // input is left to FeatureVMDeserialize.
            List<FeatureVM> features = FeatureVMDeserialize.DeserializeFeatureModel(request.features);

            if (isUpdate)
            {
                result.updateResults = this.Update(config, features, session);
            }
            else
            {
                result.addResults = this.Add(config, features, session, null);
            }

            session.Flush();
            }
            finally
            {
                dao.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reads one row by primary key and returns it as the Hashtable the layer criteria produce,
        /// keyed by field name; null means no row has that id. The config is resolved here again,
        /// independently of the caller.
        /// </summary>
        private Hashtable GetFeatureAttributes(string service, string layer, string uiName, int uiId, int oid)
        {
            LayerConfig config = ServiceLayerHelpers.GetLayerConfig(service, layer, uiName, uiId);

            SessionProvider dao = new SessionProvider();
            IList features;
            try
            {
            var session = dao.OpenCatalogSession(config);

            ICriteria criteria = dao.CreateLayerCriteria(config, session);

            // Projections.Id() matches the mapped identifier rather than naming config.IdField.
            criteria.Add(Restrictions.Eq(Projections.Id(), oid));

            features = criteria.List();
            }
            finally
            {
                dao.Dispose();
            }

            if (features.Count > 0)
            {
                return (Hashtable)features[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the feature with its attributes
        /// </summary>
        internal object GetFeature(string service, string layer, string uiName, int uiId, int oid, bool wkid)
        {
            // wkid is passed to FeatureBuilder unchanged. A missing row yields an error object
            // with status 400 instead of an exception, so callers get either a FeatureResult or an
            // ErrorResult2 through the object return type.
            LayerConfig config = ServiceLayerHelpers.GetLayerConfig(service, layer, uiName, uiId);
            var attributes = this.GetFeatureAttributes(service, layer, uiName, uiId, oid);

            // if feature does not exist, return error response
            if (attributes != null)
            {
                return new FeatureResult<Feature>(featureBuilder.CreateFeature(attributes, config, wkid));
            }
            else
            {
                return new ErrorResult2<StatusMessage<int, string>>(new StatusMessage<int, string>(400, StringResources.GetString2(17918)));
            }
        }

        /// <summary>
        /// Takes an already resolved config and skips EditableCheck; uid is forwarded to Add so the
        /// caller's hub receives an add count after commit.
        /// </summary>
        internal ApplyEditResponse AddFeatures(LayerConfig config, List<FeatureVM> features, string uid)
        {
            var result = new ApplyEditResponse();

            SessionProvider dao = new SessionProvider();
            try
            {
            var session = dao.OpenCatalogSession(config);

            result.addResults = this.Add(config, features, session, uid);

            session.Flush();
            }
            finally
            {
                dao.Dispose();
            }

            return result;
        }

        internal ApplyEditResponse DeleteFeatures(string service, string layer, int uiId, DeleteFeature request)
        {
            var result = new ApplyEditResponse();

            var config = ServiceLayerHelpers.GetLayerConfig(service, layer, StringResources.GetString2(12554), uiId);
            this.EditableCheck(config);

            SessionProvider dao = new SessionProvider();
            try
            {
            var session = dao.OpenCatalogSession(config);

            // objectIds is comma-separated, so "3, 7" becomes [3, 7] after trimming. An empty
            // string or an empty entry such as "3,,7" makes int.Parse throw FormatException before
            // any delete runs, because ToList parses every id first.
            result.deleteResults = this.Delete(config, request.objectIds.Split(',').Select(o => int.Parse(o.Trim())).ToList(), session);

            session.Flush();
            }
            finally
            {
                dao.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Deletes one id at a time, each looked up through config.IdField and required to match
        /// exactly one row; zero or several matches throw, leaving earlier ids already deleted on
        /// the session and their events already emitted.
        /// </summary>
        private List<SuccessModel> Delete(LayerConfig config, List<int> oids, ISession session)
        {
            List<SuccessModel> results = new List<SuccessModel>();
            foreach (int id in oids)
            {
                ICriteria criteria = sessionProvider.CreateLayerCriteria(config, session);
                criteria.Add(Restrictions.Eq(config.IdField, id));

                var features = criteria.List();

                if (features.Count != 1)
                {
                    throw new UnsupportedServerException("Invalid oid");
                }

                session.Delete(features[0]);

                results.Add(new SuccessModel(id));

                // The delete payload carries only the id, wrapped in IdValue under a
                // resource-defined key; all three channels get the same Hashtable and event name.
                Hashtable data = new Hashtable();
                data.Add(StringResources.GetString2(18026), new IdValue<int>(id));

                if (config.SignalRIsDeleteEventEnabled)
                {
                    signalREvent.EmitEvent(config.Id, StringResources.GetString2(18050), data);
                }

                if (config.PubNubIsDeleteEventEnabled)
                {
                    pubnubEvent.EmitEvent(config.Id, StringResources.GetString2(18050), data);
                }
                  
                if (config.AzureIsDeleteEventEnabled)
                {
                    azureEvent.EmitEvent(config.Id, StringResources.GetString2(18050), data);
                }

            }
            return results;
        }

        /// <summary>
        /// Updates features that exist in the layer. Will ignore features for which
        /// it can't find attributes.
        /// </summary>
        /// <returns>SuccessModels for each update the succeeded</returns>
        private List<SuccessModel> Update(LayerConfig config, List<FeatureVM> features,  ISession session)
        {


            List<SuccessModel> results = new List<SuccessModel>();
            // map of ContentId -> FeatureVM (for updating the row)
            Dictionary<int, FeatureVM> updateMap;
            // filtered list of rows that exist and can be updated
            IList updateHashes;

            // Rows whose ids are not in the layer never appear in updateHashes, so those features
            // get no result instead of an error.
            QueryContentForUpdate(config, features, out updateMap, out updateHashes, session);

            foreach (Hashtable hash in updateHashes)
            {
                // The stored id is cast to int and must equal the masked key that
                // QueryContentForUpdate put in updateMap.
                int currentShapeId = (int)hash[config.IdField];
                FeatureVM feature = updateMap[currentShapeId];

                // A null geometry leaves the stored shape untouched so only attributes change.
                if (feature.geometry != null)
                {
                    var geoType = hash[config.GeoField].GetType().Name;
                    var geometry = feature.DeserializeGeometry();

                    IGeometry updateGeometry = this.GetShapeFromGeometryBase((GeometryBase)geometry);

                    // some shapes are not serialized - ignore these
                    if (updateGeometry == null)
                    {
                        continue;
                    }

                    // verify that the geometry is valid
                    if (!updateGeometry.IsValid)
                    {
                        // Buffer(0) rebuilds the shape, which can clear problems such as
                        // self-intersection; if the result is still invalid the whole feature,
                        // attributes included, is skipped with no result entry.
                        updateGeometry = updateGeometry.Buffer(0);
                        if (!updateGeometry.IsValid)
                        {
                            continue;
                        }
                    }

                    hash[config.GeoField] = updateGeometry;
                    // Only a changed geometry can widen the extent; attribute-only updates never
                    // call this.
                    this.UpdateExtent(config, updateGeometry);
                }

                // set values for each field
                SetFieldsForFeature(config, hash, feature);

                // SaveOrUpdate stages the modified row; it is written when the caller flushes.
                session.SaveOrUpdate(hash);

                // update event hub of update.
                if (config.SignalRIsUpdateEventEnabled || config.PubNubIsUpdateEventEnabled || config.AzureIsUpdateEventEnabled)
                {
                    // The projected payload is built once and shared by every enabled channel, and
                    // only when at least one is enabled.
                    var data = ProjectToLatLongAndRenameKeys(config.GeoField, hash);
                    if (config.SignalRIsUpdateEventEnabled)
                    {
                        signalREvent.EmitEvent(config.Id, StringResources.GetString2(18080), data);
                    }
  
                    if (config.PubNubIsUpdateEventEnabled)
                    {
                        pubnubEvent.EmitEvent(config.Id, StringResources.GetString2(18080), data);
                    }
                       
                    if (config.AzureIsUpdateEventEnabled)
                    {
                        azureEvent.EmitEvent(config.Id, StringResources.GetString2(18080), data);
                    }
                }

                results.Add(new SuccessModel(currentShapeId));
            }

            return results;
        }

        /// <summary>
        /// Grows the layer extent to cover the new shape and never shrinks it. Example: extent x
        /// 0..10 and a shape spanning x -5..3 sets xmin to -5, keeps xmax at 10 and marks the
        /// extent changed. A geometry with no coordinates makes Min throw
        /// InvalidOperationException.
        /// </summary>
        private void UpdateExtent(LayerConfig config, IGeometry updateGeometry)
        {
            bool hasExtentChanged = false;
            var xs = updateGeometry.Coordinates.Select(c => c.X);
            var minX = xs.Min();
            var maxX = xs.Max();

            var ys = updateGeometry.Coordinates.Select(c => c.Y);
            var minY = ys.Min();
            var maxY = ys.Max();

            if (minX < config.Extent.xmin)
            {
                config.Extent.xmin = minX;
                hasExtentChanged = true;
            }
            if (maxX > config.Extent.xmax)
            {
                config.Extent.xmax = maxX;
                hasExtentChanged = true;
            }
            if (minY < config.Extent.ymin)
            {
                config.Extent.ymin = minY;
                hasExtentChanged = true;
            }
            if (maxY > config.Extent.ymax)
            {
                config.Extent.ymax = maxY;
                hasExtentChanged = true;
            }

            if (hasExtentChanged)
            {
                // Persists the new layer extent, then mirrors it onto the service: the default UI
                // (UIId 0) also replaces the service's initial extent, and the full extent is
                // widened side by side to cover the layer.
                this.catalogManager.SetExtent(config.Id, config.Extent);

                ServiceConfig serconfig = ServiceLayerHelpers.GetServiceById(config.ServiceId);

                if (config.UIId == 0)
                {
                    serconfig.InitialExtent = config.Extent;
                }

                if (config.Extent.xmin < serconfig.FullExtent.xmin)
                {
                    serconfig.FullExtent.xmin = config.Extent.xmin;
                }

                if (config.Extent.xmax > serconfig.FullExtent.xmax)
                {
                    serconfig.FullExtent.xmax = config.Extent.xmax;
                }

                if (config.Extent.ymin < serconfig.FullExtent.ymin)
                {
                    serconfig.FullExtent.ymin = config.Extent.ymin;
                }

                if (config.Extent.ymax > serconfig.FullExtent.ymax)
                {
                    serconfig.FullExtent.ymax = config.Extent.ymax;
                }
            }
        }

        /// <summary>
        /// Builds the event payload: "geometry" holds the shape converted through transformto,
        /// "spatialReference" a fixed WGS 84 WKT string, and a resource-defined key holds the
        /// remaining attributes.
        /// </summary>
        private Hashtable ProjectToLatLongAndRenameKeys(string geoField, Hashtable hash)
        {
            var converter = GeometryTypeHelper.GetConverterForNtsGeometry((Geometry)hash[geoField]);

            // create a new hashtable for the projected shape and the remaining attributes
            var updateHashClone = new Hashtable();

            // removing this field
            var updateHashCloneClones = (Hashtable)hash.Clone();
            // The geometry field is removed from a shallow clone rather than from the row, so the
            // row staged on the session keeps its shape.
            updateHashCloneClones.Remove(geoField);

            // project shape into new coordinate and spatial reference system
            updateHashClone.Add("geometry", converter.FromGeometry((Geometry)hash[geoField], transformto, true, null, true));
            updateHashClone.Add("spatialReference", "GEOGCS[\"GCS_WGS_1984\",DATUM[\"WGS84 Datum\",SPHEROID[\"WGS84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"Degree\",0.017453292519943295],AUTHORITY[\"EPSG\",\"4326\"]]");
            updateHashClone.Add(StringResources.GetString2(18026), updateHashCloneClones);

            return updateHashClone;
        }

        /// <summary>
        /// Copies every incoming attribute except the id field onto the row, so an edit cannot
        /// change a row's id; attributes with no matching config field are still copied as they
        /// are.
        /// </summary>
        private void SetFieldsForFeature(LayerConfig config, Hashtable hash, FeatureVM feature)
        {
            foreach (var k in feature.attributes.Keys)
            {
                if (k.ToString() != config.IdField)
                {
                    var val = feature.attributes[k];

                    var settype = config.Fields.SingleOrDefault(f => f.Name == (string)k);

                    // For Date fields, a non-null value that is not already a DateTime goes
                    // through ToString and double.Parse into
                    // UnixTimeConverter.FromUnixMilliseconds, so "1500000000000" or a boxed long
                    // both work; a non-numeric string throws FormatException, and two config
                    // fields sharing a name make SingleOrDefault throw.
                    if (settype != null && settype.Type == CydeTia.Models.Field.FieldType.Date)
                    {
                        if (feature.attributes[k] != null)
                        {
                            if (!(feature.attributes[k] is DateTime))
                            {
                                val = UnixTimeConverter.FromUnixMilliseconds(double.Parse(feature.attributes[k].ToString()));
                            }
                        }


                    }
                    hash[k] = val;

                }
            }
        }

        /// <summary>
        /// Builds one IN query for all requested ids plus a map from id back to its FeatureVM, so
        /// returned rows can be matched to input in any order.
        /// </summary>
        private void QueryContentForUpdate(LayerConfig config, List<FeatureVM> features, out Dictionary<int, FeatureVM> updateMap, out IList updateHashes, ISession session)
        {
            ICriteria criteria = sessionProvider.CreateLayerCriteria(config, session);
            List<int> oids = new List<int>();

            // need map of id -> featurevm to ensure we are looking up id properly
            updateMap = new Dictionary<int, FeatureVM>();
            foreach (FeatureVM feature in features)
            {
                // The id attribute must be a boxed long or the unboxing cast throws; only its low
                // 32 bits are kept, so 4294967301 (2^32 + 5) becomes 5. Two features with the same
                // id make updateMap.Add throw ArgumentException.
                int idval = (int)((long)feature.attributes[config.IdField] & (long)0xffffffff);
                oids.Add(idval);
                updateMap.Add(idval, feature);
            }

            criteria.Add(Restrictions.InG(config.IdField, oids));

            updateHashes = criteria.List();
        }

        /// <summary>
        /// Runs all inserts in its own transaction with a batch size of 1000; any exception rolls
        /// back every insert from this call and rethrows. Features whose geometry is absent,
        /// unconvertible or still invalid after Buffer(0) are skipped with no SuccessModel, so
        /// results can be shorter than features.
        /// </summary>
        private List<SuccessModel> Add(LayerConfig config, List<FeatureVM> features, ISession session, string uid = null)
        {
            ITransaction transaction = session.BeginTransaction();
            List<SuccessModel> results = new List<SuccessModel>();
            try
            {
            session.SetBatchSize(1000);

            foreach (FeatureVM feature in features)
            {
                var geometry = feature.DeserializeGeometry();
                IGeometry geo = this.GetShapeFromGeometryBase((GeometryBase)geometry);

                // some shapes are not serialized - ignore these
                if (geo == null)
                {
                    continue;
                }

                // verify that the geometry is valid
                if (!geo.IsValid)
                {
                    geo = geo.Buffer(0);
                    if (!geo.IsValid)
                    {
                        continue;
                    }
                }

                // A new row starts with only the geometry; SetFieldsForFeature adds the rest,
                // never the id field.
                Hashtable hash = new Hashtable() { { config.GeoField, geo } };
                this.SetFieldsForFeature(config, hash, feature);

                // Saved under the layer's entity name; the id is then read back from the row, so
                // the cast expects Save to have placed an int under IdField.
                session.Save(config.Name, hash);
                int id = (int)hash[config.IdField];
                results.Add(new SuccessModel(id));

                // The extent is widened per feature, so each feature that grows it triggers its
                // own SetExtent call.
                UpdateExtent(config, geo);

                if (config.SignalRIsAddEventEnabled || config.PubNubIsAddEventEnabled || config.AzureIsAddEventEnabled)
                {
                    var data = ProjectToLatLongAndRenameKeys(config.GeoField, hash);
                    if (config.SignalRIsAddEventEnabled)
                    {
                        signalREvent.EmitEvent(config.Id, StringResources.GetString2(18128), data);
                    }
      
                    if (config.PubNubIsAddEventEnabled)
                    {
                        pubnubEvent.EmitEvent(config.Id, StringResources.GetString2(18128), data);
                    }
                       
                    if (config.AzureIsAddEventEnabled)
                    {
                        azureEvent.EmitEvent(config.Id, StringResources.GetString2(18128), data);
                    }

                }

              
            }
            transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                transaction.Dispose();
            }
            // Clear detaches every entity from the session once the inserts are committed or the
            // exception has propagated.
            session.Clear();

            // With a uid the caller's hub gets features.Count, the request size including any
            // skipped features.
            if (!string.IsNullOrEmpty(uid))
            {
                dynamic u = HubHelper.GetCurrentHub(uid);
                u.countAdd(features.Count);
            }

            return results;
        }

        /// <summary>
        /// Takes out the internal .NET geometry type object and gets the NetTopologySuite Geometry
        /// object out of it
        /// </summary>
        private Geometry GetShapeFromGeometryBase(GeometryBase geometry)
        {
            // Null input gives null, which Add and Update treat as a shape to skip; otherwise
            // GeometryTypeHelper picks the converter for this geometry.
            if (geometry == null)
            {
                return null;
            }
            return GeometryTypeHelper.GetConverter(geometry).ToNtsGeometry(geometry);
        }
    }
}
