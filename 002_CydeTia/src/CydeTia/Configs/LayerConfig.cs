/*
 * Extends a Layer with settings for fields, geometry, id and display fields, drawing,
 * relationships and extent. The constructor gives Fields and Extent empty defaults, then copies
 * the supplied layer's values onto the new object.
 */
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using Microsoft.OData.Edm;
using PropertyCopying;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CydeTia.Configs
{
    public class LayerConfig : Layer
    {
        public LayerConfig(Layer layer)
        {
            // These defaults are set before the copy, so they stay non-null unless the copy
            // assigns them.
            this.Fields = new List<Field>();
            this.Extent = new Envelope();
            // Copy values from the supplied layer.
            PropertyCopier.CopyProperties(this, layer);
        }
        public List<Field> Fields { get; set; }
        public string GeoField { get; set; }
        public string IdField { get; set; }
        public string DisplayField { get; set; }
        public int UIId { get; set; }
        public dynamic DrawingInfo { get; set; }
        public dynamic Relationships { get; set; }
        public string GeometryType { get; set; }
        public Envelope Extent { get; set; }
    }
}
