/*
 * Imports uploaded spatial data files as catalog layers for a service. An upload is saved into its
 * own unique folder. ImportLayers then either uses the file directly or extracts the archive
 * beside it and searches the extracted tree for a supported source file. It loads every table from
 * that source, generates a mapping for each one and registers it as a layer. It then exports the
 * features to record the layer's extent. Temporary files are removed on success, and layers
 * already registered are deleted again if any step throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;
using Admin.Layers;
using App.Errors;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Mapping;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using NMG.Core.Domain;
using DataSessions;
using ServiceLayerManagement;
using SpatialExport;
using LicenseKeyProvider = Licensing2.LicenseKeyProvider;
using PreferencesFactory = PreferenceFactories.PreferencesFactory;
using StringResources = Localization.StringResources;

namespace App.Layers
{
    /// <summary>
    /// The static constructor runs this license check once, before the first use of the type.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    class LayerImporter
    {
        private PreferencesFactory preferencesFactory;
        private CatalogManager catalogManager;
        private ShapefileLoader shapefileLoader;
        private DirectoryHelper directoryHelper;

        /// <summary>
        /// Returns the first match in FindFiles order, so files directly in the given folder win
        /// over files in subfolders. It throws when nothing matches, which also makes it usable as
        /// a pure existence check.
        /// </summary>
        private string FindFirstFile(string pattern, DirectoryInfo directory)
        {
            var files = FindFiles(directory, pattern);
            if (files.Count == 0)
            {
                throw new UnsupportedServerException(StringResources.GetString2(14920));
            }
            return files[0].FullName;
        }

        /// <summary>
        /// Depth-first recursive search: each folder's own matches come first, followed by those of
        /// each subfolder in turn.
        /// </summary>
        private List<FileInfo> FindFiles(DirectoryInfo directory, string pattern)
        {
            var files = directory.GetFiles(pattern).ToList<FileInfo>();
            foreach (var subDirectory in directory.GetDirectories())
            {
                files.AddRange(FindFiles(subDirectory, pattern));
            }
            return files;
        }

        internal List<LayerConfig> ImportLayers(string name, string filePath, string tableName, int serviceId, string spatialReference, bool isODataEnabled)
        {
            var layerIds = new List<int>();
            var sourcePath = "";
            try
            {
                // Lower-cased so that differently cased upload extensions still match the branches
                // below.
                var extension = Path.GetExtension(filePath).ToLower();
                var fileName = Path.GetFileNameWithoutExtension(filePath);
                var extractedPath = "";
                if (extension == StringResources.GetString2(14978))
                {
                    extractedPath = ExtractZip(filePath);
                    var directory = new DirectoryInfo(extractedPath);
                    // fileName has already lost its outer extension, so this tests an inner
                    // extension. In a name with two extensions, the archive itself becomes the
                    // source and is not searched.
                    if (Path.GetExtension(fileName) == StringResources.GetString2(15084))
                    {
                        sourcePath = filePath;
                    }
                    else if (FindFiles(directory, StringResources.GetString2(15096)).Count > 0)
                    {
                        sourcePath = FindFirstFile(StringResources.GetString2(15096), directory);
                        // The result is discarded; the call only enforces that a companion file is
                        // present, throwing otherwise.
                        FindFirstFile(StringResources.GetString2(15110), directory);
                    }
                    else if (FindFiles(directory, StringResources.GetString2(15124)).Count > 0)
                    {
                        sourcePath = FindFirstFile(StringResources.GetString2(15124), directory);
                    }
                    else
                    {
                        sourcePath = FindFirstFile(StringResources.GetString2(15152), directory);
                        // Same existence check as above, this time for the companion of the
                        // fallback source pattern.
                        FindFirstFile(StringResources.GetString2(15138), directory);
                    }
                }
                else if (extension == StringResources.GetString2(14990))
                {
                    extractedPath = ExtractZip(filePath);
                    var directory = new DirectoryInfo(extractedPath);
                    sourcePath = FindFirstFile(StringResources.GetString2(15166), directory);
                }
                else if (extension == StringResources.GetString2(15002)
                    || extension == StringResources.GetString2(15016)
                    || extension == StringResources.GetString2(15028)
                    || extension == StringResources.GetString2(15048)
                    || extension == StringResources.GetString2(15060)
                    || extension == StringResources.GetString2(15072))
                {
                    sourcePath = filePath;
                }
                else
                {
                    // The unsupported extension is appended to the message so the caller can see
                    // what was rejected.
                    throw new UnsupportedServerException(StringResources.GetString2(15180) + extension);
                }
                OSGeo.OGR.DataSource dataSource = null;
                // The tables and layers lists are read by the same index below, so they are
                // expected to line up one to one.
                var tables = shapefileLoader.LoadTables(sourcePath, out var layers, out dataSource);
                for (var index = 0; index < tables.Count; index++)
                {
                    var table = tables[index];
                    // The first table keeps the requested name, and later ones get their index
                    // appended. For example, tableName "parcels" with three tables gives
                    // "parcels", "parcels1" and "parcels2".
                    table.Name = tableName + ((index == 0) ? "" : index.ToString());
                    var mappingGenerator = new MappingGenerator(preferencesFactory.CreatePreferences("", table), table);
                    var mapping = mappingGenerator.GenerateMapping(serviceId, out var layerName, true, false, true, null, true);
                    using (var sessionProvider = new SessionProvider())
                    {
                        sessionProvider.OpenMappedSession(mapping, serviceId, true);
                    }
                    catalogManager.FindRecord(StringResources.GetString2(15236), serviceId);
                    // The new layer's id is recorded straight away, so the catch block can remove
                    // it if a later step fails.
                    var layer = catalogManager.AddLayer(new Layer
                    {
                        Name = layerName,
                        XmlMapping = mapping,
                        ServiceId = serviceId,
                        IsODataEnabled = isODataEnabled
                    });
                    layerIds.Add(layer.Id);
                    var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layer.Id);
                    // The envelope starts empty and is filled through ref by ExportLayer, then
                    // persisted as the layer's extent.
                    var extent = new Envelope();
                    shapefileLoader.ExportLayer(layers[index], layerConfig, ref extent, spatialReference);
                    layer.Extent = extent;
                    catalogManager.SetExtent(layer.Id, layer.Extent);
                }
                dataSource.Dispose();
                // extractedPath is the upload's own folder (see ExtractZip), so deleting it
                // removes the extracted contents together with the saved archive.
                if (!string.IsNullOrEmpty(extractedPath))
                {
                    directoryHelper.DeleteDirectory(extractedPath);
                }
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.File.Delete(filePath);
                }
                return ServiceLayerHelpers.GetLayersByIds(layerIds);
            }
            catch (Exception ex)
            {
                // Rolls back every layer registered before the failure; an id of 0 is skipped. The
                // original exception is then rethrown.
                foreach (var layerId in layerIds)
                {
                    if (layerId != 0)
                    {
                        catalogManager.DeleteMetadata(layerId, MetadataType.Layer);
                    }
                }
                throw ex;
            }
        }

        private string SaveFile(HttpPostedFileBase file)
        {
            var appDomainAppPath = HttpRuntime.AppDomainAppPath;
            // A fresh Guid makes a separate folder per upload, so uploads with the same file name
            // do not collide.
            var path = string.Format(StringResources.GetString2(14138), appDomainAppPath, StringResources.GetString2(17198), Guid.NewGuid().ToString(StringResources.GetString2(12376)));
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Path.GetFileName keeps only the name part of the client-supplied file name.
            var text = Path.Combine(path, Path.GetFileName(file.FileName));
            file.SaveAs(text);
            return text;
        }

        /// <summary>
        /// Extracts next to the archive, into the folder that holds it, and returns that folder.
        /// Because of this, the later cleanup of that folder also covers the archive.
        /// </summary>
        private string ExtractZip(string zipPath)
        {
            var directoryName = Path.GetDirectoryName(zipPath);
            ZipFile.ExtractToDirectory(zipPath, Path.GetDirectoryName(zipPath));
            return directoryName;
        }

        /// <summary>
        /// Returns the full saved path, which is the filePath that ImportLayers expects.
        /// </summary>
        internal string SaveUpload(HttpPostedFileBase file)
        {
            var savedPath = SaveFile(file);
            return savedPath;
        }

        public LayerImporter()
        {
            preferencesFactory = new PreferencesFactory();
            catalogManager = new CatalogManager();
            shapefileLoader = new ShapefileLoader();
            directoryHelper = new DirectoryHelper();
        }

        static LayerImporter()
        {
            LicenseManager.Validate(typeof(LayerImporter));
        }
    }

}
