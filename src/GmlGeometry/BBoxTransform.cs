using System;
using System.Xml.Serialization;

namespace GmlGeometry
{
    /// <summary>
    /// The BoundingBox of the context General section (MapContextGeneral.MapGeneral); Geometry.MapRenderer builds one from the
    /// GetMap BBOX. The 001 name of BoundingBoxModel.BoundingBox2, whose centre it calls the origin.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "BoundingBox", Namespace = "http://tempuri.org/mapcontext")]
    internal class BBoxTransform : BoundingBoxModel.BoundingBox2
    {
        public BBoxTransform()
        {
        }

        internal BBoxTransform(string bbox, int wkid) : base(bbox, wkid)
        {
        }

        internal double GetOriginX() => GetMinX();

        internal double GetOriginY() => GetMinY();
    }
}
