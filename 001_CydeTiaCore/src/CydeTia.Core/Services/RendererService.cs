/*
 * Lists the PNG map icons shipped with the app and stores new icon images in an upload folder,
 * either downloaded from a link or saved from a posted file. Both upload paths check the extension
 * against a fixed list first, and the link path also requires an absolute http or https address.
 * Each upload gets a random hex GUID file name, and the caller receives the app-relative path.
 * SaveDrawing writes a layer's drawing through the per-request session, then refreshes the layer
 * in the metadata config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;

namespace CydeTia.Services {
    public class RendererService {
        public const string UploadImagePath = "/Images/MapIcons/Upload";

        public List<Icon> ListIcons() {
            string folderPath = "/Images/MapIcons";
            // GetFiles with a pattern searches only the top folder, so images in the Upload
            // subfolder are not listed, and neither is any non-PNG file.
            return Directory.GetFiles(HttpRuntime.AppDomainAppPath + "/" + folderPath, "*.png")
                    .Select(f => new Icon {
                        iconFilePath = "/" + folderPath + "/" + Path.GetFileName(f)
                    }).ToList();
        }

        /// <summary>
        /// The same hashtable is changed in place, saved and flushed, then converted to a Layer.
        /// The database row is written before the metadata config is updated.
        /// </summary>
        public void SaveDrawing(string drawing, Hashtable layer, int layerVisibleRange) {
            layer["drawing"] = drawing;
            layer["layerVisibleRange"] = layerVisibleRange;
            ContextPerRequest.GetCurrentSession().SaveOrUpdate(nameof(Layer), layer);
            ContextPerRequest.GetCurrentSession().Flush();
            MetaDataConfigHelper.UpdateLayer(new AdminService()._hashtableToLayer(layer));
        }

        public string UploadImageByLink(string url) {
            // The extension is checked before the link, so a link with a bad extension reports the
            // extension error even if its scheme is also wrong.
            checkExension(Path.GetExtension(url));
            checkLink(url);
            string path = HttpRuntime.AppDomainAppPath + UploadImagePath;
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            WebClient webClient = new WebClient();
            // The stored name keeps only the link's extension, for example "3f2a...9c.jpg" with 32
            // hex digits, so two uploads of the same file never share a name.
            var imgPath = "/Images/MapIcons/Upload/" + Guid.NewGuid().ToString("N") + Path.GetExtension(url);
            webClient.DownloadFile(url, HttpRuntime.AppDomainAppPath + "/" + imgPath);
            return imgPath;
        }

        private static void checkLink(string url) {
            Uri uri;
            // An absolute URI is required, so relative links are rejected along with every scheme
            // other than http and https.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) {
                throw new CustomException("Upload link not supported. Use an http or https address.");
            }
        }

        void checkExension(string extension) {
            // Contains compares exactly, so ".PNG" or ".JPG" is rejected.
            List<string> exts = new List<string> { ".png", ".jpg", ".gif", ".jpeg" };
            if (!exts.Contains(extension)) {
                throw new CustomException("Upload file extention not supported. Use one of ( " + string.Join("\t", exts) + " )");
            }
        }

        /// <summary>
        /// Only the extension of the client-supplied file name is checked, and the file is stored
        /// under the same GUID naming as link uploads.
        /// </summary>
        public object UploadImageDirectly(HttpPostedFileBase file) {
            checkExension(Path.GetExtension(file.FileName));
            string path = HttpRuntime.AppDomainAppPath + UploadImagePath;
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            string strPath = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
            string pathString = Path.Combine(path, strPath);
            file.SaveAs(pathString);
            return "/Images/MapIcons/Upload/" + strPath;
        }        

        public RendererService() {
        }
    }
}
