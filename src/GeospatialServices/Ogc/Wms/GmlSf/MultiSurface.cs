// GML simple-features class of the GeospatialServices.Ogc.Wms.GmlSf model (gml.cs) that the first commit lacks;
// written from its users: only the members they use.
namespace GeospatialServices.Ogc.Wms.GmlSf {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// A GML multi-surface: an aggregate whose members are surfaces, each carried by its own
    /// surfaceMember element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="MultiSurface", Namespace="http://www.opengis.net/gml")]
    public class MultiSurface : AbstractGeometricAggregate {

        private System.Collections.Generic.List<SurfaceProperty> surfaceMemberListField;

        /// <summary>
        /// Because XmlElement is applied to a list, XmlSerializer writes one gml:surfaceMember
        /// element per item with no wrapping element. DataMember makes DataContractSerializer
        /// include the list under the property name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlElementAttribute("surfaceMember")]
        public System.Collections.Generic.List<SurfaceProperty> SurfaceMemberList {
            get {
                // The list is created on the first get, so callers and the serializer can Add
                // without a null check. A get never returns null: setting null only makes the next
                // get create a new empty list.
                if ((this.surfaceMemberListField == null)) {
                    this.surfaceMemberListField = new System.Collections.Generic.List<SurfaceProperty>();
                }
                return this.surfaceMemberListField;
            }
            set {
                this.surfaceMemberListField = value;
            }
        }
    }
}
