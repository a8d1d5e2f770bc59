/*
 * Exposes JSON endpoints under the "Renderer" route prefix for editing how a layer is drawn:
 * listing icons, supplying enum lists for symbol styling, saving a layer's drawing definition,
 * reading a layer's metadata and configuration, and storing icons from a link or an upload. The
 * three helpers are created once in the constructor and shared by every action. Each action
 * catches only UnsupportedServerException, turning it into a JSON object with Error = true and the
 * exception message; any other exception propagates to the MVC pipeline.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Admin.Layers;
using App.Errors;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Publishing;
using EnumDescriptions;
using FileStorage;
using Hosting;
using Newtonsoft.Json;
using ServiceLayerManagement;
using CydeTia.Enums;

namespace CydeTia.Controllers
{
    [RoutePrefix("Renderer")]
    public class RendererController : Controller
    {
        #region Fields

        /// <summary>
        /// The helpers are built directly in the constructor rather than injected, so each
        /// controller instance MVC creates gets its own set.
        /// </summary>
        private CatalogManager _layerAdminService;
        private IconController _rendererAdminService;
        private EnumHelper _enumHelper;

        #endregion

        public RendererController()
        {
            _layerAdminService = new CatalogManager();
            _rendererAdminService = new IconController();
            _enumHelper = new EnumHelper();
        }

        #region Public Methods

        // GET, POST
        [Route("ListIcons")]
        [AcceptVerbs("GET", "POST")]
        public ActionResult ListIcons()
        {
            try
            {
                var iconList = _rendererAdminService.GetIcons();
                // AllowGet is required because the action accepts GET; with the default DenyGet,
                // MVC's JsonResult throws on GET requests.
                return Json(new { Data = iconList }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // GET, POST
        [Route("GetRendererInfo")]
        [AcceptVerbs("GET", "POST")]
        public ActionResult GetRendererInfo()
        {
            try
            {
                var DrawingStyleList = _enumHelper.GetEnumList<DrawingStyle>();
                var SimpleMarkerSymbolStyleList = _enumHelper.GetEnumList<SimpleMarkerSymbolStyle>();
                var PatternList = _enumHelper.GetEnumList<Pattern>();
                var SymbolTypeList = _enumHelper.GetEnumList<SymbolType>();
                // Trims symbol type names for display, so "X Symbol" becomes "X". Replace removes
                // every occurrence of " Symbol" in the name, not only a trailing one.
                SymbolTypeList.ForEach(r =>
                {
                    r.Name = r.Name.Replace(" Symbol", "");
                });

                // The local variable names become the JSON property names, so renaming them
                // changes the response the client reads.
                return Json(new
                {
                    DrawingStyleList,
                    SimpleMarkerSymbolStyleList,
                    PatternList,
                    SymbolTypeList
                }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // POST
        [Route("PostRenderer")]
        [HttpPost]
        [AdminAuthorize]
        public ActionResult PostRenderer(string drawing, int layerId, int layerVisibleRange)
        {
            try
            {
                // The record is cast to Hashtable, so a different return type throws
                // InvalidCastException, which the catch does not handle.
                var sqlParams = (Hashtable) _layerAdminService.FindRecord("Layer", layerId);
                _rendererAdminService.SaveLayerRecord(drawing, sqlParams, layerVisibleRange);

                // The cache is cleared only after the save succeeds, so cached service data
                // reflects the new drawing. The unboxing cast requires ServiceId to be stored as a
                // boxed int.
                _layerAdminService.ClearServiceCache((int) sqlParams["ServiceId"]);
                return Json(new { Error = false }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // GET, POST
        [Route("GetLayerInfo/{id:int}")]
        [AcceptVerbs("GET", "POST")]
        public ActionResult GetLayerInfo(int id)
        {
            try
            {
                var layerConfig = ServiceLayerHelpers.GetAllLayers().FirstOrDefault(l => l.Id == id);
                // A missing layer id is reported as NotFound rather than as an error.
                if (layerConfig == null)
                    return Json(new { NotFound = true }, JsonRequestBehavior.AllowGet);

                // Single throws if no service, or more than one service, lists this layer id.
                var serviceConfig = HostConfigLoader.GetHostConfig().ServiceConfigs.Single(s => s.LayerConfigs.Select(l => l.Id).Contains(id));
                var dbInfo = ServiceLayerHelpers.GetLayerMetadata(id);
                object sqlParams = dbInfo[2];
                // The payload is serialized with Newtonsoft and returned through Content instead
                // of Json, so Newtonsoft rather than the MVC JavaScriptSerializer shapes it. The
                // third metadata element is sent as layerInfo.
                var Object = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    layerInfo = sqlParams,
                    layerConfig,
                    featureLayerInfo = ServiceMapper.ToFeatureLayerInfo(layerConfig, serviceConfig.ServiceType.ToString())
                });
                return Content(Object);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        // upload image

        [Route("UploadImageByLink")]
        [HttpPost]
        [AdminAuthorize]
        public ActionResult UploadImageByLink(string url)
        {
            try
            {
                var data = _rendererAdminService.DownloadIcon(url);
                return Json(new { Error = false, Src = data }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        [Route("UploadImageDirectly")]
        [HttpPost]
        [AdminAuthorize]
        public ActionResult UploadImageDirectly(HttpPostedFileBase file)
        {
            try
            {
                // MVC model binding fills the file parameter from the form field named "file"; the
                // parameter is null if the request has no such field.
                object data = _rendererAdminService.SaveUploadedIcon(file);
                return Json(new { Error = false, Src = data }, JsonRequestBehavior.AllowGet);
            }
            catch (UnsupportedServerException e)
            {
                return Json(new { Error = true, Message = e.Message }, JsonRequestBehavior.AllowGet);
            }
        }

        #endregion
    }
}
