/*
 * Serializable service configuration whose constructors start it with an empty layer list and
 * Active state; the id-and-name constructor chains to the default one so it keeps those defaults.
 */
using CydeTia.Models.AdminViewModels;
using CydeTia.Models.ConfigModels;
using System;
using System.Collections.Generic;
using System.Web;
using Table = CydeTia.Models.AdminViewModels.TableInfo;

namespace CydeTia.Configs
{
    [Serializable]
    public partial class ServiceConfig
    {
        public ServiceConfig(int id, string name) : this()
        {
            this.Id = id;
            this.Name = name;
        }

        public ServiceConfig()
        {
            Layers = new List<LayerConfig>();
            State = State.Active;
        }
    }
}
