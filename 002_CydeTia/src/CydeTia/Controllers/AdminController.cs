/*
 * Exposes the admin JSON API for a catalog of folders, services and layers, plus their database
 * connections, popups, event-publishing flags and stored key/value settings. Each action hands its
 * work to one of the collaborator objects built in the constructor, or to the static
 * ServiceLayerHelpers lookups, and wraps the result in an anonymous object that MVC serializes to
 * JSON. Every try block catches only UnsupportedServerException and turns it into an { IsError =
 * true, Error = message } payload, so clients must inspect IsError rather than the HTTP status.
 * Any other exception type escapes the action. GET actions pass JsonRequestBehavior.AllowGet
 * because MVC's Json result rejects GET requests without it.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Collections.Generic;
using System.Linq;

using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using CydeTia.Configs;

using Admin.Layers;
using App.Errors;
using App.Layers;
using EnumDescriptions;
using ServerHelper = CydeTia.Core.ServerHelper;
using IdentityAuth;
using Licensing3;
using ServiceLayerManagement;
using SettingsAccess;
using TileRendering;

namespace CydeTia.Controllers
{
    /// <summary>
    /// AdminAuthorize applies to every action below, and RoutePrefix is joined with each Route
    /// attribute, so GetRelatedTables is reached at Admin/GetRelatedTables.
    /// </summary>
    [AdminAuthorize]
    [RoutePrefix("Admin")]
    public class AdminController : Controller
    {
        /// <summary>
        /// Catalog manager behind most reads and writes of folders, services, layers, origin
        /// domains, popups, layer settings and caches.
        /// </summary>
        internal CatalogManager DataService;
        /// <summary>
        /// Builds the PopupType option list that GetPopupContent returns alongside the popup.
        /// </summary>
        internal EnumHelper EnumLister;
        /// <summary>
        /// Set in the constructor, but none of the actions shown here call it.
        /// </summary>
        internal TileCacheRenderer AuxiliaryService;
        /// <summary>
        /// Used only by UploadShapeFile to store an uploaded file and report the tables it
        /// produced.
        /// </summary>
        internal LayerImporter ShapeFileImporter;
        /// <summary>
        /// Used only by UploadLicense.
        /// </summary>
        private LicenseGate LicenseService;
        /// <summary>
        /// Used only by GenerateAPIAccessToken to trade client credentials for an access token.
        /// </summary>
        private IdentityTokenClient TokenClient;
        /// <summary>
        /// Key/value settings store read and written by name, for example "IsAdmin",
        /// "IsCatalogDisabled", "Tenant", "AppId" and the event-provider keys.
        /// </summary>
        private SettingsStore Settings;

        /// <summary>
        /// Creates a new instance of every collaborator for each controller instance. With the
        /// default MVC controller factory that means one set per request, so this class shares no
        /// collaborator state between requests.
        /// </summary>
        public AdminController()
        {
            DataService = new CatalogManager();
            EnumLister = new EnumHelper();
            AuxiliaryService = new TileCacheRenderer();
            ShapeFileImporter = new LayerImporter();
            LicenseService = new LicenseGate();
            TokenClient = new IdentityTokenClient();
            Settings = new SettingsStore();
        }

        #region Login
        [Route("RequireLogin")]
        [HttpGet]
        public ActionResult RequireLogin()
        {
            // Returns the localized access-required text as a bare JSON string over GET. It is not
            // wrapped in the IsError envelope the other actions use.
            return Json(Resources.ValidationMessages.AccessRequired, JsonRequestBehavior.AllowGet);
        }

        #endregion

        #region GetRelatedTables

        /// <summary>
        /// Returns two lists for a layer: the tables the catalog reports for it, and one TableInfo
        /// per relationship configured on the layer.
        /// </summary>
        [Route("GetRelatedTables")]
        [HttpGet]
        public ActionResult GetRelatedTables(int layerId)
        {
            try
            {
                // Table details come from the catalog manager, while relationship names below come
                // from the stored layer configuration. The two sources are read independently.
                List<TableInfo> tableInfos = DataService.GetTables(layerId);
                List<TableInfo> relationshipTableInfos = new List<TableInfo>();

                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);

                // With no relationships configured, RelationshipTableInfos is serialized as an
                // empty array rather than null.
                if (layerConfig.Relationships != null)
                {
                    foreach (var relationship in layerConfig.Relationships)
                    {
                        // Only Name is filled in. Any other TableInfo members keep their default
                        // values in the response.
                        relationshipTableInfos.Add(new TableInfo() { Name = relationship.Name });
                    }
                }

                object result = new
                {
                    TableInfos = tableInfos,
                    RelationshipTableInfos = relationshipTableInfos
                };
                return Json(result, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region SaveRelatedTables

        /// <summary>
        /// relatetionShips arrives as one raw string and is passed unchanged to the catalog
        /// manager, which interprets it.
        /// </summary>
        [Route("SaveRelatedTables")]
        [HttpPost]
        public ActionResult SaveRelatedTables(int layerId, string relatetionShips)
        {
            try
            {
                DataService.UpdateRelationships(layerId, relatetionShips);
                // Success returns an empty object instead of IsError = false, so a client can only
                // detect failure by the presence of IsError.
                return Json(new { });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region GetBreadcrumb
        /// <summary>
        /// Both values are bound from URL segments, so a request to Admin/GetBreadcrumb/Layer/5
        /// asks for the breadcrumb of layer 5.
        /// </summary>
        [Route("GetBreadcrumb/{metadataType}/{metadataId}")]
        [HttpGet]
        public ActionResult GetBreadcrumb(MetadataType metadataType, int metadataId)
        {
            try
            {
                // Stays null for any MetadataType other than Layer, Service or Folder, and is then
                // serialized as Breadcrumb: null.
                List<object> breadcrumb = null;

                if (metadataType == MetadataType.Layer)
                {
                    breadcrumb = ServiceLayerHelpers.GetLayerMetadata(metadataId);
                }
                else if (metadataType == MetadataType.Service)
                {
                    breadcrumb = ServiceLayerHelpers.GetServiceMetadata(metadataId);
                }
                else if (metadataType == MetadataType.Folder)
                {
                    breadcrumb = ServiceLayerHelpers.GetFolderMetadata(metadataId);
                }

                return Json(new { Breadcrumb = breadcrumb }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GenerateAPIAccessToken
        /// <summary>
        /// Has no try/catch, so a failure in the token request surfaces as an unhandled exception
        /// rather than an IsError payload.
        /// </summary>
        [Route("GenerateAPIAccessToken")]
        [HttpPost]
        public ActionResult GenerateAPIAccessToken(string clientId, string clientSecret)
        {
            var tokenResponse = TokenClient.RequestClientToken(clientId, clientSecret);
            // Only the AccessToken member of the token response reaches the client.
            return Json(new { AccessToken = tokenResponse.AccessToken });
        }
        #endregion

        #region ListDatabases

        /// <summary>
        /// The connection details come from the posted form or JSON body through model binding, not
        /// from a stored service.
        /// </summary>
        [Route("ListDatabases")]
        [HttpPost]
        public ActionResult ListDatabases(ConnectionInfo connectionInfo)
        {
            try
            {
                // The catalog manager connects with the posted details and lists the databases it
                // finds there.
                List<DatabaseInfo> databaseInfos = DataService.GetDatabases(connectionInfo);
                return Json(new { DatabaseInfos = databaseInfos });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region Layers

        /// <summary>
        /// Returns whatever object the catalog manager builds for the layer list, without shaping
        /// it further.
        /// </summary>
        [Route("Layers")]
        [HttpGet]
        public ActionResult Layers()
        {
            try
            {
                object layerIds = DataService.GetLayersAsObject();
                return Json(new { LayerIds = layerIds }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region ListTables

        /// <summary>
        /// Only a service id is posted. The connection is rebuilt from the stored service
        /// configuration, so the client never supplies credentials for this call.
        /// </summary>
        [Route("ListTables")]
        [HttpPost]
        public ActionResult ListTables(int serviceId)
        {
            try
            {
                var serviceConfig = ServiceLayerHelpers.GetServiceById(serviceId);
                var connection = serviceConfig.Connection;
                // The stored password is kept encrypted and decrypted here just before the
                // ConnectionInfo is built for the catalog call.
                var password = connection.GetDecryptedPassword();
                ConnectionInfo connectionInfo = new ConnectionInfo()
                {
                    DatabaseName = connection.DatabaseName,
                    Password = password,
                    ServerName = connection.Name,
                    UserName = connection.UserName
                };
                var tableInfos = DataService.ListTables(connectionInfo);
                return Json(new { TableInfos = tableInfos });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region GenerateHibernateConfig
        /// <summary>
        /// Creates a layer for a service and returns its new configuration.
        /// </summary>
        [Route("GenerateHibernateConfig")]
        [HttpPost]
        public ActionResult GenerateHibernateConfig(ConnectionInfo connectionInfo, int serviceId, string layerName, bool isODataEnabled)
        {
            try
            {
                // RemoveMatches runs before the emptiness check at the if below, so a name left
                // empty by sanitizing is rejected the same way as a blank input.
                layerName = ServerHelper.RemoveMatches(layerName);
                var serviceConfig = ServiceLayerHelpers.GetServiceById(serviceId);
                var connection = serviceConfig.Connection;
                // The server, database, user and password posted by the client are overwritten
                // with the stored service's values. Any other posted ConnectionInfo members are
                // kept as sent.
                connectionInfo.ServerName = connection.Name;
                connectionInfo.DatabaseName = connection.DatabaseName;
                connectionInfo.UserName = connection.UserName;
                connectionInfo.Password = connection.GetDecryptedPassword();

                if (string.IsNullOrEmpty(layerName))
                {
                    // Thrown inside the try, so the catch below turns it into the usual IsError
                    // payload with this message.
                    throw new UnsupportedServerException("Please input target layer name");
                }

                // Receives the sanitized name and the rebuilt connection, and returns the created
                // layer's configuration.
                LayerConfig layerConfig = DataService.CreateLayer(connectionInfo, serviceId, layerName, isODataEnabled);
                return Json(new { IsError = false, LayerConfig = layerConfig });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region GetMetadataTree
        /// <summary>
        /// Loads all folders, services and layers as three flat lists. GetMetadataTree nests them
        /// itself.
        /// </summary>
        private void GetMetadataFromDatabase(out List<Folder> folders, out List<Service> services, out List<Layer> layers)
        {
            folders = DataService.GetFolders();
            services = DataService.GetServices();
            layers = DataService.GetLayers();
        }

        /// <summary>
        /// Builds a folder → service → layer tree. Layer nodes are built first so service nodes can
        /// pick from them, and service nodes before folder nodes for the same reason. A service
        /// whose FolderId matches no folder, or a layer whose ServiceId matches no service, is left
        /// out of the returned tree. Example: folder 1 holds services 10 and 11, and layers 100 and
        /// 101 have ServiceId 10 and 11. The result is folder 1 containing service 10 with layer
        /// 100, and service 11 with layer 101.
        /// </summary>
        [Route("GetMetadataTree")]
        [AcceptVerbs("GET", "POST")]
        public ActionResult GetMetadataTree()
        {
            try
            {
                List<Folder> folders;
                List<Service> services;
                List<Layer> layers;
                GetMetadataFromDatabase(out folders, out services, out layers);

                var folderTreeNodes = new List<TreeNode>();
                var serviceTreeNodes = new List<TreeNode>();
                var layerTreeNodes = new List<TreeNode>();

                foreach (var l in layers)
                {
                    // Copies the layer flags the admin tree needs, including disabled state and
                    // time-field support, into a LayerTreeNode.
                    layerTreeNodes.Add(new LayerTreeNode()
                    {
                        Id = l.Id,
                        Name = l.Name,
                        IsEditable = l.IsEditable,
                        IsODataEnabled = l.IsODataEnabled,
                        HasAttachments = l.HasAttachments,
                        IsSupportTime = l.IsSupportTime,
                        TimeFieldId = l.TimeFieldId,
                        IsDisabled = l.IsDisabled,
                        Type = l.Type
                    });
                }

                foreach (var service in services)
                {
                    // For each service, scans all layers for matching ServiceId. The nodes
                    // attached are the same LayerTreeNode objects built above, not copies.
                    var currentServiceLayerIds = layers.Where(l => l.ServiceId == service.Id).Select(l => l.Id).ToList();
                    serviceTreeNodes.Add(new ServiceTreeNode
                    {
                        Id = service.Id,
                        Name = service.Name,
                        ServiceType = service.ServiceType,
                        Nodes = layerTreeNodes.Where(l => currentServiceLayerIds.Contains(l.Id)).ToList(),
                        IsDisabled = service.IsDisabled
                    });
                }

                foreach (var folder in folders)
                {
                    // Same pattern one level up: picks the ids of services whose FolderId equals
                    // this folder, then attaches their already-built service nodes.
                    var folderServiceIds = services.Where(f => f.FolderId == folder.Id).Select(f => f.Id).ToList();
                    folderTreeNodes.Add(new FolderTreeNode
                    {
                        Id = folder.Id,
                        Name = folder.Name,
                        Nodes = serviceTreeNodes.Where(s => folderServiceIds.Contains(s.Id)).ToList()
                     });
                }

                // bool.Parse accepts only "true" or "false", ignoring case and surrounding spaces.
                // A missing or other value throws FormatException, which is not the exception type
                // this catch handles.
                return Json(new { MetadataTree = folderTreeNodes, IsAdmin = bool.Parse(Settings.GetSetting("IsAdmin")) }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        } 
        #endregion

        #region Post a folder
        /// <summary>
        /// Creates the folder when Id is 0, otherwise updates the existing one. The stored or
        /// updated folder is echoed back.
        /// </summary>
        [Route("PostFolder")]
        [HttpPost]
        public ActionResult PostFolder(Folder folder)
        {
            ActionResult result;
            if (ModelState.IsValid)
            {
                try
                {
                    // The name is sanitized before both the create and the update path, so stored
                    // folder names never keep what RemoveMatches strips.
                    folder.Name = ServerHelper.RemoveMatches(folder.Name);
                    if (folder.Id == 0)
                    {
                        //Create
                        folder = DataService.AddFolder(folder);
                    }
                    else
                    {
                        //Update
                        folder = DataService.UpdateFolder(folder);
                    }
                    // Returns the folder the catalog manager hands back, which for a create should
                    // carry the newly assigned Id.
                    result = Json(new { Folder = folder });
                }
                catch (UnsupportedServerException ex)
                {
                    result = Json(new { IsError = true, Error = ex.Message });
                }
            }
            else
            {
                // Joins every model-binding and validation message with ", ", so errors "A" and
                // "B" are reported as "A, B".
                return Json(new { IsError = true, Error = string.Join(", ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList()) });
            }
            return result;
        }
        #endregion

        #region PostOriginDomain

        /// <summary>
        /// Creates an origin domain when Id is 0, otherwise updates it. The URI check is added to
        /// ModelState, so it fails the same way as binding errors.
        /// </summary>
        [Route("PostOriginDomain")]
        [HttpPost]
        public ActionResult PostOriginDomain(OriginDomain originDomain)
        {
            if (!Uri.IsWellFormedUriString(originDomain.Name, UriKind.Absolute))
            {
                ModelState.AddModelError("Name", "Please type in the full URI(including HTTP/HTTPS protocal).");
            }

            ActionResult result;
            if (ModelState.IsValid)
            {
                try
                {
                    if (originDomain.Id == 0)
                    {
                        //Create
                        originDomain = DataService.AddOriginDomain(originDomain);
                    }
                    else
                    {
                        //Update
                        originDomain = DataService.UpdateOriginDomain(originDomain);
                    }
                    // Echoes the domain returned by the catalog manager, not the posted object.
                    result = Json(new { OriginDomain = originDomain });
                }
                catch (UnsupportedServerException ex)
                {
                    result = Json(new { IsError = true, Error = ex.Message });
                }
            }
            else
            {
                // Same joined-message format as PostFolder, and it includes the URI error added
                // above.
                return Json(new { IsError = true, Error = string.Join(", ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList()) });
            }
            return result;
        }
        #endregion

        #region ListDomains
        [Route("ListDomains")]
        [HttpGet]
        public ActionResult ListDomains()
        {
            try
            {
                // Returns every stored origin domain with no filtering or paging.
                var originDomains = DataService.GetOriginDomains();
                return Json(new { OriginDomains = originDomains }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GetOtherSetting
        /// <summary>
        /// Reports whether the catalog is disabled, treating a missing setting as not disabled.
        /// </summary>
        [Route("GetOtherSetting")]
        [HttpGet]
        public ActionResult GetOtherSetting()
        {
            try
            {
                string isCatalogDisabledValue = Settings.GetSetting("IsCatalogDisabled");
                if (string.IsNullOrEmpty(isCatalogDisabledValue))
                {
                    // false.ToString() yields "False", which bool.Parse below accepts. A stored
                    // value other than a boolean string still makes bool.Parse throw, and that
                    // exception is outside this catch.
                    isCatalogDisabledValue = false.ToString();
                }
                var isCatalogDisabled = bool.Parse(isCatalogDisabledValue);
                return Json(new { IsCatalogDisabled = isCatalogDisabled }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GetAzureAdSetting
        [Route("GetAzureAdSetting")]
        [HttpGet]
        public ActionResult GetAzureAdSetting()
        {
            try
            {
                // Assembles the two stored values into the model that UpdateAzureAdSetting
                // accepts, so a client can post it back after editing.
                var azureAdSetting = new AzureAdSetting();
                azureAdSetting.Tenant = Settings.GetSetting("Tenant");
                azureAdSetting.AppId = Settings.GetSetting("AppId");
                return Json(new { AzureAdSetting = azureAdSetting }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region Post a Service
        /// <summary>
        /// Creates the service when Id is 0, otherwise updates it. Unlike PostFolder, there is no
        /// ModelState check.
        /// </summary>
        [Route("PostService")]
        [HttpPost]
        public ActionResult PostService(Service service)
        {
            try
            {
                service.Name = ServerHelper.RemoveMatches(service.Name);

                if (service.Id == 0)
                {
                    service = DataService.AddService(service);
                }
                else
                {
                    service = DataService.UpdateService(service);
                }
                // Re-reads the full service configuration by the Id of the returned service. For a
                // create this depends on AddService returning the service with its new Id filled
                // in.
                var serviceConfig = ServiceLayerHelpers.GetServiceById(service.Id);
                return Json(new { ServiceConfig = serviceConfig });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UpdateLayerTimeFieldId
        /// <summary>
        /// Records which field of the layer serves as its time field. Both ids are passed through
        /// without checks here.
        /// </summary>
        [Route("UpdateLayerTimeFieldId")]
        [HttpPost]
        public ActionResult UpdateLayerTimeFieldId(int layerId, int timeFieldId)
        {
            try
            {
                // Success is reported as IsError = false. The updated layer is not returned, so a
                // client has to reload it.
                DataService.SetTimeField(layerId, timeFieldId);
                return Json(new { IsError = false });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// type tells the catalog manager which kind of metadata record id refers to.
        /// </summary>
        [Route("DeleteMetadata")]
        [HttpPost]
        public ActionResult DeleteMetadata(int id, MetadataType type)
        {
            try
            {
                // The delete runs directly, with no existence check in this action.
                DataService.DeleteMetadata(id, type);
                return Json(new { IsError = false });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region Clear Cache
        /// <summary>
        /// Clears the cache kept for one service, identified only by id.
        /// </summary>
        [Route("ClearCache")]
        [HttpPost]
        public ActionResult ClearCache(int serviceId)
        {
            try
            {
                DataService.ClearServiceCache(serviceId);
                return Json(new { IsError = false });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UploadShapeFile
        /// <summary>
        /// Validates the posted upload, then passes the file to the layer importer and returns the
        /// table information it reports.
        /// </summary>
        [Route("UploadShapeFile")]
        [HttpPost]
        public ActionResult UploadShapeFile(string tableName, HttpPostedFileBase file)
        {
            try
            {
                // The file is checked before the table name, so a request missing both reports
                // only the file message.
                if (file == null)
                {
                        throw new UnsupportedServerException("Please browse a zipped shapefile.");
                }

                if(string.IsNullOrEmpty(tableName))
                {
                    throw new UnsupportedServerException("Please input the table name.");
                }

                tableName = ServerHelper.RemoveMatches(tableName);

                // The importer receives only the posted file, and its returned table infos are
                // sent back unchanged.
                var tableInfos = ShapeFileImporter.SaveUpload(file);


                return Json(new { IsError = false, TableInfos = tableInfos });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UploadLicense
        /// <summary>
        /// Passes a posted file to the license gate and returns the license details it produces.
        /// </summary>
        [Route("UploadLicense")]
        [HttpPost]
        public ActionResult UploadLicense(HttpPostedFileBase file)
        {
            try
            {
                if (file == null)
                {
                        throw new UnsupportedServerException("Please browse a zipped shapefile.");
                }

                // Any UnsupportedServerException from the license gate is reported through the
                // IsError payload like the validation error above.
                var licenseInfo = LicenseService.UploadLicenseFile(file);


                return Json(new { IsError = false, LicenseInfo = licenseInfo });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UpdateIsCatalogDisabled
        /// <summary>
        /// Stores the flag as "True" or "False", the same strings GetOtherSetting parses back.
        /// </summary>
        [Route("UpdateIsCatalogDisabled")]
        [HttpPost]
        public ActionResult UpdateIsCatalogDisabled(bool isCatalogDisabled)
        {
            try
            {
                // Written immediately to the settings store. No model validation runs because the
                // value is a plain bound bool.
                Settings.SetSetting("IsCatalogDisabled", isCatalogDisabled.ToString());
                return Json(new { IsError = false });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UpdateAzureAdSetting
        /// <summary>
        /// Saves the two sign-in settings and returns what was stored.
        /// </summary>
        [Route("UpdateAzureAdSetting")]
        [HttpPost]
        public ActionResult UpdateAzureAdSetting(AzureAdSetting azureAdSetting)
        {
            ActionResult result;
            if (ModelState.IsValid)
            {
                try
                {
                    // Tenant is written before AppId. If the first write succeeds and the second
                    // throws, the stored pair is left half-updated.
                    Settings.SetSetting("Tenant", azureAdSetting.Tenant);
                    Settings.SetSetting("AppId", azureAdSetting.AppId);
                    result = Json(new { IsError = false, AzureAdSetting = azureAdSetting });
                }
                catch (UnsupportedServerException ex)
                {
                    //Set back the value
                    azureAdSetting.Tenant = Settings.GetSetting("Tenant");
                    // Reloading from the store reports what is actually persisted. After a failure
                    // on AppId, the response carries the new Tenant and the old AppId.
                    azureAdSetting.AppId = Settings.GetSetting("AppId");
                    result = Json(new { IsError = true, Error = ex.Message, AzureAdSetting = azureAdSetting });
                }
            }
            else
            {
                return Json(new { IsError = true, Error = string.Join(", ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList()) });
            }
            return result;
        }
        #endregion

        #region GetPopupContent
        /// <summary>
        /// Loads everything a popup editor needs for one layer, identified by a URL segment.
        /// </summary>
        [Route("GetPopupContent/{layerId}")]
        [HttpGet]
        public ActionResult GetPopupContent(int layerId)
        {
            try
            {
                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
                if(layerConfig == null)
                {
                    // An unknown layer returns IsError = true without an Error message, unlike the
                    // catch branch below.
                    return Json(new { IsError = true }, JsonRequestBehavior.AllowGet);  
                }

                // The PopupType values are returned as a list the client can offer as choices.
                var popupTypes = EnumLister.GetEnumList<PopupType>();

                Popup popup = DataService.GetPopup(layerId);
                // Layer choices come from the catalog manager and are returned under the
                // HardCodedRelationships name.
                var hardCodedRelationships = DataService.GetLayerChoices(layerId);
                return Json(new { Popup = popup, PopupTypes = popupTypes, HardCodedRelationships = hardCodedRelationships }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region UpdatePopupContent
        /// <summary>
        /// Saves a popup after model validation and returns the saved version.
        /// </summary>
        [Route("UpdatePopupContent")]
        [HttpPost]
        public ActionResult UpdatePopupContent(Popup popup)
        {
            ActionResult result;
            if (ModelState.IsValid)
            {
                try
                {
                    // The saved popup replaces the posted one, so the response reflects what the
                    // catalog manager stored.
                    popup = DataService.SavePopup(popup);

                    result = Json(new { IsError = false,  Popup = popup });
                }
                catch (UnsupportedServerException ex)
                {
                    result = Json(new { IsError = true, Error = ex.Message });
                }
            }
            else
            {
                // Same joined-message format as PostFolder.
                return Json(new { IsError = true, Error = string.Join(", ", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList()) });
            }
            return result;
        }
        #endregion

        #region GetLayerSetting
        /// <summary>
        /// Combines a layer's stored configuration with its parent service's type into one
        /// LayerSetting model.
        /// </summary>
        [Route("GetLayerSetting")]
        [HttpGet]
        public ActionResult GetLayerSetting(int layerId)
        {
            try
            {
                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
                // Needs the parent service only to decide IsFeatureLayer.
                var serviceConfig = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId);
                var layerSetting = new LayerSetting()
                {
                    Id = layerConfig.Id,
                    MinScale = layerConfig.MinScale,
                    MaxScale = layerConfig.MaxScale,
                    Name = layerConfig.Name,
                    IsODataEnabled = layerConfig.IsODataEnabled,
                    IsEditable = layerConfig.IsEditable,
                    IsFeatureLayer = serviceConfig.ServiceType == ServiceType.FeatureServer,
                    HasAttachments = layerConfig.HasAttachments
                };

                return Json(new { LayerSetting = layerSetting }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GetServiceSetting
        [Route("GetServiceSetting")]
        [HttpGet]
        public ActionResult GetServiceSetting(int serviceId)
        {
            try
            {
                // Returns the stored service configuration object as is.
                var serviceConfig = ServiceLayerHelpers.GetServiceById(serviceId);

                return Json(new { ServiceConfig = serviceConfig }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GetFolderSetting
        [Route("GetFolderSetting")]
        [HttpGet]
        public ActionResult GetFolderSetting(int folderId)
        {
            try
            {
                // Returns the stored folder object unchanged.
                var folder = ServiceLayerHelpers.GetFolderById(folderId);

                return Json(new { Folder = folder }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region GetLayerEventSetting
        /// <summary>
        /// Returns a layer's per-provider add/update/delete event flags, together with the provider
        /// settings kept in the global settings store.
        /// </summary>
        [Route("GetLayerEventSetting")]
        [HttpGet]
        public ActionResult GetLayerEventSetting(int layerId)
        {
            try
            {
                var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
                var layerEventSetting = new LayerEventSetting()
                {
                    Id = layerId,
                    SignalRIsAddEventEnabled = layerConfig.SignalRIsAddEventEnabled,
                    SignalRIsUpdateEventEnabled = layerConfig.SignalRIsUpdateEventEnabled,
                    SignalRIsDeleteEventEnabled = layerConfig.SignalRIsDeleteEventEnabled,
                    PubNubIsAddEventEnabled = layerConfig.PubNubIsAddEventEnabled,
                    PubNubIsUpdateEventEnabled = layerConfig.PubNubIsUpdateEventEnabled,
                    PubNubIsDeleteEventEnabled = layerConfig.PubNubIsDeleteEventEnabled,
                    AzureIsAddEventEnabled = layerConfig.AzureIsAddEventEnabled,
                    AzureIsUpdateEventEnabled = layerConfig.AzureIsUpdateEventEnabled,
                    AzureIsDeleteEventEnabled = layerConfig.AzureIsDeleteEventEnabled
                };

                // These provider settings are global keys in the settings store. Every layer gets
                // the same values, and they are sent to the client as stored.
                var pubNubSetting = new PubNubSetting()
                {
                    PublishKey = Settings.GetSetting("PubnubPublishKey"),
                    SubscribeKey = Settings.GetSetting("PubnubSubscribeKey")
                };

                var azureSetting = new AzureSetting()
                {
                    EventHubName = Settings.GetSetting("AzureEventHubName"),
                    ConnectionString = Settings.GetSetting("AzureConnectionString")
                };

                return Json(new { LayerEventSetting = layerEventSetting, PubNubSetting = pubNubSetting, AzureSetting = azureSetting }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        #region UpdateLayerSetting
        /// <summary>
        /// Persists the posted layer settings without a ModelState check and returns what the
        /// catalog manager reports after saving.
        /// </summary>
        [Route("UpdateLayerSetting")]
        [HttpPost]
        public ActionResult UpdateLayerSetting(LayerSetting layerSetting)
        {
            try
            {
                layerSetting = DataService.SaveLayerSetting(layerSetting);

                return Json(new { LayerSetting = layerSetting });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion

        #region UpdateLayerEventSetting
        /// <summary>
        /// All three models are bound from the same request body and saved in one catalog call. The
        /// response returns only the layer event settings, under the LayerSetting name.
        /// </summary>
        [Route("UpdateLayerEventSetting")]
        [HttpPost]
        public ActionResult UpdateLayerEventSetting(LayerEventSetting layerSetting, PubNubSetting pubNubSetting, AzureSetting azureSetting)
        {
            try
            {
                layerSetting = DataService.SaveEventSettings(layerSetting, pubNubSetting, azureSetting);

                return Json(new { LayerSetting = layerSetting });
            }
            catch (UnsupportedServerException ex)
            {
                return Json(new { IsError = true, Error = ex.Message });
            }
        }
        #endregion
    }
}
