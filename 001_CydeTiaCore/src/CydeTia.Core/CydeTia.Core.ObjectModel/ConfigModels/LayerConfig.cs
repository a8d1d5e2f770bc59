using System.Collections.Generic;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using ObjectMapping;

namespace CydeTia.Configs
{
    /// <summary>
    /// Filtered out properties to only what is needed in config files
    /// </summary>
    public class LayerConfig : CydeTia.Models.AdminViewModels.Layer
    {
        private List<Field> _fields;

        // These use new to explicitly call out newly typed properties 
        // because the Layer base is for the /Layers endpoint and we care 
        // less about potentially exposing sensitive information there
        public LayerConfig(CydeTia.Models.AdminViewModels.Layer layer)
        {
            // Set before the copy, so Fields stays an empty list unless the copy assigns it.
            _fields = new List<Field>();
            
            // Covers this.Id, this.Name
            // via reflection T_T
            PropertyCopier.CopyProperties(this, layer);

            // Defaults to a new Envelope, not null, 
            // for each new LayerConfig so maps to a null instance
            this.Extent = new CydeTia.Models.Envelope();
        }

        /// <summary>
        /// These new-declared members hide the base ones and keep their own storage, so code
        /// reading through a Layer reference sees the base values, not these.
        /// </summary>
        public new List<Field> Fields
        {
            get
            {
                return _fields;
            }

            set
            {
                _fields = value;
            }
        }

        public new string GeoField
        {
            get;
            set;
        }

        public new string IdField
        {
            get;
            set;
        }

        public new string DisplayField
        {
            get;
            set;
        }

        public new int UIId
        {
            get;
            set;
        }

        public new object DrawingInfo
        {
            get;
            set;
        }

        public new object Relationships
        {
            get;
            set;
        }

        public new string GeometryType
        {
            get;
            set;
        }
    }
}
