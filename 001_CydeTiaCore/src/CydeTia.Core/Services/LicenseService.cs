/*
 * Decides which edition (Basic, Trial, Pro or Enterprise) the application runs under and enforces
 * that edition's limits on services and layers. The constructor loads the license file named in
 * settings, with a time limit, and classifies the result once into _versionType, which every later
 * check reads. The Validate methods throw CustomException to block an add or edit.
 * DisableRestrictedServices and EnableLayersWithinLimit instead set IsDisabled flags on lists the
 * caller passes in. UploadLicense replaces the license file, records its name in settings and
 * returns freshly computed license details.
 */
using CydeTia.Configs;
using CydeTia.Core.resources;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.CydeTiaViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace CydeTia.Services
{
    /// <summary>
    /// All limits apply only when IsPremiumVersion is true, which is the case for Basic and Pro;
    /// Enterprise and Trial pass every check unchanged.
    /// </summary>
    public class LicenseService
    {
        #region Private fields

        /// <summary>
        /// Versions available
        /// </summary>
        private readonly List<VersionType> VersionsAvailable;

        /// <summary>
        /// connection service
        /// </summary>
        private readonly ConnectionService _connectionService;

        /// <summary>
        /// Setting service
        /// </summary>
        private readonly SettingService settingService;

        /// <summary>
        /// Connection
        /// </summary>
        private Connection _connection;

        /// <summary>
        /// Version type
        /// </summary>
        private readonly VersionType _versionType;

        #endregion

        #region Constructors

        /// <summary>
        /// settingService must be assigned before GetVersionType runs, because ConvertLicenseToFile
        /// reads the license file name through it. _versionType is computed only here, so a license
        /// uploaded later does not change this instance's checks.
        /// </summary>
        public LicenseService()
        {
            VersionsAvailable = new List<VersionType>
            {
                VersionType.Enterprise,
                VersionType.Trial
            };
            _connectionService = new ConnectionService();
            settingService = new SettingService();
            _connection = new Connection();

            // Get the version type
            _versionType = GetVersionType();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Get the version type
        /// </summary>
        /// <returns></returns>
        private VersionType GetVersionType()
        {
            // Find the file which contains the license data
            ConvertLicenseToFile();

            // The order of tests decides the edition. Unregistered gives Basic. A trial whose
            // remaining days are within the limit gives Trial, and that test comes before the
            // license type, so a trial never reaches Enterprise. License type 1 gives Enterprise.
            // Anything else gives Pro, except that Trial and Pro both fall back to Basic when
            // IsInsideAzure is true.
            if (!LicenseApi.NMGLicense.IsRegistered())
                return VersionType.Basic;

            if (LicenseApi.NMGLicense.IsTrail() && LicenseApi.NMGLicense.GetRemainedTrialDay() <= LicenseApi.NMGLicense.TrialLimit())
            {
                if (IsInsideAzure())
                    return VersionType.Basic;

                return VersionType.Trial;
            }

            if (LicenseApi.NMGLicense.GetLicenseType() == 1)
                return VersionType.Enterprise;

            if (IsInsideAzure())
                return VersionType.Basic;

            return VersionType.Pro;
        }

        /// <summary>
        /// Check if the application is hosted inside Azure
        /// </summary>
        /// <returns>True if hosted inside Azure</returns>
        private bool IsInsideAzure()
        {
            // Only checks that this environment variable is set and non-empty; its value is never
            // read.
            return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WEBSITE_HOME_STAMPNAME"));
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Validate layer
        /// </summary>
        /// <param name="layer">Layer</param>
        internal void ValidateLayer(Layer layer)
        {
            if (IsPremiumVersion())
            {
                // Get the service configuration which contain the layer
                var serviceConfig = MetaDataConfigHelper.FindServerConfig(layer.ServiceId, false);

                // Check if service is FEATURE_SERVER type
                if (serviceConfig.ServiceType == ServiceType.FeatureServer)
                    throw new CustomException(Messages.LicenseService_ValidateService_Feature_Services_are_not_available_with_the_BASIC_PRO_version);

                // Check if service is TILE_SERVER type and is cached
                if (serviceConfig.ServiceType == ServiceType.TileServer && serviceConfig.IsCached)
                    throw new CustomException(Messages.LicenseService_ValidateLayer_Tile_Caches_are_not_available_with_the_BASIC_PRO_version_);

                // Check if version is BASIC and layer count is bigger than 5
                if (_versionType == VersionType.Basic)
                {
                    // Counts layer configs across non-cached tile services on the default
                    // connection. For example, with 3 such services holding 2, 2 and 1 layers the
                    // total is 5, so the next layer is rejected.
                    var totalLayer = Singleton.GetHostConfig().ServiceConfigs
                            .Where(s => s.ServiceType == ServiceType.TileServer && !s.IsCached && s.Connection.IsDefault)
                            .SelectMany(s => s.LayerConfigs)
                            .Count();

                    if (totalLayer >= 5)
                        throw new CustomException(Messages.LicenseService_ValidateLayer_You_ve_reached_the_maximum_number_of_layers_allowed_with_the_BASIC_version__Please_upgrade_to_PRO_ENTERPRISE_to_add_unlimited_layers_);
                }
            }
        }

        /// <summary>
        /// Check if version is free version or not
        /// </summary>
        /// <returns>True if is free version</returns>
        private bool IsPremiumVersion()
        {
            return !VersionsAvailable.Contains(_versionType);
        }

        /// <summary>
        /// Validate the service connection during add service
        /// </summary>
        /// <param name="servcie">Service</param>
        internal void ValidateServiceConnection(Service servcie)
        {
            // The connection record is read as a Hashtable and its default flag is cast to bool,
            // so a missing key or a non-bool value throws instead of giving false.
            if (IsPremiumVersion() &&
                _versionType == VersionType.Basic &&
                !(bool)((Hashtable)_connectionService._findActiveItemById("Connection", servcie.ConnectionId))[ConstInternal.LAYER_POSTGIS_DEFAULT])
            {
                throw new CustomException(Messages.LicenseService_ValidateServiceConnection_Multiple_database_connections_are_not_available_with_the_BASIC_version);
            }
        }

        /// <summary>
        /// Validate service during add service
        /// </summary>
        /// <param name="service"></param>
        internal void ValidateService(Service service)
        {
            // A service that passes this check can still fail ValidateServiceConnection under
            // Basic, where only the default connection is allowed.
            if (!IsPremiumVersion()) return;
            if (service.ServiceType == ServiceType.FeatureServer)
                throw new CustomException(Messages.LicenseService_ValidateService_Feature_Services_are_not_available_with_the_BASIC_PRO_version);
            if (service.ServiceType == ServiceType.TileServer && service.IsCached)
                throw new CustomException(Messages.LicenseService_ValidateService_Tile_Caches_are_not_available_with_the_BASIC_PRO_version);
        }

        /// <summary>
        /// Get license information 
        /// </summary>
        /// <returns>License information</returns>
        public LicenseInfo GetLicenseInfo()
        {
            // GetVersionType is called again here, so the license file is reloaded and the edition
            // is worked out fresh. The result can differ from the cached _versionType, for example
            // right after an upload.
            var nmgLicense = new LicenseInfo()
            {
                HardwareId = LicenseApi.NMGLicense.GetComputerId(),
                VersionType = GetVersionType(),
            };

            if (nmgLicense.VersionType == VersionType.Enterprise || nmgLicense.VersionType == VersionType.Pro)
            {
                // ExpiredDate is filled only once the license reports it has expired; an active
                // Pro or Enterprise license returns null.
                if (LicenseApi.NMGLicense.IsExpried())
                    nmgLicense.ExpiredDate = LicenseApi.NMGLicense.GetExpiredDate();
                else
                    nmgLicense.ExpiredDate = null;
            }
            else if (nmgLicense.VersionType == VersionType.Trial)
            {
                nmgLicense.TotalEvaluationDay = LicenseApi.NMGLicense.TrialLimit();
                nmgLicense.CurrentEvaluationDay = LicenseApi.NMGLicense.GetRemainedTrialDay();
            }

            return nmgLicense;
        }

        /// <summary>
        /// Load the current license from file
        /// </summary>
        private void ConvertLicenseToFile()
        {
            // Any failure, including the timeout exception from ExecuteWithTimeLimit, is
            // swallowed. GetVersionType then works from whatever NMGLicense already holds, and an
            // unloaded license leads to Basic.
            try
            {
                var licensePath = "";
                string fileName = settingService.Get(ConstInternal.NMG_LICENSE);
                // The path is built from the application root, the NMGHome folder and the stored
                // file name. A missing file skips the load and does not throw.
                licensePath = (HttpRuntime.AppDomainAppPath + ConstInternal.NMGHome + "\\" + fileName);
                if (File.Exists(licensePath))
                {
                    ExecuteWithTimeLimit(TimeSpan.FromMilliseconds(10000), () =>
                    {
                        LicenseApi.NMGLicense.LoadFromFile(licensePath);
                    });
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        public bool ExecuteWithTimeLimit(TimeSpan timeSpan, Action codeBlock)
        {
            try
            {
                Thread thread = null;
                // The worker thread is captured inside the task so it can be aborted if the time
                // limit passes. The codeBlock runs on that pool thread, not on the caller's.
                var task = Task.Factory.StartNew(() =>
                {
                    thread = Thread.CurrentThread;
                    codeBlock();
                });

                // Wait returns after the task finishes or the timeout elapses, whichever comes
                // first. A task that fails in time makes Wait throw an AggregateException, which
                // is handled below.
                task.Wait(timeSpan);

                var ret = task.IsCompleted;
                if (!task.IsCompleted)
                {
                    // On timeout the stored license name is cleared, so later loads find no file
                    // and give Basic until a new license is uploaded.
                    thread.Abort();
                    settingService.Set(ConstInternal.NMG_LICENSE, string.Empty);
                    throw new CustomException(Messages.LicenseService_ExecuteWithTimeLimit_Can_t_load_license_file);
                }

                return ret;
            }
            catch (AggregateException ae)
            {
                // The first inner exception is rethrown, so callers see the loading error itself
                // rather than the wrapper.
                throw ae.InnerExceptions[0];
            }
        }

        /// <summary>
        /// Validate service during add / edit / load
        /// </summary>
        /// <param name="services"></param>
        internal void DisableRestrictedServices(List<Service> services)
        {
            // Flags are only ever set to true here and never reset, so a service that arrives
            // disabled stays disabled.
            if (!IsPremiumVersion()) return;

            // Found disabled services
            foreach (var service in services)
            {
                // Service is TileServer type and is cached
                if (service.ServiceType == ServiceType.FeatureServer || (service.ServiceType == ServiceType.TileServer && service.IsCached))
                    service.IsDisabled = true;

                // Under Basic, any service on a non-default connection is disabled as well,
                // matching the single-connection rule in ValidateServiceConnection.
                if (_versionType == VersionType.Basic &&
                    !service.Connection.IsDefault)
                {
                    service.IsDisabled = true;
                }
            }
        }

        /// <summary>
        /// Validate layer changed default state
        /// </summary>
        /// <param name="layers"></param>
        internal void EnableLayersWithinLimit(List<Layer> layers, List<Service> services)
        {
            // Every layer is disabled first, then layers are re-enabled in list order until the
            // quota is used, so the caller's list order decides which layers survive. Example:
            // under Basic with 7 layers on enabled services, the first 5 are enabled and the last
            // 2 stay disabled. Under Pro the quota is int.MaxValue, so every layer on an enabled
            // service is enabled.
            if (IsPremiumVersion())
            {
                var maxLayer = int.MaxValue;

                // Version is Basic
                if (_versionType == VersionType.Basic)
                {
                    maxLayer = 5;
                }

                layers.ForEach(l => l.IsDisabled = true);
                var layerCount = 0;

                foreach (var layer in layers)
                {
                    if (layerCount >= maxLayer) return;

                    // Single throws unless exactly one service in the list matches the layer's
                    // ServiceId, so services must contain each layer's service exactly once.
                    if (!services.Single(s => s.Id == layer.ServiceId).IsDisabled)
                    {
                        layer.IsDisabled = false;
                        layerCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Validate layer enable state
        /// </summary>
        internal void ValidateLayerEnabled(LayerConfig layerConfig)
        {
            // Only reads the stored IsDisabled flag, which EnableLayersWithinLimit sets earlier;
            // the layer quota is not counted again here.
            if (IsPremiumVersion() && layerConfig.IsDisabled)
            {
                throw new CustomException(String.Format(Messages.LicenseService_ValidateLayerEnable_Layer___0___is_disabled__Please_upgrade_to_higher_plan_to_enable_this_layer, layerConfig.Name));
            }
        }

        /// <summary>
        /// Validate layer enable state
        /// </summary>
        internal void ValidateLayerEnabledById(int layerId)
        {
            // Looks up the layer config by id and applies the same disabled-flag check as
            // ValidateLayerEnabled.
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId, false);
            ValidateLayerEnabled(layerConfig);
        }

        /// <summary>
        /// Validate service state changing
        /// </summary>
        internal void ValidateServiceEnabled(int serviceId)
        {
            if (IsPremiumVersion())
            {
                // As with layers, this reads the stored IsDisabled flag set by
                // DisableRestrictedServices rather than checking service type or connection again.
                var serviceConfig = MetaDataConfigHelper.FindServerConfig(serviceId, false);
                if (serviceConfig.IsDisabled)
                {
                    throw new CustomException(String.Format(Messages.LicenseService_ValidateServiceEnableState_Service__0__is_disabled__Please_upgrade_to_higher_plan, serviceConfig.Name));
                }
            }
        }

        /// <summary>
        /// Upload license file
        /// </summary>
        /// <param name="file">License file</param>
        /// <returns>License information</returns>
        public LicenseInfo UploadLicense(HttpPostedFileBase file)
        {
            // Find default license file
            var defaultLicenseFolder = HttpRuntime.AppDomainAppPath;
            // GetFileName drops any client-supplied directory part, so the file is always saved
            // directly in the application root. Only an .rlf extension in any letter case is
            // accepted.
            var licenseFileName = Path.GetFileName(file.FileName);
            if (string.IsNullOrEmpty(licenseFileName) ||
                !string.Equals(Path.GetExtension(licenseFileName), ".rlf", StringComparison.OrdinalIgnoreCase))
            {
                throw new CustomException("The license file must be an .rlf file.");
            }
            var licensePath = Path.Combine(defaultLicenseFolder, licenseFileName);

            // Delete all other license files and keep the DefaultLicense.rlf
            try
            {
                // Every other .rlf file in the application root is deleted, except files whose
                // path contains "DefaultLicense.rlf". Delete errors are only logged, so the upload
                // continues even if old files remain.
                var licenseFiles = Directory.GetFiles(defaultLicenseFolder, "*.rlf");
                foreach (var l in licenseFiles)
                {
                    if (!l.Contains("DefaultLicense.rlf"))
                    {
                        File.Delete(l);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonFunctions.LogError(ex);
            }

            // Saving the new license file
            file.SaveAs(licensePath);

            // Update current license to session
            settingService.Set(ConstInternal.NMG_LICENSE, licenseFileName);

            // The setting is updated before this call, so GetLicenseInfo loads the license through
            // the newly stored file name.
            return GetLicenseInfo();
        }

        #endregion
    }
}
