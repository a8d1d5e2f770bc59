/*
 * Imports geographic files into new database tables and registers each as a layer of a service.
 * UploadFile saves a posted file in a new GUID folder under GISFiles. AddLayerFromFile extracts
 * zip or kmz archives beside the file, finds the data file by extension, and lets the shapefile
 * loader read it as tables. For each table it generates an NHibernate mapping, inserts the layer,
 * exports features while collecting their extent, and stores that extent. It then deletes the
 * extraction folder and the upload; if a step throws, the layers recorded so far are deleted
 * before rethrowing.
 */
using System;
using NHibernate.Criterion;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NMG.Core.Domain;
using CydeTia.Models.AdminViewModels;
using System.Web;
using System.IO.Compression;
using OGRInfo = SpatialExport.ShapefileLoader;

namespace CydeTia.Services
{
    class UploadShapeFileService
    {
        private MappingGeneraterHelper _mappingGeneraterHelper = new MappingGeneraterHelper();
        private AdminService _adminService = new AdminService();
        private OGRInfo _oGRInfo = new OGRInfo();
        private DirectoryHelper _directoryHelper = new DirectoryHelper();

        /// <summary>
        /// Returns the first match anywhere under the folder and throws CustomException when there
        /// is none.
        /// </summary>
        private string _getFile(string extension, DirectoryInfo d)
        {
            var files = this._getFiles(d, extension);

            if (files.Count == 0)
            {
                throw new CustomException("File does not have geo data");
            }
            return files[0].FullName;
        }

        /// <summary>
        /// Depth-first search: this folder's matches come first, then each subfolder's matches in
        /// the order GetDirectories returns them.
        /// </summary>
        private List<FileInfo> _getFiles(DirectoryInfo directory, string searchPattern)
        {
            var files = directory.GetFiles(searchPattern).ToList();
            var directories = directory.GetDirectories();
            foreach (DirectoryInfo subDirectory in directories)
            {
                files.AddRange(this._getFiles(subDirectory, searchPattern));
            }
            return files;
        }

        /// <summary>
        /// The result holds the configs of the created layers, in table order.
        /// </summary>
        internal List<LayerConfig> AddLayerFromFile(string connectionString, string fullFilePath, string tableName, int serviceId, string connectionHubId, bool isODataEnabled)
        {
            // Holds the ids of finished layers; the catch block deletes these if a later step
            // fails.
            var layerIds = new List<int>();
            var shapeFilePath = "";
            try
            {
                // Lowercased, so ".ZIP" and ".zip" take the same branch.
                var extension = Path.GetExtension(fullFilePath).ToLower();
                var fileName = Path.GetFileNameWithoutExtension(fullFilePath);
                var directoryPath = "";
                switch (extension)
                {
                    case ".zip":
                        // Extraction goes into the folder that holds the archive, and that folder
                        // is returned. For a file saved by UploadFile, this is its GUID folder.
                        directoryPath = this._extractZipFile(fullFilePath);
                        var dZip = new DirectoryInfo(directoryPath);
                        // fileName has ".zip" removed, so "data.gdb.zip" gives "data.gdb". A
                        // zipped geodatabase is passed to the loader as the zip path itself.
                        if (Path.GetExtension(fileName) == ".gdb")
                        {
                            shapeFilePath = fullFilePath;
                        }
                        else if (this._getFiles(dZip, "*.shp").Count > 0)
                        {
                            // A shapefile takes priority over .tab and .mif files. The .dbf lookup
                            // throws if the attribute file is missing.
                            shapeFilePath = this._getFile("*.shp", dZip);
                            var dBFPath = this._getFile("*.dbf", dZip);
                        }
                        else if (this._getFiles(dZip, "*.tab").Count > 0)
                        {
                            shapeFilePath = this._getFile("*.tab", dZip);
                        }
                        else
                        {
                            // This is the last option when there is no .shp or .tab; a missing
                            // .mif or .mid throws "File does not have geo data".
                            shapeFilePath = this._getFile("*.mif", dZip);
                            var dBFPath = this._getFile("*.mid", dZip);
                        }
                        break;
                    case ".kmz":
                        // A kmz is loaded through the first .kml found under the extraction
                        // folder.
                        directoryPath = this._extractZipFile(fullFilePath);
                        var dKmz = new DirectoryInfo(directoryPath);
                        shapeFilePath = this._getFile("*.kml", dKmz);
                        break;
                    case ".json":
                    case ".gml":
                    case ".geojson":
                    case ".kml":
                    case ".gpx":
                    case ".rss":
                        // Single-file formats are read from the upload path without extraction.
                        // directoryPath stays empty, so only the file itself is deleted later.
                        shapeFilePath = fullFilePath;
                        break;
                    default:
                        throw new CustomException("Not support for file type " + extension);
                }

                List<OSGeo.OGR.Layer> ogrLayers;
                OSGeo.OGR.DataSource dataSource = null;
                // The OGR layers come back alongside the tables, and ogrLayers[i] is paired with
                // table i below.
                var shapeLayerAsTables = this._oGRInfo.LoadTables(shapeFilePath, out ogrLayers, out dataSource);

                for (int i = 0; i < shapeLayerAsTables.Count; i++)
                {
                    Table to = shapeLayerAsTables[i];
                    // The first table keeps the base name and later ones get their index, e.g.
                    // three layers from "Roads" give Roads, Roads1, Roads2.
                    to.Name = tableName + (i == 0 ? "" : i.ToString());

                    var mappingPreferences = _mappingGeneraterHelper.CreateApplicationPreferences("", to);
                    CustomSqlMappingGenerator cMapper = new CustomSqlMappingGenerator(mappingPreferences, to);
                    string realTableName;
                    // The layer's Name is taken from the realTableName out value, not from
                    // to.Name.
                    string xmlMapping = cMapper.GenerateMapping(serviceId, out realTableName, true, false, true, null, true);

                    var dynamicSearch = new DynamicSessionHelper();
                    var itemSession = dynamicSearch.Session(xmlMapping, serviceId, true);
                    dynamicSearch.Dispose();

                    var serviceItem = this._adminService.FindActiveItemById("Service", serviceId);

                    var layer = new Layer
                    {
                        Name = realTableName,
                        XmlMapping = xmlMapping,
                        ServiceId = serviceId,
                        IsODataEnabled = isODataEnabled
                    };
                    // The inserted layer comes back with its new Id, which is used to look up its
                    // metadata config.
                    var layerResult = this._adminService.InsertLayer(layer);

                    var layerConfig = MetaDataConfigHelper.FindLayerById(layerResult.Id);

                    var envelop = new Envelope();

                    // The export needs that config, so it must follow InsertLayer. The envelope is
                    // filled by reference with the exported features' extent.
                    this._oGRInfo.ExportLayer(ogrLayers[i], layerConfig, ref envelop, connectionHubId);

                    layerResult.Extent = envelop;
                    // The extent is only known after export, so it is saved in a separate update.
                    this._adminService.UpdateLayerExtent(layerResult.Id, layerResult.Extent);

                    layerIds.Add(layerResult.Id);
                }

                // OGR layers belong to their data source, so it is disposed only after every layer
                // has been exported.
                dataSource.Dispose();

                // For archives this removes the whole folder, including the extracted files and
                // the upload.
                if (!string.IsNullOrEmpty(directoryPath))
                {
                    //Remove all directory when done
                    this._directoryHelper.DeleteDirectory(directoryPath);
                }

                // The existence check is needed because the folder deletion may already have
                // removed the upload.
                if (File.Exists(fullFilePath))
                {
                    File.Delete(fullFilePath);
                }

                return MetaDataConfigHelper.GetLayers(layerIds);
            }
            catch (Exception ex)
            {
                // Ids of 0 are skipped. The metadata of each recorded layer is deleted before the
                // exception is rethrown.
                foreach (int layerId in layerIds)
                {
                    if (layerId != 0)
                    {
                        this._adminService.DeleteMetadata(layerId, MetadataType.Layer);
                    }
                }
                throw ex;


            }
        }

        /// <summary>
        /// Adds a spatial index named GeoIndex on the layer's geometry column, with a bounding box
        /// taken from the stored extent. Nothing is created if an index of that name already exists
        /// on the table. An extent whose four bounds are all 0 skips the step.
        /// </summary>
        private void _addSpatialIndex(int layerId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);
            var extent = layerConfig.Extent;
            if (extent.xmin != 0 || extent.xmax != 0 || extent.ymin != 0 || extent.ymax != 0)
            {
                var dyncmSearch = new DynamicSessionHelper();
                var session = dyncmSearch.Session(layerConfig.ServiceId, false);
                // In the bracketed identifiers "]" is doubled; inside the OBJECT_ID string literal
                // "'" is doubled as well.
                string result = session.CreateSQLQuery(
                    string.Format(@"
                                            IF NOT EXISTS ( SELECT *  FROM sys.indexes  WHERE name='GeoIndex' 
                                                AND object_id = OBJECT_ID('[dbo].[{0}]'))
                                            BEGIN
	                                            CREATE SPATIAL INDEX GeoIndex
		                                               ON [dbo].[{1}]([{2}])
		                                              USING GEOMETRY_AUTO_GRID
		                                              WITH 
		                                               ( 
			                                             BOUNDING_BOX= (XMin=  {3},
							                                            YMin= {4},
							                                            XMax= {5},
							                                            YMax= {6})
		                                               )
                                            END
                        ", layerConfig.TableName.Replace("]", "]]").Replace("'", "''"), layerConfig.TableName.Replace("]", "]]"), layerConfig.GeoField.Replace("]", "]]"),
                            extent.xmin, extent.ymin, extent.xmax, extent.ymax)
                    ).ExecuteUpdate().ToString();
                dyncmSearch.Dispose();
            }



        }

        private string _uploadFile(HttpPostedFileBase file)
        {
            var rootPath = HttpRuntime.AppDomainAppPath;
            // Each upload gets its own GUID folder, so equal file names never collide and the
            // folder can later be removed as a unit.
            string directoryPath = string.Format("{0}\\{1}\\{2}", rootPath, "GISFiles", Guid.NewGuid().ToString("N"));

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            // Path.GetFileName keeps only the name part of the client-supplied file name.
            var fileName = Path.Combine(directoryPath, Path.GetFileName(file.FileName));
            file.SaveAs(fileName);
            return fileName;
        }

        private string _extractZipFile(string path)
        {
            // ExtractToDirectory throws if an entry would overwrite an existing file in that
            // folder.
            var parentPath = Path.GetDirectoryName(path);
            var directoryPath = path;
            ZipFile.ExtractToDirectory(directoryPath, Path.GetDirectoryName(directoryPath));
            return parentPath;
        }
        /// <summary>
        /// The returned disk path can be passed to AddLayerFromFile as fullFilePath.
        /// </summary>
        internal string UploadFile(HttpPostedFileBase file)
        {
            return this._uploadFile(file);
        }
    }
}
