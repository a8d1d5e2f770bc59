/*
 * Turns an uploaded spatial file into a published layer. It saves the upload to a new GUID folder
 * and chooses the file to read by its extension, extracting KMZ archives into that folder and
 * searching subfolders. The chosen file is loaded through OGR into a table, written out by
 * FileGdbService and published. The layer registered for the service is then looked up by the
 * written file's name and saved with its computed extent. On success the temp files are removed;
 * on failure any fetched layer and the written output are deleted and the exception is rethrown.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Services.Utils;
using NMG.Core.Domain;
using OGR = OSGeo.OGR;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.IO.Compression;

namespace LayerImport
{
    internal class LayerImporter
    {
        private DataSourceFactory _dataSourceFactory = new DataSourceFactory();
        private LayerService _layerSvc = new LayerService();
        private OgrLayerLoader _ogrLayerLoader = new OgrLayerLoader();
        private TempDirectoryCleaner _tempDirCleaner = new TempDirectoryCleaner();

        /// <summary>
        /// The extension of the saved upload decides which file is read; layerName becomes the
        /// table name, and projection is passed to the extent calculation.
        /// </summary>
        internal Layer ImportLayer(string tenant, HttpPostedFileBase f, string layerName, int serviceId, string projection)
        {

            // Declared outside the try so the catch block can delete whatever output was already
            // written.
            string destKmlFile = null;
            // The catch block tests Id against 0 to tell whether a layer has already been fetched
            // from the service and must be deleted.
            Layer newLayer2 = new Layer();
            string uploadKmlFile = "";
            try
            {
                string physicalPath = GetUploadedFile(f);
                // Lowercased before it is matched against the extension constants.
                string ext = Path.GetExtension(physicalPath).ToLower();
                string unzipPath = "";
                OGR.Layer layer;
                switch (ext)
                {
                    case FileExtensions.KMZ:
                        // The archive is extracted next to the upload, so the returned folder
                        // holds both, and deleting it later removes everything.
                        unzipPath = WriteKMzToDisk(physicalPath);
                        DirectoryInfo di = new DirectoryInfo(unzipPath);
                        // first get kmls
                        if (FindKMLs(di, FileExtensions.KML).Count > 0)
                        {
                            // Takes the first match in FindKMLs order, where a folder's own files
                            // come before those of its subfolders.
                            uploadKmlFile = GetFile(FileExtensions.KML, di);
                            GetFile(FileExtensions.KMZ, di); //will log errors if file is not valid
                        }
                        else
                        {
                            // With no KML in the tree, a KMZ is used instead; the search covers
                            // the folder holding the uploaded archive itself.
                            uploadKmlFile = GetFile(FileExtensions.KMZ, di);
                        }

                        break;
                    case FileExtensions.KML:
                        // A plain KML is read in place, and its GUID folder is recorded so that
                        // cleanup deletes it.
                        unzipPath = Path.GetDirectoryName(physicalPath);
                        DirectoryInfo kmlDir = new DirectoryInfo(unzipPath);
                        uploadKmlFile = physicalPath;
                        break;
                    case FileExtensions.DIRECT_FORMAT_1:
                    case FileExtensions.DIRECT_FORMAT_2:
                    case FileExtensions.DIRECT_FORMAT_3:
                    case FileExtensions.DIRECT_FORMAT_4:
                    case FileExtensions.DIRECT_FORMAT_5:
                    case FileExtensions.DIRECT_FORMAT_6:
                        // These formats are read directly and unzipPath stays empty, so cleanup
                        // deletes only the uploaded file.
                        uploadKmlFile = physicalPath;
                        break;
                    default:
                        throw new LayerImportException("Tried to upload a KMZ, but the extension was " + ext);
                }


               

                OGR.DataSource kmlDs = null;
                // The OGR layer and data source come back through out parameters; the layer is
                // needed again for the extent, so kmlDs stays open until then.
                Table newTable = _ogrLayerLoader.GetFeatureClassFromFiles(uploadKmlFile, out layer, out kmlDs);
                newTable.Name = layerName;
                FileGdbService kmzSvc = new FileGdbService(_dataSourceFactory.CreateDataSource("", newTable), newTable);
                destKmlFile = kmzSvc.CreateGdbFromTable(serviceId, true, false, true, null, true);

                MetadataWriter objPublishKML = new MetadataWriter();
                // Both extensions are stripped, so a returned path ending in "roads.gdb.zip"
                // publishes as "roads".
                objPublishKML.WriteStagingToProduction(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(destKmlFile)), serviceId, true);
                objPublishKML.Dispose();

                //create a layer
                _layerSvc.ExtractLayersFromMapFile("services", serviceId);
                // The lookup uses the same doubly stripped name under which the map file
                // registered the layer; from here on a failure deletes it.
                newLayer2 = _layerSvc.GetLayerByName(new Layer { Name = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(destKmlFile)), ServiceId = serviceId });
                var newLayerConfig = ServiceConfigProvider.GetLayerConfig(newLayer2.Id);

                Envelope e = new Envelope();

                // Fills the envelope by reference with the layer's extent in the requested
                // projection before it is stored on the layer.
                _ogrLayerLoader.AddGeometryColumnAndFillWithLayerExtent(layer, newLayerConfig, ref e, projection);
                newLayer2.Extent = e;
                _layerSvc.SaveLayer(newLayer2);

                // Disposed only after the extent is read, because the OGR layer belongs to this
                // data source.
                kmlDs.Dispose();

                // clean up
                if (!String.IsNullOrEmpty(unzipPath))
                {
                    _tempDirCleaner.DeleteDirectory(unzipPath);

                }
                if (File.Exists(physicalPath))
                {
                    File.Delete(physicalPath);
                }
                return newLayer2;
            }
            catch (Exception e)
            {
                // cleanup
                if (newLayer2.Id != 0)
                {
                    _layerSvc.DeleteLayer(newLayer2.Id, MetadataType.Layer);
                }
                if (!String.IsNullOrEmpty(destKmlFile))
                {
                    if (File.Exists(destKmlFile))
                    {
                        File.Delete(destKmlFile);
                        ExportCleanupTracker.DeleteFilegdbs();
                    }
                }

                throw e;
            }

        }
        /// <summary>
        /// Each upload gets its own GUID folder under the application root, so two uploads with the
        /// same file name never overwrite each other.
        /// </summary>
        private string GetUploadedFile(HttpPostedFileBase f)
        {
            var filePath = HttpRuntime.AppDomainAppPath;
            var path = string.Format(@"{0}\{1}\{2}", filePath, FileExtensions.TEMP_KML_FOLDER, Guid.NewGuid().ToString("D"));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // GetFileName drops any client-side directory part of the posted name.
            var physicalPath = Path.Combine(path, Path.GetFileName(f.FileName));
            f.SaveAs(physicalPath);
            return physicalPath;
        }
        private string WriteKMzToDisk(string physicalPath)
        {
            var dirpath = Path.GetDirectoryName(physicalPath);
            ZipFile.ExtractToDirectory(physicalPath, Path.GetDirectoryName(physicalPath));
            return dirpath;
        }
        /// <summary>
        /// Throws when nothing matches; otherwise returns the first file in search order.
        /// </summary>
        private string GetFile(string type, DirectoryInfo di)
        {
            var files = FindKMLs(di, type);
            if (files.Count == 0)
            {
                throw new LayerImportException("KMZ/KML does not contain a valid file");
            }
            return files[0].FullName;
        }
        /// <summary>
        /// Depth-first: adds the current folder's files, then recurses into each subfolder.
        /// </summary>
        private List<FileInfo> FindKMLs(DirectoryInfo directory, string type)
        {
            var files = directory.GetFiles(type).ToList();

            foreach (var newDir in directory.GetDirectories())
            {
                files.AddRange(FindKMLs(newDir, type));
            }

            return files;
        }

    }
}
