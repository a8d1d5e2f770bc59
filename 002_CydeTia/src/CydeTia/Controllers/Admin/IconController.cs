/*
 * Handles map icon images. It lists the files in the IconFiles folder and stores new icons either
 * from an upload or from a download over http or https, each under a GUID-based name.
 * SaveLayerRecord writes an icon path and a number onto a layer record and passes the record to
 * ServiceLayerHelpers.UpdateLayer. Both storing paths check the extension against a fixed list
 * before anything is written, and the download path also checks the URL. Both return a path
 * relative to the application root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using Admin.Layers;
using App.Errors;
using CydeTia.Models.AdminViewModels;
using CydeTia.Sessions;
using Localization;
using ServiceLayerManagement;

namespace FileStorage
{
	internal class IconController
	{

		/// <summary>
		/// Returns app-relative paths such as "IconFiles/pin.png" for every file in the folder.
		/// Directory.GetFiles throws if the folder is missing.
		/// </summary>
		internal List<Icon> GetIcons()
		{
			string folderPath = "IconFiles";
			return Directory.GetFiles(string.Format("{0}/{1}", HttpRuntime.AppDomainAppPath, folderPath), "*")
				.Select(f => new Icon
				 {
					 iconFilePath = string.Format("{0}/{1}", folderPath, Path.GetFileName(f))
				 }).ToList();
		}

		/// <summary>
		/// The flush comes before UpdateLayer, so the layer built from the table matches what was
		/// just saved. iconColor is stored under the "VisibleRange" key.
		/// </summary>
		internal void SaveLayerRecord(string iconUrl, Hashtable table, int iconColor)
		{
			table["Drawing"] = iconUrl;
			table["VisibleRange"] = iconColor;
			SessionHelper.CurrentSession().SaveOrUpdate(StringResources.GetString2(14396), table);
			SessionHelper.CurrentSession().Flush();

			ServiceLayerHelpers.UpdateLayer(new CatalogManager().ToLayer(table));
		}

		/// <summary>
		/// Both checks run before any folder is created or any network call is made.
		/// Path.GetExtension includes a query string, so "a.png?x=1" yields ".png?x=1" and fails
		/// the extension check.
		/// </summary>
		internal string DownloadIcon(string url)
		{
			ValidateExtension(Path.GetExtension(url));
			ValidateRemoteAddress(url);
			string folderPath = HttpRuntime.AppDomainAppPath + StringResources.GetString2(14410);
			if (!Directory.Exists(folderPath))
			{
				Directory.CreateDirectory(folderPath);
			}

			WebClient webClient = new WebClient();
			string filePath = string.Format(StringResources.GetString2(14460),
				StringResources.GetString2(14410), Guid.NewGuid().ToString("N"), Path.GetExtension(url));
			webClient.DownloadFile(url, string.Format("{0}/{1}", HttpRuntime.AppDomainAppPath, filePath));
			return filePath;
		}

		/// <summary>
		/// Only absolute URIs with the http or https scheme pass. Relative paths and other schemes
		/// such as ftp throw UnsupportedServerException.
		/// </summary>
		private static void ValidateRemoteAddress(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
				|| (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			{
				throw new UnsupportedServerException("Unsupported icon address.");
			}
		}

		/// <summary>
		/// List.Contains compares strings case-sensitively, so an extension passes only when it
		/// matches a listed entry exactly. The error message appends every allowed extension,
		/// joined by a resource separator.
		/// </summary>
		private void ValidateExtension(string extension)
		{
			List<string> allowedExtensions = new List<string>
			{
				StringResources.GetString2(13110),
				StringResources.GetString2(14484),
				StringResources.GetString2(14496),
				StringResources.GetString2(14508),
				StringResources.GetString2(14520)
			};
			if (!allowedExtensions.Contains(extension))
			{
				throw new UnsupportedServerException(StringResources.GetString2(14532)
					+ string.Join(StringResources.GetString2(13578), allowedExtensions));
			}
		}

		/// <summary>
		/// The file is saved under an absolute path, but the method returns the app-relative form
		/// under the resource folder.
		/// </summary>
		internal object SaveUploadedIcon(HttpPostedFileBase file)
		{
			ValidateExtension(Path.GetExtension(file.FileName));
			string folderPath = HttpRuntime.AppDomainAppPath + StringResources.GetString2(14410);
			if (!Directory.Exists(folderPath))
			{
				Directory.CreateDirectory(folderPath);
			}

			string fileName = string.Format(StringResources.GetString2(14572),
				Guid.NewGuid().ToString("N"), Path.GetExtension(file.FileName));
			string filePath = Path.Combine(folderPath, fileName);
			file.SaveAs(filePath);

			return string.Format("{0}/{1}", StringResources.GetString2(14410), fileName);

		}
	}
}
