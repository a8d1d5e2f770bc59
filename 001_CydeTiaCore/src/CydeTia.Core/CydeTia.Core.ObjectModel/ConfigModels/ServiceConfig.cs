/*
 * Extends an admin Service with its folder, its layer settings and two map extents. The
 * constructor sets its own defaults first and then copies properties from the given service via
 * PropertyCopier.
 */
using System.Collections.Generic;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using ObjectMapping;

namespace CydeTia.Configs
{
    public class ServiceConfig : CydeTia.Models.AdminViewModels.Service
    {
        private string _folder;
        private List<LayerConfig> _layerConfigs;
        private CydeTia.Models.Envelope _initialExtent;
        private CydeTia.Models.Envelope _fullExtent;

        /// <summary>
        /// The extents default to new Envelopes and LayerConfigs takes the passed list as is.
        /// PropertyCopier runs last, so any value it writes to these properties replaces those
        /// defaults.
        /// </summary>
        public ServiceConfig(CydeTia.Models.AdminViewModels.Service service, List<LayerConfig> layerConfigs)
        {
            _initialExtent = new CydeTia.Models.Envelope();
            _fullExtent = new CydeTia.Models.Envelope();

            LayerConfigs = layerConfigs;

            PropertyCopier.CopyProperties(this, service);
        }

        /// <summary>
        /// Folder is not set here and stays null until assigned or copied in.
        /// </summary>
        public string Folder
        {
            get
            {
                return _folder;
            }

            set
            {
                _folder = value;
            }
        }

        public List<LayerConfig> LayerConfigs
        {
            get
            {
                return _layerConfigs;
            }

            set
            {
                _layerConfigs = value;
            }
        }

        public CydeTia.Models.Envelope InitialExtent
        {
            get
            {
                return _initialExtent;
            }

            set
            {
                _initialExtent = value;
            }
        }

        public CydeTia.Models.Envelope FullExtent
        {
            get
            {
                return _fullExtent;
            }

            set
            {
                _fullExtent = value;
            }
        }
    }
}
