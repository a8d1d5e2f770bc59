#region Using Directives

using CydeTia.Configs;
using CydeTia.Core;
using CydeTia.Core.resources;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using NMG.Core.Domain;
using NHibernate;
using OSGeo.OGR;
using SpatialDataImport;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Web;

#endregion

namespace CydeTia.Services
{
    /// <summary>
    /// Upload service layer, runs all the business logic for the Layer Upload service
    /// </summary>
    [System.ComponentModel.LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class UploadFileService
    {
        private readonly AdminService _adminService;
        private readonly DirectoryHelper _directoryHelper;
        private readonly MappingGeneraterHelper _mappingGeneraterHelper;
        private readonly LayerImporter _converter;

        /// <summary>
        /// Finds the file with the defined extension
        /// </summary>
        /// <param name="extension">The extension of the file being searched for</param>
        /// <param name="dirInfo">The directory information of the directory being searched</param>
        /// <returns>Returns the file name</returns>
        private string getFile(string extension, DirectoryInfo dirInfo)
        {
            // Returns the first match from a depth-first search, so a file in the top folder wins
            // over one in a subfolder. Throws CustomException when nothing matches, which is how
            // every caller enforces that a required file exists.
            List<FileInfo> files = find(dirInfo, extension);
            if (files.Count == 0)
            {
                throw new CustomException(Messages.UploadFileService__getFile_File_does_not_have_geo_data);
            }
            string fileName = files[0].FullName;
            return fileName;
        }

        /// <summary>
        /// Finds all the files with the extension. This is used to find a shapefile to upload it to the database
        /// </summary>
        /// <param name="dirInfo">The directory where the zip was unzipped</param>
        /// <param name="extension">The extension that is being searched for</param>
        /// <returns>Returns a lsit with the file names that are found with the extension</returns>
        private List<FileInfo> find(DirectoryInfo dirInfo, string extension)
        {
            // The extension is used as a GetFiles search pattern, so it may hold wildcards. Files
            // in this folder are listed before any found in subfolders.
            List<FileInfo> files = dirInfo.GetFiles(extension).ToList();
            DirectoryInfo[] directories = dirInfo.GetDirectories();
            foreach (DirectoryInfo dir in directories)
            {
                files.AddRange(find(dir, extension));
            }

            return files;
        }

        /// <summary>
        /// Imports a layer to the database from the given file path
        /// </summary>
        /// <param name="connectionString">The connection string of where the file is</param>
        /// <param name="fullFilePath">The full path of the file</param>
        /// <param name="tableName">The table name of the feature class for the layer</param>
        /// <param name="serviceId">The service id that the layer is going to be added to</param>
        /// <param name="connectionHubId">The connection id for the websocket</param>
        /// <param name="isODataEnabled">True/False if the layer needs to expose an OData endpoint</param>
        /// <returns>Returns tha layer id that was created</returns>
        public List<LayerConfig> AddLayerFromFile(string connectionString, string fullFilePath, string tableName, int serviceId, string connectionHubId, bool isODataEnabled)
        {
            // Declared outside the try so the outer catch can remove metadata for layers created
            // before a failure.
            List<int> layerIdsCreated = new List<int>();
            try
            {
                string fileExtension = Path.GetExtension(fullFilePath).ToLower();
                string fileNameNoExtension = Path.GetFileNameWithoutExtension(fullFilePath);
                string folder = string.Empty;
                string filePath;
                switch (fileExtension)
                {
                    case ".gdb":
                        // Extracts next to the uploaded file, and the returned folder is deleted
                        // as a whole after a successful import. For a file saved by UploadFile,
                        // that folder holds only this upload. ExtractToDirectory throws if an
                        // entry already exists there.
                        folder = Unzip(fullFilePath);
                        DirectoryInfo directory = new DirectoryInfo(folder);
                        // Checks the extension left after ".gdb" is stripped, e.g. "a.b.gdb" gives
                        // ".b". On a match, the uploaded file itself goes to the importer instead
                        // of a file from the extracted folder.
                        if (Path.GetExtension(fileNameNoExtension) == config.GDBZip)
                        {
                            filePath = fullFilePath;
                        }
                        else if (find(directory, config.ExtShxSingle).Count > 0)
                        {
                            filePath = getFile(config.ExtShxSingle, directory);
                            // The result is not used; the call only makes the import fail when no
                            // matching companion file exists.
                            string temp = getFile(config.SpatialRefPrj, directory);
                        }
                        else if (find(directory, config.ExtShp).Count > 0)
                        {
                            filePath = getFile(config.ExtShp, directory);
                        }
                        else if (find(directory, config.ExtKmlKmz).Count > 0)
                        {
                            filePath = getFile(config.ExtKmlKmz, directory);
                        }
                        else
                        {
                            filePath = getFile(config.DBExtension, directory);
                            // As above, this only requires the companion file to be present.
                            string temp = getFile(config.DBExtensionXML, directory);
                        }

                        break;
                    case ".shpzip":
                        folder = Unzip(fullFilePath);
                        DirectoryInfo shapeFileDir = new DirectoryInfo(folder);
                        filePath = getFile(config.ExtShxSingle, shapeFileDir);
                        break;
                    case ".kml":
                    case ".kmz":
                        filePath = fullFilePath;
                        break;
                    default:
                        throw new CustomException(Messages.UploadFileService_AddLayerFromFile_File_type_not_supported_ + fileExtension);
                }

                DataSource dataSource;
                List<OSGeo.OGR.Layer> layers;
                // The returned tables and layers line up by index; layers[i] is imported into the
                // layer built from tables[i].
                List<Table> tables = _converter.OpenDataSource(filePath, out layers, out dataSource);

                ServiceConfig service = MetaDataConfigHelper.FindServerConfig(serviceId, true);

                using (ITransaction trans = ContextPerRequest.GetCurrentSession().BeginTransaction())
                {
                    try
                    {
                        for (int i = 0; i < tables.Count; i++)
                        {
                            Table table = tables[i];
                            // The first table keeps tableName and later ones get their index, e.g.
                            // "roads", "roads1", "roads2".
                            table.Name = tableName + (i == 0 ? string.Empty : i.ToString());
                            CustomSqlMappingGenerator customSqlMappingGenerator =
                                new CustomSqlMappingGenerator(
                                    _mappingGeneraterHelper.CreateApplicationPreferences(string.Empty, table), table);
                            string layerName;
                            string mapping = customSqlMappingGenerator.GenerateMapping(serviceId,
                                out layerName, true, false, true, null, true);

                            SessionManager sessionManager = new SessionManager();
                            sessionManager.OpenSessionForServer(mapping, serviceId, true);
                            sessionManager.Dispose();
                            _adminService.FindActiveItemById(config.ServiceId, serviceId);
                            var layer =
                                _adminService.CreateLayer(new CydeTia.Models.AdminViewModels.Layer()
                                {
                                    Name = layerName,
                                    XmlMapping = mapping,
                                    ServiceId = serviceId,
                                    IsODataEnabled = isODataEnabled
                                });

                            var layerConfig = MetaDataConfigHelper.FindLayerById(layer.Id, false);

                            CydeTia.Models.Envelope extent = new CydeTia.Models.Envelope();

                            // The last argument is true only when the lowercased upload extension
                            // equals config.ExtShpZip.
                            _converter.ImportLayer(layers[i], layerConfig, ref extent, connectionHubId,
                                fileExtension.Equals(config.ExtShpZip));

                            // The extent is stamped with the service's wkid whatever the source
                            // file's reference is.
                            extent.spatialReference =
                                new WkidBasedSpatialReference() {wkid = service.SpatialReference};
                            layer.Extent = extent;
                            _adminService.UpdateLayerExtent(layer.Id, layer.Extent);
                            layerIdsCreated.Add(layer.Id);
                        }

                        // Commits only after every table is imported, so one failing table rolls
                        // back the whole batch.
                        trans.Commit();
                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                        throw e;
                    }
                }

                // These cleanup steps run only after the commit; an exception skips them.
                dataSource.Dispose();

                // folder stays empty for .kml and .kmz, so nothing is deleted for those.
                if (!string.IsNullOrEmpty(folder))
                {
                    _directoryHelper.DeleteDirectory(folder);
                }

                if (File.Exists(fullFilePath))
                {
                    File.Delete(fullFilePath);
                }

                return MetaDataConfigHelper.GetLayersByIds(layerIdsCreated);
            }
            catch (Exception)
            {
                // Ids recorded before the failure get their metadata deleted. A zero id is
                // skipped, and throw; keeps the original stack trace.
                foreach (int id in layerIdsCreated)
                {
                    if (id != 0)
                    {
                        _adminService.DeleteMetadata(id, MetadataType.Layer, true);
                    }
                }
                
                throw;
            }
        }

        private string saveFile(HttpPostedFileBase file)
        {
            // Each upload gets its own folder under the application root, named by a GUID with no
            // hyphens. Path.GetFileName drops any client-side directory part of the name.
            string folder = HttpRuntime.AppDomainAppPath + "\\" + Guid.NewGuid().ToString("N");
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            string fileName = Path.Combine(folder, Path.GetFileName(file.FileName));
            file.SaveAs(fileName);
            return fileName;
        }

        private string Unzip(string fullFilePath)
        {
            // Returns the archive's own folder, not a new one.
            string folder = Path.GetDirectoryName(fullFilePath);
            ZipFile.ExtractToDirectory(fullFilePath, Path.GetDirectoryName(fullFilePath));
            return folder;
        }

        /// <summary>
        /// Public method that uploads a file to the server
        /// </summary>
        /// <param name="file">The file that is being uploaded</param>
        /// <returns>Returns the file path of where the file was saved</returns>
        public string UploadFile(HttpPostedFileBase file)
        {
            return saveFile(file);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UploadFileService" /> class.
        /// Default constructor
        /// </summary>
        public UploadFileService()
        {
            _adminService = new AdminService();
            _directoryHelper = new DirectoryHelper();
            _mappingGeneraterHelper = new MappingGeneraterHelper();
            _converter = new LayerImporter();
        }

        static UploadFileService()
        {
            // Runs once per app domain before first use. If validation throws, every later use of
            // this type fails with TypeInitializationException.
            System.ComponentModel.LicenseManager.Validate(typeof(UploadFileService));
        }
    }
}
