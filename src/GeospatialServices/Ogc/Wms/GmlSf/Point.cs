// GML simple-features class of the GeospatialServices.Ogc.Wms.GmlSf model (gml.cs) that the first commit lacks;
// written from its users: only the members they use.
namespace GeospatialServices.Ogc.Wms.GmlSf {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Point", Namespace="http://www.opengis.net/gml")]
    public class Point : AbstractGeometricPrimitive {
    }
}
