/*
 * Extends a Service with a folder, its layer configurations, and initial and full extents. The
 * constructor creates empty envelopes and stores the given list before copying the service's
 * values.
 */
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using PropertyCopying;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CydeTia.Configs
{
    public class ServiceConfig  : Service
    {
        public ServiceConfig(Service service, List<LayerConfig> layerConfigs)
        {
            this.InitialExtent = new Envelope();
            this.FullExtent = new Envelope();
            // The caller's list is stored as-is, not copied, so later changes made through either
            // reference are shared.
            LayerConfigs = layerConfigs;
            // Copy values from the supplied service.
            PropertyCopier.CopyProperties(this, service);
        }
        public string Folder { get; set; }
        public List<LayerConfig> LayerConfigs { get; set;  }
        public Envelope InitialExtent { get; set; }
        public Envelope FullExtent { get; set; }
    }
}
