using System;
using System.Globalization;
using System.Xml.Serialization;

namespace GmlGeometry
{
    /// <summary>
    /// The BoundingBox of the context General section (MapContextGeneral.MapGeneral); Geometry.MapRenderer builds one from the GetMap BBOX. The 002 copy is BoundingBoxModel.BoundingBox2.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "BoundingBox", Namespace = "http://tempuri.org/mapcontext")]
    internal class BBoxTransform
    {
        private string srs;

        private double minx;

        private double miny;

        private double maxx;

        private double maxy;

        public BBoxTransform()
        {
        }

        /// <summary>
        /// A box from a WMS BBOX parameter ("minx,miny,maxx,maxy") in the spatial reference <paramref name="wkid"/>.
        /// </summary>
        internal BBoxTransform(string bbox, int wkid)
        {
            string[] values = bbox.Split(',');
            this.minx = double.Parse(values[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            this.miny = double.Parse(values[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            this.maxx = double.Parse(values[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            this.maxy = double.Parse(values[3].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            this.srs = "EPSG:" + wkid.ToString(CultureInfo.InvariantCulture);
        }

        [XmlAttribute(AttributeName = "SRS", DataType = "string")]
        internal string SRS
        {
            get { return this.srs; }
            set { this.srs = value; }
        }

        [XmlAttribute(AttributeName = "minx")]
        internal double MinX
        {
            get { return this.minx; }
            set { this.minx = value; }
        }

        [XmlAttribute(AttributeName = "miny")]
        internal double MinY
        {
            get { return this.miny; }
            set { this.miny = value; }
        }

        [XmlAttribute(AttributeName = "maxx")]
        internal double MaxX
        {
            get { return this.maxx; }
            set { this.maxx = value; }
        }

        [XmlAttribute(AttributeName = "maxy")]
        internal double MaxY
        {
            get { return this.maxy; }
            set { this.maxy = value; }
        }

        internal double GetWidth()
        {
            return this.maxx - this.minx;
        }

        internal double GetHeight()
        {
            return this.maxy - this.miny;
        }

        // The renderer places the map around this point (its left edge is this x minus half the width): the centre of the box.
        internal double GetOriginX()
        {
            return (this.minx + this.maxx) / 2;
        }

        internal double GetOriginY()
        {
            return (this.miny + this.maxy) / 2;
        }
    }
}
