/*
 * Handles map-icon files and layer drawings for the web application. It lists the bundled PNG
 * icons, stores an icon downloaded from an http or https link or posted from a form, and saves a
 * layer's drawing and visible range. Both upload paths check the extension against the same
 * allow-list first. They store the file under UploadImagePath with a GUID name that keeps the
 * original extension, and return the site-relative path rather than the disk path. SaveDrawing
 * writes through the per-request NHibernate session, flushes, then passes the converted layer to
 * MetaDataConfigHelper.Update.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using System.IO;
using NHibernate.Criterion;
using CydeTia.Helpers;
using System.Net;
using System;
using CydeTia.Models.AdminViewModels;

namespace CydeTia.Services
{
    class RendererService
    {

        /// <summary>
        /// Site-relative folder; appending it to the application root gives the disk folder.
        /// </summary>
        public const string UploadImagePath = "/Images/MapIcons/Upload";

        internal RendererService()
        {
        }

        internal List<Icon> ListIcons()
        {
            string folderPath = "Images/MapIcons";
            // Only PNG files directly in the folder are listed, not subfolders. A disk file ending
            // "Images/MapIcons/pin.png" becomes "/Images/MapIcons/pin.png".
            return Directory.GetFiles(string.Format("{0}/{1}", HttpRuntime.AppDomainAppPath, folderPath), "*.png")
                .Select(f => new Icon { iconFilePath = string.Format("/{0}/{1}",folderPath, Path.GetFileName(f)) })
               .ToList();
        }
        internal void SaveDrawing(string drawing, Hashtable layer, int layerVisibleRange)
        {
            // The caller's hashtable is changed in place, so it also sees the new Drawing and
            // VisibleRange.
            layer["Drawing"] = drawing;
            layer["VisibleRange"] = layerVisibleRange;
            ContextPerRequest.Session.SaveOrUpdate("Layer", layer);
            // The flush runs before the metadata update, so the database already holds the new
            // values.
            ContextPerRequest.Session.Flush();

            var layerConfig = new AdminService()._hashtableToLayer(layer);
            MetaDataConfigHelper.Update(layerConfig);  
        }

        internal string UploadImageByLink(string url)
        {
            // Runs before any folder is created or any download starts, so a rejected extension
            // leaves nothing on disk.
            this._validateSupportImage(Path.GetExtension(url));

            string uploadImagePath = HttpRuntime.AppDomainAppPath + UploadImagePath;

            if (!Directory.Exists(uploadImagePath))
            {
                Directory.CreateDirectory(uploadImagePath);
            }

            var uri = new Uri(url);
            // Only http and https links are fetched; any other scheme raises a CustomException. A
            // relative or malformed URL already throws in the Uri constructor.
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                throw new CustomException("Unsupported image link");
            }

            var client = new WebClient();
            // The "N" GUID format is 32 hex digits without dashes. Each download gets a new name,
            // so two uploads of the same link do not overwrite each other.
            string filePath = string.Format("{0}/{1}{2}", "/Images/MapIcons/Upload", Guid.NewGuid().ToString("N"), Path.GetExtension(url));
            // The disk target is root + "/" + the site path. The download blocks until the file is
            // written.
            client.DownloadFile(url, string.Format("{0}/{1}", HttpRuntime.AppDomainAppPath, filePath));

            return filePath;

        }


        internal object UploadImageDirectly(HttpPostedFileBase file)
        {
            this._validateSupportImage(Path.GetExtension(file.FileName));

            var rootPath = HttpRuntime.AppDomainAppPath;
            string directoryPath = rootPath + RendererService.UploadImagePath;

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Only the extension of the posted name is kept; the rest is replaced by a GUID.
            String fileName = string.Format("{0}{1}",Guid.NewGuid().ToString("N"), Path.GetExtension(file.FileName));

            String fileSave = Path.Combine(directoryPath, fileName);

            file.SaveAs(fileSave);

            // Returns e.g. "/Images/MapIcons/Upload/<guid>.png", not the disk path.
            return string.Format("{0}/{1}", UploadImagePath, fileName);
        }

        private void _validateSupportImage(string extension)
        {
            // List.Contains compares case-sensitively, so ".PNG" or ".Jpg" is rejected.
            var allowExtension = new List<string>() { ".png", ".jpg", ".ico", ".gif" };

            if (!allowExtension.Contains(extension))
            {
                throw new CustomException("Only support for: " + string.Join(", ", allowExtension));
            }
        }


    }
}
