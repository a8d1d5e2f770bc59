/*
 * Applies feature edits (adds, updates, deletes) to a layer's table through NHibernate sessions,
 * and reads single features back as hashtables for feature results and HTML popups. Each public
 * edit entry point looks up the layer config, rejects non-editable layers, and opens a session for
 * that layer. It then routes to the private AddFeatures, UpdateFeatures or DeleteFeatures,
 * flushes, and disposes the session manager, and versioned layers then get an edit-history row.
 * Adds and updates convert geometry into the service's spatial reference and repair invalid shapes
 * with a zero buffer. They also widen the layer and service extents and time range kept on shared
 * config objects, and emit events through up to three providers.
 */
using CydeTia.Configs;
using CydeTia.EventProviders;
using CydeTia.Helpers;
using CydeTia.Models;
using AdminViewModels = CydeTia.Models.AdminViewModels;
using FeatureBuilder = CydeTia.Helpers.FeatureHelper;
using DataAccess;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using GeometryCore.Mapping;
using GeometryModel;
using App.Errors;
using Microsoft.AspNet.SignalR;
using NetTopologySuite;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NHibernate;
using NHibernate.Criterion;
using OSGeo.OSR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Claims;
using System.Threading;
using App.Time;

namespace CydeTia.Services
{
    /// <summary>
    /// Holds no per-request state of its own beyond the helpers built in the constructor; layer and
    /// service configs it mutates are shared objects returned by MetaDataConfigHelper.
    /// </summary>
    public class FeatureService
    {
        private readonly AdminService adminService;
        /// <summary>
        /// The three event providers receive the same layer id, event name and payload; which of
        /// them fire is decided per layer and per edit kind by flags on LayerConfig.
        /// </summary>
        private readonly EventProviderBase azureEvent;
        private readonly AccountService accountService;
        /// <summary>
        /// Used only to build criteria in DeleteFeatures and ValidateUpdate; the sessions those
        /// criteria run against come from separate SessionManager instances opened by the callers.
        /// </summary>
        private readonly SessionManager dataService;
        private readonly EventProviderBase pubnubEvent;
        private readonly EventProviderBase signalRevent;
        private readonly FeatureBuilder geoJSONConvert;
        /// <summary>
        /// Built once per service instance and reused by TransformGeoField when shaping event
        /// payloads.
        /// </summary>
        private readonly CoordinateTransformation transformFromDatabaseToWebmercator;
        private readonly CoordinateTransformation transformFromWebercatorToDatabase;

        #region Dependency and constructor

        /// <summary>
        /// Creates every collaborator directly, so each FeatureService instance has its own
        /// providers and coordinate transformations.
        /// </summary>
        public FeatureService()
        {
            adminService = new AdminService();
            azureEvent = new AzureEvent();
            accountService = new AccountService();
            dataService = new SessionManager();
            pubnubEvent = new PubnubEvent();
            signalRevent = new SignalREvent();
            geoJSONConvert = new FeatureBuilder();
            transformFromWebercatorToDatabase = SpatialReferenceHelper.BuildTrans(Constants.SpatialReference.Wkid_WebMercator, Constants.SpatialReference.Wkid_DanangPlaneX3006);
            transformFromDatabaseToWebmercator = SpatialReferenceHelper.BuildTrans(Constants.SpatialReference.Wkid_DanangPlaneX3006, Constants.SpatialReference.Wkid_WebMercator);
        }

        #endregion Dependency and constructor

        #region Edit function

        /// <summary>
        /// Handles one combined edit request for a layer: updates run first, then adds, then
        /// deletes, all on the same session, and each result list stays null when its part of the
        /// request is absent or empty.
        /// </summary>
        public ApplyEditResponse ApplyEdits(string folder, string serviceName, int layerId, ApplyEditObject applyEditObject)
        {
            ApplyEditResponse applyEditResponse = new ApplyEditResponse();
            LayerConfig layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, Constants.API_Type.FeatureServer, layerId);
            // Throws before any session is opened, so a read-only layer never has a connection
            // created for it.
            ValidateCanEdit(layerConfig);
            SessionManager queryModel = new SessionManager();
            ISession session = queryModel.OpenSessionForLayer(layerConfig);
            List<FeatureVM> addResults;
            List<FeatureVM> updateResults;
            // Fills both lists from either a serialized-string request or an already parsed
            // request; an unknown request type throws here.
            GetAddsUpdatesObject(applyEditObject, out addResults, out updateResults);

            if (updateResults != null && updateResults.Count > 0)
            {
                applyEditResponse.updateResults = UpdateFeatures(layerConfig, updateResults, session);
            }

            if (addResults != null && addResults.Count > 0)
            {
                applyEditResponse.addResults = AddFeatures(layerConfig, addResults, session);
            }
            // Deletes are only checked for null, so an empty list still sets deleteResults to an
            // empty list rather than leaving it null.
            if (applyEditObject.deletes != null)
            {
                applyEditResponse.deleteResults = DeleteFeatures(layerConfig, applyEditObject.deletes, session);
            }
            // Flush must come before Dispose so pending saves and deletes reach the database; the
            // history log is written afterwards through the per-request session, not this one.
            session.Flush();
            queryModel.Dispose();
            AutoCommitAndLogEdit(layerConfig, applyEditResponse);
            return applyEditResponse;
        }

        /// <summary>
        /// Skipped entirely for non-versioned layers; otherwise null result lists become empty id
        /// lists so the log always gets three lists.
        /// </summary>
        private void AutoCommitAndLogEdit(LayerConfig layerConfig, ApplyEditResponse applyEditResponse)
        {
            if (!layerConfig.IsVersioned) return;
            LogEditHistory(layerConfig.Id, GetLogItem(applyEditResponse.addResults), GetLogItem(applyEditResponse.updateResults),
                            GetLogItem(applyEditResponse.deleteResults));
        }

        /// <summary>
        /// Example: results for objects 4 and 9 become [4, 9]; a null list becomes an empty list.
        /// </summary>
        private List<int> GetLogItem(List<SuccessModel> successModels)
        {
            if (successModels == null) return new List<int>();
            return successModels.Select(i => i.objectId).ToList();
        }

        /// <summary>
        /// Resolves the acting user's name from the current thread principal, which must be a
        /// ClaimsPrincipal or the cast throws.
        /// </summary>
        public void LogEditHistory(int layerId, List<int> addIds, List<int> updateIds, List<int> deleteIds, DateTime? rollbackDate = null)
        {
            var claims = ((ClaimsPrincipal)Thread.CurrentPrincipal).Claims;
            var userName = claims.FirstOrDefault(c => c.Type == "https://cydetia.io/user_email")?.Value;
            // The email claim wins; only when it is missing is the user id claim used to look the
            // name up, and if neither exists the name stays null.
            if (userName == null)
            {
                var userId = claims.FirstOrDefault(c => c.Type == "https://cydetia.io/user_id")?.Value;
                if (userId != null)
                {
                    // Single throws unless exactly one account has that id.
                    userName = accountService.Users().Single(u => u.Id == userId).UserName;
                }
            }
            var editHistory = new AdminViewModels.EditHistory();
            // Keys are the EditHistory property names, so the row is saved as a dynamic map under
            // the "EditHistory" entity name rather than as a typed object.
            Hashtable logData = new Hashtable();
            logData[nameof(editHistory.UserName)] = userName;
            logData[nameof(editHistory.LayerId)] = layerId;
            // Ids are stored as comma-joined text; for example [4, 9] becomes "4,9" and an empty
            // list becomes an empty string.
            logData[nameof(editHistory.Adds)] = string.Join<int>(",", addIds);
            logData[nameof(editHistory.Updates)] = string.Join<int>(",", updateIds);
            logData[nameof(editHistory.Deletes)] = string.Join<int>(",", deleteIds);
            logData[nameof(editHistory.CreatedAt)] = DateTime.UtcNow;
            logData[nameof(editHistory.RollbackTime)] = rollbackDate;

            // Flushed right away because this runs after the edit session is already disposed.
            ContextPerRequest.GetCurrentSession().Save("EditHistory", logData);
            ContextPerRequest.GetCurrentSession().Flush();
        }

        /// <summary>
        /// Both outputs start null so a missing part of the request stays null and the caller's
        /// count checks skip it.
        /// </summary>
        private static void GetAddsUpdatesObject(ApplyEditObject applyEditObject, out List<FeatureVM> addResults, out List<FeatureVM> updateResults)
        {
            addResults = null;
            updateResults = null;
            // ApplyEdit carries adds and updates as serialized text that must be parsed; null or
            // empty text leaves that output null.
            if (applyEditObject is ApplyEdit)
            {
                ApplyEdit applyEdit = (ApplyEdit)applyEditObject;
                if (!string.IsNullOrEmpty(applyEdit.updates))
                {
                    updateResults = FeatureVMDeserialize.DeserializeFeatureModel(applyEdit.updates);
                }
                if (!string.IsNullOrEmpty(applyEdit.adds))
                {
                    addResults = FeatureVMDeserialize.DeserializeFeatureModel(applyEdit.adds);
                }
            }
            else if (applyEditObject is ApplyEditFeatureServer)
            {
                // The feature-server request already holds parsed lists, which are passed through
                // as they are, null included.
                ApplyEditFeatureServer applyEditFeatureServer = (ApplyEditFeatureServer)applyEditObject;
                updateResults = applyEditFeatureServer.updates;
                addResults = applyEditFeatureServer.adds;
            }
            else
            {
                // Any other request type is rejected with a CustomException.
                throw new CustomException(Core.resources.Messages.FeatureService__getAddsUpdatesObject_Not_valid_type);
            }
        }

        /// <summary>
        /// Accepts exactly one edit per call; the edit's id is used as the layer id, and the single
        /// response echoes it back.
        /// </summary>
        public List<ApplyEditFeatureServerResponse> ApplyEditsFeatureServer(string folder, string serviceName, List<ApplyEditFeatureServer> applyEdits)
        {
            if (applyEdits.Count != 1)
            {
                throw new NotImplementedException(Core.resources.Messages.FeatureService_ApplyEditsFeatureServer_Not_implement_multi_edit);
            }
            ApplyEditFeatureServer edit = applyEdits[0];
            ApplyEditResponse result = ApplyEdits(folder, serviceName, edit.id, edit);
            var queryServiceResult = new List<ApplyEditFeatureServerResponse>(){new ApplyEditFeatureServerResponse(){
                id = edit.id,
                addResults = result.addResults,
                updateResults  = result.updateResults,
                deleteResults = result.deleteResults
            }};
            return queryServiceResult;
        }

        /// <summary>
        /// Loads the feature's attribute row, then fills the layer's popup template with those
        /// values; returns null when no feature has that id.
        /// </summary>
        public AdminViewModels.Popup GetHtmlPopup(string folder, string serviceName, string serverType, int layerId, int featureId)
        {
            var feature = GetFeatureData(folder, serviceName, serverType, layerId, featureId);
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, serverType, layerId);
            if (feature == null) return null;
            var popup = adminService.GetPopup(layerConfig.Id);
            var popupContent = popup.PopupContent;
            popupContent = ReplaceHtmlPopup(popupContent, feature);
            return new AdminViewModels.Popup { PopupType = popup.PopupType, PopupContent = popupContent };
        }

        /// <summary>
        /// Replaces each "[{key}]" placeholder with the HTML-encoded value of that key, or with an
        /// empty string when the value is null. Example: key Name with value "A&amp;B" turns
        /// "[{Name}]" into "A&amp;amp;B". A null or empty template returns an empty string.
        /// </summary>
        public string ReplaceHtmlPopup(string htmlTemplate, Hashtable featureHashTable)
        {
            if (string.IsNullOrEmpty(htmlTemplate)) return string.Empty;

            foreach (object key in featureHashTable.Keys)
            {
                string value = string.Empty;
                if (featureHashTable[key] != null) value = System.Net.WebUtility.HtmlEncode(featureHashTable[key].ToString());
                // The format string's doubled braces yield literal braces, so key Name produces
                // the placeholder "[{Name}]"; placeholders for keys absent from the row stay in
                // the output untouched.
                htmlTemplate = htmlTemplate.Replace(string.Format("[{{{0}}}]", key), value);
            }

            return htmlTemplate;
        }

        /// <summary>
        /// Throws a CustomException for layers whose config does not allow editing.
        /// </summary>
        private static void ValidateCanEdit(LayerConfig layerConfig)
        {
            if (!layerConfig.IsEditable)
            {
                throw new CustomException(Core.resources.Messages.FeatureService__validateCanEdit_This_layer_not_allow_edit);
            }
        }

        /// <summary>
        /// Parses the request's feature text once, then either updates or adds all of it depending
        /// on isUpdate; the other result list stays null.
        /// </summary>
        public ApplyEditResponse AddOrUpdateFeatures(string folder, string serviceName, int layerId, AddOrUpdateFeature addFeature, bool isUpdate = false)
        {
            ApplyEditResponse result = new ApplyEditResponse();
            LayerConfig layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, Constants.API_Type.FeatureServer, layerId);
            ValidateCanEdit(layerConfig);
            SessionManager dataService = new SessionManager();
            ISession session = dataService.OpenSessionForLayer(layerConfig);
            List<FeatureVM> features = FeatureVMDeserialize.DeserializeFeatureModel(addFeature.features);
            if (isUpdate)
            {
                result.updateResults = UpdateFeatures(layerConfig, features, session);
            }
            else
            {
                result.addResults = AddFeatures(layerConfig, features, session);
            }
            session.Flush();
            dataService.Dispose();
            AutoCommitAndLogEdit(layerConfig, result);
            return result;
        }

        /// <summary>
        /// Opens its own session, filters the layer's criteria by the mapped identifier, and
        /// disposes the session before returning the first row as a Hashtable, or null when nothing
        /// matches.
        /// </summary>
        private Hashtable GetFeatureData(string folder, string serviceName, string serverType, int layerId, int featureId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, serverType, layerId);

            SessionManager dataService = new SessionManager();
            ISession session = dataService.OpenSessionForLayer(layerConfig);
            ICriteria dataType = dataService.CreateLayerCriteria(layerConfig, session);
            dataType.Add(Restrictions.Eq(Projections.Id(), featureId));
            IList result = dataType.List();
            dataService.Dispose();
            if (result.Count > 0)
            {
                return (Hashtable)result[0];
            }
            return null;
        }

        /// <summary>
        /// Wraps a found row in a FeatureResult, converting it as GeoJSON when isGeoJson is set; a
        /// missing feature yields an error result with status 400 instead of an exception.
        /// </summary>
        public object GetFeature(string folder, string serviceName, string serverType, int layerId, int featureId, bool isGeoJson)
        {
            LayerConfig layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, serverType, layerId);
            var feature = GetFeatureData(folder, serviceName, serverType, layerId, featureId);
            if (feature != null)
            {
                return new FeatureResult<Feature>(geoJSONConvert.ToFeature(feature, layerConfig, isGeoJson));
            }
            return new ErrorResult2<StatusMessage<int, string>>(new StatusMessage<int, string>(400, Core.resources.Messages.FeatureService_GetFeature_Unable_to_find_feature));
        }

        /// <summary>
        /// Adds features without the editable check, passing hubId so AddFeatures notifies that hub
        /// after committing.
        /// </summary>
        internal ApplyEditResponse InsertFeaturesForHub(LayerConfig layerConfig, List<FeatureVM> features, string hubId)
        {
            ApplyEditResponse result = new ApplyEditResponse();
            SessionManager sessionManager = new SessionManager();
            ISession session = sessionManager.OpenSessionForLayer(layerConfig);
            result.addResults = AddFeatures(layerConfig, features, session, hubId);
            session.Flush();
            sessionManager.Dispose();
            AutoCommitAndLogEdit(layerConfig, result);
            return result;
        }

        /// <summary>
        /// Takes the ids as comma-separated text; for example "3, 7" becomes [3, 7]. An empty or
        /// non-numeric entry makes int.Parse throw.
        /// </summary>
        public ApplyEditResponse DeleteFeatures(string folder, string serviceName, int layerId, DeleteFeature deleteFeature)
        {
            ApplyEditResponse result = new ApplyEditResponse();
            LayerConfig layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, Constants.API_Type.FeatureServer, layerId);
            ValidateCanEdit(layerConfig);
            SessionManager dataService = new SessionManager();
            ISession session = dataService.OpenSessionForLayer(layerConfig);
            result.deleteResults = DeleteFeatures(layerConfig, deleteFeature.objectIds.Split(',').Select(o => int.Parse(o.Trim())).ToList(), session);
            session.Flush();
            dataService.Dispose();
            AutoCommitAndLogEdit(layerConfig, result);
            return result;
        }

        /// <summary>
        /// Looks each id up separately and requires exactly one match, throwing on the first id
        /// that has none or several; ids are processed and results appended in input order.
        /// </summary>
        private List<SuccessModel> DeleteFeatures(LayerConfig layerConfig, List<int> deleteIds, ISession session)
        {
            List<SuccessModel> result = new List<SuccessModel>() { };
            foreach (var id in deleteIds)
            {
                ICriteria dataType = dataService.CreateLayerCriteria(layerConfig, session);
                dataType.Add(Restrictions.Eq(layerConfig.IdField, id));
                IList items = dataType.List();
                if (items.Count != 1)
                {
                    throw new CustomException(Core.resources.Messages.FeatureService__delete_Cannot_find_item_in_database);
                }
                session.Delete(items[0]);
                result.Add(new SuccessModel(id));
                // Built once per id and shared by every enabled provider for that delete.
                Hashtable eventData = new Hashtable() { { "DeleteIds", new IdValue<int>(id) } };

                if (layerConfig.SignalRIsDeleteEventEnabled)
                {
                    signalRevent.EmitEvent(layerConfig.Id, Constants.Event.Feature_deleted, eventData);
                }
                if (layerConfig.PubNubIsDeleteEventEnabled)
                {
                    pubnubEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_deleted, eventData);
                }
                if (layerConfig.AzureIsDeleteEventEnabled)
                {
                    azureEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_deleted, eventData);
                }
            }
            return result;
        }

        /// <summary>
        /// Loads all requested rows in one query, then writes back only rows that were found, so
        /// requested ids with no matching row are silently absent from the results.
        /// </summary>
        private List<SuccessModel> UpdateFeatures(LayerConfig layerConfig, List<FeatureVM> updates, ISession session)
        {
            List<SuccessModel> result = new List<SuccessModel>();
            Dictionary<int, FeatureVM> featurePaireds;
            IList existFeatures;
            ValidateUpdate(layerConfig, updates, out featurePaireds, out existFeatures, session);
            ServiceConfig serviceConfig = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, true);
            // Iterates the rows the database returned, not the request list, so result order
            // follows the query.
            foreach (Hashtable item in existFeatures)
            {
                var itemId = (int)item[layerConfig.IdField];
                FeatureVM feature = featurePaireds[itemId];
                // A null geometry leaves the stored shape as it is and only attributes change.
                if (feature.geometry != null)
                {
                    GeometryBase g = feature.DeserializeGeometry();
                    IGeometry geometry = ConvertNetTopologySuiteGeometry(g, serviceConfig.SpatialReference);
                    // A geometry that cannot be converted, or stays invalid after a zero buffer,
                    // skips the whole feature: its attributes are not written and no success is
                    // reported for it.
                    if (geometry == null) continue;
                    if (!geometry.IsValid)
                    {
                        geometry = geometry.Buffer(0);
                        if (!geometry.IsValid) continue;
                    }

                    // The extent is widened only after the repaired geometry is stored, so extents
                    // always reflect saved shapes.
                    item[layerConfig.GeoField] = geometry;
                    UpdateExtentIfNeeded(layerConfig, geometry);
                }
                AssignAttributes(layerConfig, item, feature);
                UpdateTimeExtent(layerConfig, feature);
                session.SaveOrUpdate(item);

                // The payload is only built when at least one provider is enabled for updates, and
                // it reflects the row after its attributes were assigned.
                if (layerConfig.SignalRIsUpdateEventEnabled || layerConfig.PubNubIsUpdateEventEnabled || layerConfig.AzureIsUpdateEventEnabled)
                {
                    Hashtable newValues = TransformGeoField(layerConfig.GeoField, item);

                    if (layerConfig.SignalRIsUpdateEventEnabled)
                    {
                        signalRevent.EmitEvent(layerConfig.Id, Constants.Event.Feature_updated, newValues);
                    }
                    if (layerConfig.PubNubIsUpdateEventEnabled)
                    {
                        pubnubEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_updated, newValues);
                    }
                    if (layerConfig.AzureIsUpdateEventEnabled)
                    {
                        azureEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_updated, newValues);
                    }
                }
                result.Add(new SuccessModel(itemId));
            }
            return result;
        }

        /// <summary>
        /// Only runs for time-enabled layers. It reads the time field (named through TimeFieldId)
        /// from the edit's attributes and expects a millisecond value. It widens the layer's
        /// MinDate or MaxDate and saves the layer only when either changed.
        /// </summary>
        private void UpdateTimeExtent(LayerConfig layerConfig, FeatureVM feature)
        {
            if (!layerConfig.IsSupportTime) return;
            // Single throws unless exactly one field has the layer's TimeFieldId.
            var timeFieldName = layerConfig.Fields.Single(f => f.Id == layerConfig.TimeFieldId).Name;
            if (feature.attributes[timeFieldName] == null) return;
            // The attribute is parsed as a double from its string form, so a non-numeric value
            // throws FormatException.
            var timeValue = UnixTimeConverter.ToUnixSeconds(UnixTimeConverter.FromUnixMilliseconds(double.Parse(feature.attributes[timeFieldName].ToString())));
            var needUpdate = false;
            if (timeValue < layerConfig.MinDate)
            {
                layerConfig.MinDate = timeValue;
                needUpdate = true;
            }
            if (timeValue > layerConfig.MaxDate)
            {
                layerConfig.MaxDate = timeValue;
                needUpdate = true;
            }
            if (needUpdate) adminService.UpdateTimeExtent(layerConfig);
        }

        /// <summary>
        /// Computes the geometry's bounding box from its coordinates and grows the layer extent on
        /// each side that falls outside it. Example: layer x range 0..100 and a point at x 120 sets
        /// xmax to 120. A geometry with no coordinates makes Min throw.
        /// </summary>
        private void UpdateExtentIfNeeded(LayerConfig layerConfig, IGeometry geometry)
        {
            bool needUpdate = false;
            var xvalues = geometry.Coordinates.Select(c => c.X);
            var newXmin = xvalues.Min();
            var newXmax = xvalues.Max();
            var yvalues = geometry.Coordinates.Select(c => c.Y);
            var newYmin = yvalues.Min();
            var newYmax = yvalues.Max();
            if (newXmin < layerConfig.Extent.xmin)
            {
                layerConfig.Extent.xmin = newXmin;
                needUpdate = true;
            }
            if (newXmax > layerConfig.Extent.xmax)
            {
                layerConfig.Extent.xmax = newXmax;
                needUpdate = true;
            }
            if (newYmin < layerConfig.Extent.ymin)
            {
                layerConfig.Extent.ymin = newYmin;
                needUpdate = true;
            }
            if (newYmax > layerConfig.Extent.ymax)
            {
                layerConfig.Extent.ymax = newYmax;
                needUpdate = true;
            }
            // When the layer extent grew, it is saved and the service's full extent is widened to
            // contain it. If the layer's UIId is 0, the service's initial extent is set to this
            // layer's extent object.
            if (needUpdate)
            {
                adminService.UpdateLayerExtent(layerConfig.Id, layerConfig.Extent);
                ServiceConfig service = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, includeStopped: false);
                if (layerConfig.UIId == 0) service.InitialExtent = layerConfig.Extent;
                if (layerConfig.Extent.xmin < service.FullExtent.xmin) service.FullExtent.xmin = layerConfig.Extent.xmin;
                if (layerConfig.Extent.xmax > service.FullExtent.xmax) service.FullExtent.xmax = layerConfig.Extent.xmax;
                if (layerConfig.Extent.ymin < service.FullExtent.ymin) service.FullExtent.ymin = layerConfig.Extent.ymin;
                if (layerConfig.Extent.ymax > service.FullExtent.ymax) service.FullExtent.ymax = layerConfig.Extent.ymax;
            }
        }

        /// <summary>
        /// Builds an event payload: the geometry is converted with the database-to-web-mercator
        /// transformation, tagged as "Feature", and the remaining attributes are stored under a
        /// third key.
        /// </summary>
        private Hashtable TransformGeoField(string geoField, Hashtable item)
        {
            GeometryTransformer transformer = GeometryTypeMapper.GetHandlerForGeometry((NetTopologySuite.Geometries.Geometry)item[geoField]);
            Hashtable result = new Hashtable();
            // Works on a shallow copy so removing the geometry key does not alter the row the
            // session is tracking.
            Hashtable attributes = (Hashtable)item.Clone();
            attributes.Remove(geoField);
            result.Add("geometry", transformer.ToReturnGeometry((NetTopologySuite.Geometries.Geometry)item[geoField], 4326, transformFromDatabaseToWebmercator, true, null, true));
            result.Add("type", "Feature");
            result.Add("DeleteIds", attributes);
            return result;
        }

        /// <summary>
        /// Copies every incoming attribute onto the row except the geometry and id fields, so a
        /// client cannot overwrite either through attributes.
        /// </summary>
        private void AssignAttributes(LayerConfig layerConfig, Hashtable item, FeatureVM feature)
        {
            foreach (var key in feature.attributes.Keys)
            {
                if (key.ToString() == layerConfig.GeoField || key.ToString() == layerConfig.IdField)
                {
                    continue;
                }
                object newValue = feature.attributes[key];
                // Date fields arriving as something other than DateTime are read as milliseconds
                // and converted. Fields not found in the layer config are copied unchanged.
                // SingleOrDefault throws if two fields share the name.
                if (layerConfig.Fields.SingleOrDefault(f => f.Name == (string)key)?.Type == Models.Field.FieldType.Date && feature.attributes[key] != null && !(feature.attributes[key] is DateTime))
                {
                    newValue = UnixTimeConverter.FromUnixMilliseconds(double.Parse(feature.attributes[key].ToString()));
                }
                item[key] = newValue;
            }
        }

        /// <summary>
        /// Validate that item exist
        /// </summary>
        private void ValidateUpdate(LayerConfig layerConfig, List<FeatureVM> updates, out Dictionary<int, FeatureVM> featurePaireds, out IList existFeatures, ISession session)
        {
            // Builds the id-to-request map used by UpdateFeatures and fetches every matching row
            // in one IN query.
            ICriteria dataType = dataService.CreateLayerCriteria(layerConfig, session);
            List<int> ids = new List<int>();
            featurePaireds = new Dictionary<int, FeatureVM>();
            foreach (FeatureVM feature in updates)
            {
                // The id attribute must be boxed as a long or the cast throws. Masking keeps the
                // low 32 bits; for example 4294967297 becomes 1.
                int id = (int)(((long)feature.attributes[layerConfig.IdField]) & 0XFFFFFFFF);
                ids.Add(id);
                // Dictionary.Add throws if the same id appears twice in one request.
                featurePaireds.Add(id, feature);
            }
            existFeatures = dataType.Add(Restrictions.InG(layerConfig.IdField, ids)).List();
        }

        /// <summary>
        /// Saves all features inside one transaction with batching. Features whose geometry is
        /// missing, unconvertible or still invalid after a zero buffer are skipped and get no
        /// result entry.
        /// </summary>
        private List<SuccessModel> AddFeatures(LayerConfig layerConfig, List<FeatureVM> addResults, ISession session, string hubId = null)
        {
            var transaction = session.BeginTransaction();
            session.SetBatchSize(1000);
            List<SuccessModel> result = new List<SuccessModel>();
            ServiceConfig serviceConfig = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId, true);
            foreach (FeatureVM feature in addResults)
            {
                GeometryBase g = feature.DeserializeGeometry();
                IGeometry geometry = ConvertNetTopologySuiteGeometry(g, serviceConfig.SpatialReference);
                if (geometry == null) continue;
                if (!geometry.IsValid)
                {
                    geometry = geometry.Buffer(0);
                    if (!geometry.IsValid)
                        continue;
                }
                // The row starts with only the geometry, and AssignAttributes adds the rest; the
                // row is saved under the layer's name as the entity name.
                Hashtable item = new Hashtable() { { layerConfig.GeoField, geometry } };
                AssignAttributes(layerConfig, item, feature);
                session.Save(layerConfig.Name, item);
                // Reads the id from the row after Save, which relies on the save having filled the
                // id field.
                result.Add(new SuccessModel((int)item[layerConfig.IdField]));
                UpdateExtentIfNeeded(layerConfig, geometry);
                UpdateTimeExtent(layerConfig, feature);
                if (layerConfig.SignalRIsAddEventEnabled || layerConfig.PubNubIsAddEventEnabled || layerConfig.AzureIsAddEventEnabled)
                {
                    Hashtable emitedValue = TransformGeoField(layerConfig.GeoField, item);

                    if (layerConfig.SignalRIsAddEventEnabled)
                    {
                        signalRevent.EmitEvent(layerConfig.Id, Constants.Event.Feature_added, emitedValue);
                    }
                    if (layerConfig.PubNubIsAddEventEnabled)
                    {
                        pubnubEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_added, emitedValue);
                    }
                    if (layerConfig.AzureIsAddEventEnabled)
                    {
                        azureEvent.EmitEvent(layerConfig.Id, Constants.Event.Feature_added, emitedValue);
                    }
                }
            }
            // The commit comes before Clear, and Clear then detaches every saved row so later work
            // on this session starts empty.
            transaction.Commit();
            session.Clear();
            // The hub is told the size of the input list, which includes any features skipped
            // above.
            if (!string.IsNullOrEmpty(hubId))
            {
                dynamic hub = HubHelper.GetCurrentHub(hubId);
                hub.UpdatedFeature(addResults.Count);
            }
            return result;
        }

        /// <summary>
        /// Converts a parsed geometry into a NetTopologySuite geometry in the target spatial
        /// reference and stamps that reference as its SRID; a null input returns null.
        /// </summary>
        private NetTopologySuite.Geometries.Geometry ConvertNetTopologySuiteGeometry(GeometryBase geometryBase, int targetWkid)
        {
            if (geometryBase == null) return null;
            CoordinateTransformation transfomer = null;
            int geoWkid = ((WkidBasedSpatialReference)geometryBase.spatialReference).wkid;
            // A wkid of 0 or one equal to the target means no reprojection; otherwise both ids
            // must be present in the lookup. The spatial reference must be wkid-based or the cast
            // throws.
            if (geoWkid != 0 && geoWkid != targetWkid)
            {
                transfomer = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[geoWkid], Singleton.Lookup[targetWkid]);
            }
            // The handler is chosen from the geometry's type; the extra flag is set only when the
            // target wkid is 4326.
            GeometryTransformer helper = GeometryTypeMapper.GetHandler(geometryBase);
            bool needTransformToDatabase = targetWkid == 4326;
            NetTopologySuite.Geometries.Geometry result = helper.ToGeometry(geometryBase, targetWkid, transfomer, needTransformToDatabase);
            result.SRID = targetWkid;
            return result;
        }

        #endregion Edit function
    }
}
