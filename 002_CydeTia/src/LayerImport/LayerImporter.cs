/*
 * Imports an uploaded geodata file as one or more layers of a service. The file can be a zip
 * archive, a file geodatabase, a raster or an .out file. ImportLayers saves the upload into a new
 * folder and extracts archives in place. It then chooses a source path from the extension and the
 * archive contents, and reads tables and OGR layers from that source. For each table it imports
 * the data, builds metadata, registers a Layer, imports the features and stores their extent. On
 * any exception it removes the layers registered so far, deletes the files the imports produced
 * and rethrows. The temporary folder and the upload are deleted only on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using System.IO.Compression;
using NMG.Core.Domain;
using System.IO;
using CydeTia.Configs;
using ConfigLoaders;
using DataAccess;
using LicensingSupport;
using PathHelpers;
using QuerySupport;

namespace LayerImport
{
    [LicenseProvider(typeof(HostLicenseProvider))]
    internal class LayerImporter
    {
        #region Fields

        private TableNameResolver tableNameResolver;
        private AdminDataLoader layerService;
        private ShapeFileReader tableService;
        private TempFileCleaner tempFileCleaner;

        #endregion

        #region Constructor

        public LayerImporter()
        {
            tableNameResolver = new TableNameResolver();
            layerService = new AdminDataLoader();
            tableService = new ShapeFileReader();
            tempFileCleaner = new TempFileCleaner();
        }

        static LayerImporter()
        {
            LicenseManager.Validate(typeof(LayerImporter));
        }

        #endregion


        /// <summary>
        /// The first argument is used as the search pattern and the directory as the search root.
        /// Throws ImportException when nothing matches; otherwise it returns the first match in
        /// FindFiles order.
        /// </summary>
        private string FindFirstFile(string cacheDir, DirectoryInfo modelfile)
        {
            List<FileInfo> fnames = FindFiles(modelfile, cacheDir);
            if (fnames.Count == 0)
            {
                throw new ImportException("Required source file is missing.");
            }

            return fnames[0].FullName;
        }

        /// <summary>
        /// Matches files and directories, so a .gdb folder is found too; each matching directory is
        /// wrapped as a FileInfo. Results from this level come first, followed by results from each
        /// subdirectory, searched depth-first.
        /// </summary>
        private List<FileInfo> FindFiles(DirectoryInfo _dinfo, string name)
        {
            List<FileInfo> files = _dinfo.GetFiles(name).ToList();
            files.AddRange(_dinfo.GetDirectories(name).Select(d => new FileInfo(d.FullName)));
            foreach (var d in _dinfo.GetDirectories())
            {
                files.AddRange(FindFiles(d, name));
            }
            return files;
        }
        internal List<Layer> ImportLayers(string type, HttpPostedFileBase shapeFile, string name, int serviceId, string srsWkt,bool oDataEnabled)
        {
            List<string> fileNames = new List<string>();
            List<Layer> layers = new List<Layer>();
            string shapefileName = "";
            try
            {
                string zipPath = SaveUploadedFile(shapeFile);
                var extension = Path.GetExtension(zipPath).ToLower();
                string innerName = Path.GetFileNameWithoutExtension(zipPath);
               
                string extractionFolder ="";
                List<OSGeo.OGR.Layer> layersToSerialize;
                switch(extension)
                {
                    case ".zip":
                        extractionFolder = ExtractArchive(zipPath);
                        DirectoryInfo dirInfo = new DirectoryInfo(extractionFolder);
                        // innerName is the upload's name without ".zip", so "roads.gdb.zip" gives
                        // "roads.gdb". The archive path itself then becomes the source.
                        if (Path.GetExtension(innerName) == ".gdb") //File GDB
                        {
                            shapefileName = zipPath;
                            break;
                        }
                        
                        // The order of these checks sets the priority: a geodatabase wins over a
                        // raster, and a raster wins over a shapefile.
                        if (FindFiles(dirInfo,"*.gdb").Count > 0)//File GDB
                        {

                           shapefileName = FindFirstFile("*.gdb", dirInfo);
                        }
                        else if (FindFiles(dirInfo, "*.tif").Count > 0)//raster
                        {
                            shapefileName = FindFirstFile("*.tif", dirInfo);
                        }
                        else  //shapefile
                        {
                            shapefileName = FindFirstFile("*.shp", dirInfo);
                            // The result is discarded; this call only makes the import fail when
                            // no .shx index file accompanies the .shp.
                            FindFirstFile("*.shx", dirInfo);
                        }
                        break;
                    
                    case ".gdb":  //File GDB
                        extractionFolder = ExtractArchive(zipPath);
                        DirectoryInfo gdbDirInfo = new DirectoryInfo(extractionFolder);
                        shapefileName = FindFirstFile(("*" + extension), gdbDirInfo);
                        break;
                    case ".out":
                    case ".tif":
                        shapefileName = zipPath;
                        break;
                    default:
                        throw new ImportException("Not a supported source file format: " + extension);

                }

                OSGeo.OGR.DataSource dataSource = null;
                var tables = tableService.ReadTables(shapefileName, out layersToSerialize, out dataSource);
                for (int i = 0; i < tables.Count; i++)
                {
                    Table table = (tables)[i];
                    // The first table gets the plain name and the rest get its index appended, for
                    // example "roads", "roads1", "roads2".
                    table.Name = name + (i == 0 ? "" : i.ToString());
                    var tableShapeFileInterface = new TableImporter(tableNameResolver.Resolve("", table), table);

                    // Exactly one entry is added per iteration, so fileNames[i] matches tables[i].
                    fileNames.Add(tableShapeFileInterface.Import(serviceId, true, false, true, null, true));


                    CriteriaSession metadataBuilder = new CriteriaSession();
                    // The name is stripped of two extensions, so "roads.a.b" yields "roads".
                    metadataBuilder.BuildMetadata(Path.GetFileNameWithoutExtension( Path.GetFileNameWithoutExtension( fileNames[i])), serviceId, true);
                    metadataBuilder.Dispose();
                    layerService.PrepareLayerFolder(LayerConfig.APILayerRootPath, serviceId);
                    var layer = layerService.AddLayer(new Layer()
                    {
                        Name = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fileNames[i])),
                        ServiceId = serviceId,
                        IsODataEnabled = oDataEnabled
                    });
                    layers.Add(layer);
                    var config = LayerConfigProvider.GetLayerConfig(layer.Id);
                    Envelope ext = new Envelope();
                    // layersToSerialize is indexed in step with tables; the envelope is filled by
                    // reference and then saved as the layer's extent.
                    this.tableService.ImportFeatures(layersToSerialize[i], config, ref ext, srsWkt);
                    layer.Extent = ext;
                    layerService.UpdateLayer(layer);
                }
                // Disposed only after the loop has finished with the layers read alongside it.
                dataSource.Dispose();
                #region Clean up leftover files
                if (!String.IsNullOrEmpty(extractionFolder))
                {
                    tempFileCleaner.DeleteDirectory(extractionFolder);
                }

                if (File.Exists(zipPath))
                {
                    File.Delete(zipPath);
                } 
                #endregion

                return layers;
            }
            catch (Exception e)
            {
                foreach (var failedToAddItem in layers)
                {
                    // Layers whose Id is still zero are skipped.
                    if (failedToAddItem.Id != 0)
                    {
                        layerService.Remove(failedToAddItem.Id, MetadataType.Layer);
                    }
                }
                foreach (var fileName in fileNames)
                {
                    if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        File.Delete(fileName);
                        // The cache is invalidated after each file deleted.
                        CacheInvalidator.Invalidate();
                    }
                }
                throw e;
            }

        }
        #region Private Helper Methods

        private string SaveUploadedFile(HttpPostedFileBase shapeFile)
        {
            var appPath = HttpRuntime.AppDomainAppPath;
            // Each upload gets its own folder under ExtractionProcessing\Uploads, named by a
            // 32-hex-digit GUID, so files from different uploads do not collide.
            string extractionProcessingPath = string.Format(@"{0}ExtractionProcessing\{1}\{2}",
                appPath, "Uploads",Guid.NewGuid().ToString("N"));
            if (!Directory.Exists(extractionProcessingPath))
            {
                Directory.CreateDirectory(extractionProcessingPath);
            }
            // GetFileName keeps only the file name, dropping any directory part sent by the
            // client.
            string shapeFilePath = Path.Combine(extractionProcessingPath, Path.GetFileName(shapeFile.FileName));
            shapeFile.SaveAs(shapeFilePath);
            return shapeFilePath;
        }

        private string ExtractArchive(string filePath)
        {
            // The archive is extracted beside itself, so the returned folder is the upload folder.
            // Deleting it later also removes the upload. ZipFile.ExtractToDirectory throws if an
            // entry would overwrite an existing file.
            string destPath = Path.GetDirectoryName(filePath);
            ZipFile.ExtractToDirectory(filePath, Path.GetDirectoryName(filePath));
            return destPath;
        }

        #endregion



    }
}
