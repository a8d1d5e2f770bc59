/*
 * Decides the product tier (Basic, Pro, Trial or Enterprise) from the license file and enforces
 * that tier's limits on services and layers. The constructor loads the license, fixes the tier
 * once and shares it with Licensing2.LicenseKeyProvider; every check then reads that stored tier.
 * Pro and Basic are restricted: feature servers and cached map services are refused or disabled.
 * Basic also allows only default connections and at most five enabled layers. Callers get an
 * UnsupportedServerException when a request breaches the tier.
 */
namespace Licensing3
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using CydeTia.Configs;
    using CydeTia.Models.AdminViewModels;
    using ConnectionAdmin;
    using SettingsAccess;
    using LicenseValidation;
    using Localization;
    using ServiceLayerManagement;
    using ServerHelper = CydeTia.Core.ServerHelper;
    using Hosting;
    using App.Errors;

    internal class LicenseGate
    {
        private Connection connection;
        private ConnectionManager2 connectionManager;
        private SettingsStore settingsStore;

        private VersionType versionType;
        /// <summary>
        /// Tiers for which IsRestricted returns false, so every check below is skipped for them.
        /// </summary>
        private readonly List<VersionType> unrestrictedVersions;

        public LicenseGate()
        {
            connection = new Connection();
            connectionManager = new ConnectionManager2();
            settingsStore = new SettingsStore();
            unrestrictedVersions = new List<VersionType>
            {
                VersionType.Enterprise,
                VersionType.Trial
            };
            // The tier is computed only here, so later calls to BuildLicenseInfo or
            // UploadLicenseFile do not change the restrictions this instance applies.
            versionType = DetermineVersionType();
            Licensing2.LicenseKeyProvider.DecidedVersionType = versionType;
        }

        /// <summary>
        /// An invalid license gives Basic. A trial still within its evaluation days gives Trial, or
        /// Basic if forced. License type 1 gives Enterprise, and the forcing variable is not
        /// checked for it. Anything else gives Pro, or Basic if forced. A trial past its last day,
        /// for example day 31 of 30, falls through to the later checks.
        /// </summary>
        private VersionType DetermineVersionType()
        {
            LoadLicenseFile();
            if (!LicenseValidator.IsLicenseValid())
            {
                return VersionType.Basic;
            }
            if (LicenseValidator.IsTrial() &&
                LicenseValidator.GetCurrentEvaluationDay() <= LicenseValidator.GetTotalEvaluationDays())
            {
                if (IsForcedBasicVersion())
                    return VersionType.Basic;
                return VersionType.Trial;
            }
            if (LicenseValidator.GetLicenseType() == 1)
            {
                return VersionType.Enterprise;
            }
            if (IsForcedBasicVersion())
                return VersionType.Basic;
            return VersionType.Pro;
        }

        /// <summary>
        /// Any non-empty value in the environment variable forces Basic.
        /// </summary>
        private bool IsForcedBasicVersion()
        {
            return !String.IsNullOrEmpty(Environment.GetEnvironmentVariable(StringResources.GetString2(38276)));
        }

        internal void ValidateLayerAccess(Layer _Layer)
        {
            if(IsRestricted())
            {
                var serviceConfig = ServiceLayerHelpers.GetServiceById(_Layer.ServiceId);
                if (serviceConfig.ServiceType == ServiceType.FeatureServer)
                    throw new UnsupportedServerException(StringResources.GetString2(38314));
                if (serviceConfig.ServiceType == ServiceType.MapService && serviceConfig.IsCached)
                    throw new UnsupportedServerException(StringResources.GetString2(38440));

                // Counts the layers of uncached map services on default connections across the
                // host config. With five such layers already present, a sixth is rejected on
                // Basic.
                if (versionType == VersionType.Basic && HostConfigLoader.GetHostConfig().ServiceConfigs.Where(s => s.ServiceType == ServiceType.MapService && !s.IsCached && s.Connection.IsDefault).SelectMany(s => s.LayerConfigs).Count() >= 5)
                {
                    throw new UnsupportedServerException(StringResources.GetString2(38558));
                }
            }
        }

        private bool IsRestricted()
        {
            return !unrestrictedVersions.Contains(versionType);
        }

        internal void ValidateServiceConnection(Service Service)
        {
            if (IsRestricted())
            {
                // Looks up the connection record by id and reads a boolean flag from it. On Basic,
                // a false flag rejects the service.
                if (versionType == VersionType.Basic && !(bool)((Hashtable)connectionManager.FindRecordById(StringResources.GetString2(13188), Service.ConnectionId))[StringResources.GetString2(13226)])
            {
                    throw new UnsupportedServerException(StringResources.GetString2(38828));
                }
            }
        }

        internal void ValidateServiceType(Service Service)
        {
            if (IsRestricted())
            {
                if (Service.ServiceType == ServiceType.FeatureServer)
                    throw new UnsupportedServerException(StringResources.GetString2(38314));
                if (Service.ServiceType == ServiceType.MapService && Service.IsCached)
                    throw new UnsupportedServerException(StringResources.GetString2(38972));
            }
        }

        /// <summary>
        /// Calls DetermineVersionType again, which reloads the license file, so the result reflects
        /// the current file even though the gate's own tier does not change. Only the fields for
        /// the reported tier are filled.
        /// </summary>
        internal LicenseInfo BuildLicenseInfo()
        {
            LicenseInfo licenseInfo = new LicenseInfo();
            licenseInfo.HardwareId = LicenseValidator.GetHardwareId();
            licenseInfo.VersionType = DetermineVersionType();
            if (licenseInfo.VersionType == VersionType.Enterprise || licenseInfo.VersionType == VersionType.Pro)
            {
                if (LicenseValidator.HasExpiration())
                {
                    licenseInfo.ExpiredDate = LicenseValidator.GetExpirationDate();
                }
                else
                {
                    licenseInfo.ExpiredDate = null;
                }
            }
            else if (licenseInfo.VersionType == VersionType.Trial)
            {
                licenseInfo.TotalEvaluationDay = LicenseValidator.GetTotalEvaluationDays();
                licenseInfo.CurrentEvaluationDay = LicenseValidator.GetCurrentEvaluationDay();
            }
            return licenseInfo;
        }

        private void LoadLicenseFile()
        {
            try
            {
                // The stored setting holds only a file name, which is combined with the
                // application root. When the file is absent, nothing is loaded and validation sees
                // whatever state it already had.
                string FileName = settingsStore.GetSetting(StringResources.GetString2(39088));
                string licensePath = string.Format(StringResources.GetString2(14318), HttpRuntime.AppDomainAppPath, FileName);
                if (File.Exists(licensePath))
                {
                    // Loading is capped at ten seconds. Any failure, including a timeout, is
                    // swallowed here, so DetermineVersionType goes on to its validity check.
                    RunWithTimeout(TimeSpan.FromMilliseconds(10000), () => LicenseValidator.LoadLicense(licensePath));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true when the block finishes in time. On timeout it throws instead of returning
        /// false.
        /// </summary>
        public bool RunWithTimeout(TimeSpan timeSpan, Action codeBlock)
        {
            try
            {
                Thread thread = null;
                Task t = Task.Factory.StartNew(() =>
                {
                    // The worker thread is captured so that it can be aborted if the wait runs
                    // out.
                    thread = Thread.CurrentThread;
                    codeBlock();
                });
                // Wait throws an AggregateException if the block faults within the timeout; the
                // catch below rethrows its first inner exception.
                t.Wait(timeSpan);
                bool isCompleted = t.IsCompleted;
                if (!t.IsCompleted)
                {
                    thread.Abort();
                    // Clears the stored license file name before throwing, so later loads no
                    // longer point at the file that hung.
                    settingsStore.SetSetting(StringResources.GetString2(39088), "");
                    throw new UnsupportedServerException(StringResources.GetString2(39122));
                }
                return isCompleted;
            }
            catch (AggregateException ex)
            {
                throw ex.InnerExceptions[0];
            }
        }

        /// <summary>
        /// Only sets IsDisabled and never clears it, so a service disabled earlier stays disabled.
        /// </summary>
        internal void DisableRestrictedServices(List<Service> ListService)
        {
            if (IsRestricted())
            {
                foreach (var service in ListService)
                {
                    if (service.ServiceType == ServiceType.FeatureServer
                        || (service.ServiceType == ServiceType.MapService && service.IsCached))
                    {
                        service.IsDisabled = true;
                    }
                    if (versionType == VersionType.Basic && !service.Connection.IsDefault)
                    {
                        service.IsDisabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Disables every layer, then re-enables them in list order, counting only layers whose
        /// service is enabled. For example, on Basic with seven layers where layer 3's service is
        /// disabled, layers 1, 2, 4, 5 and 6 end up enabled. It relies on the services' IsDisabled
        /// values being set beforehand, as DisableRestrictedServices does. Single throws unless
        /// exactly one service matches a layer.
        /// </summary>
        internal void EnableLayersWithinLimit(List<Layer> ListLayer, List<Service> ListService)
        {
            if (IsRestricted())
            {
                int MaxEnable = int.MaxValue;
                if (versionType == VersionType.Basic)
                    MaxEnable = 5;
                ListLayer.ForEach(l =>
                {
                    l.IsDisabled = true;
                });
                int numberCountLayer = 0;
                foreach (var layer in ListLayer)
                {
                    if (numberCountLayer >= MaxEnable)
                        break;
                    var service = ListService.Single(s => s.Id == layer.ServiceId);
                    if (!service.IsDisabled)
                    {
                        layer.IsDisabled = false;
                        numberCountLayer++;
                    }
                }
            }
        }

        internal void EnsureLayerEnabled(LayerConfig _LayerConfig)
        {
            if (IsRestricted())
            {
                if (_LayerConfig.IsDisabled)
                    throw new UnsupportedServerException(String.Format(StringResources.GetString2(39172), _LayerConfig.Name));
            }
        }

        internal void ValidateLayerConfigById(int _IndexLayer)
        {
            // The layer config is looked up even for unrestricted tiers; only the check itself is
            // skipped.
            LayerConfig layerConfig = ServiceLayerHelpers.GetLayerConfigById(_IndexLayer);
            EnsureLayerEnabled(layerConfig);
        }

        internal void ValidateServiceConfigById(int _ServiceID)
        {
            if (IsRestricted())
            {
                ServiceConfig serviceConfig = ServiceLayerHelpers.GetServiceById(_ServiceID);
                if (serviceConfig.IsDisabled)
                    throw new UnsupportedServerException(String.Format(StringResources.GetString2(39326), serviceConfig.Name));
            }
        }

        internal LicenseInfo UploadLicenseFile(HttpPostedFileBase file)
        {
            string fileName = HttpRuntime.AppDomainAppPath;
            // Path.GetFileName strips any directory part of the uploaded name, so the file is
            // saved directly under the application root.
            string filePath = Path.Combine(fileName, Path.GetFileName(file.FileName));
            try
            {
                // Removes earlier files that match the pattern, except those containing the
                // excluded text. A failure here is logged and the upload still proceeds.
                foreach(var f in Directory.GetFiles(fileName, StringResources.GetString2(39484)))
                {
                    if (!f.Contains(StringResources.GetString2(39506)))
                    {
                        File.Delete(f);
                    }
                }
            }
            catch (Exception ex)
            {
                ServerHelper.LogException(ex);
            }
            file.SaveAs(filePath);
            settingsStore.SetSetting(StringResources.GetString2(39088), Path.GetFileName(file.FileName));
            // Reads back the newly saved license to report its tier and dates.
            return BuildLicenseInfo();
        }
    }
}
