/*
 * Maps only the Capability element and the version attribute by name. Every other child element is
 * kept in Any and every other attribute in AnyAttr, both as raw XML nodes. On write, XmlSerializer
 * emits the Any elements before Capability, so a Service section read from the template stays in
 * front of it. Edits made through Capability reach Request and Layer; the raw nodes are written
 * back as they stand.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // WMS 1.3.0 capabilities document. The services read it from a template file, set the request URLs and the layers, and write it back: the parts they do not touch (Service, version and schema attributes) pass through unchanged.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="WMS_Capabilities", Namespace="http://www.opengis.net/wms")]
    [System.Xml.Serialization.XmlRoot(ElementName="WMS_Capabilities", Namespace="http://www.opengis.net/wms", IsNullable=false)]
    public class WMS_Capabilities {

        /// <summary>
        /// Holds the unmapped elements in document order. A null array writes none of them.
        /// </summary>
        private XmlElement[] anyField;

        private Capability capabilityField;

        /// <summary>
        /// A null value drops the version attribute. Nothing here checks the value.
        /// </summary>
        private string versionField;

        private XmlAttribute[] anyAttrField;

        public WMS_Capabilities() {
        }

        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Capability), ElementName="Capability", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public Capability Capability {
            get {
                return this.capabilityField;
            }
            set {
                this.capabilityField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="version")]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        /// <summary>
        /// Holds the root attributes other than version. A new document that has not been read has
        /// null here and writes none.
        /// </summary>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public XmlAttribute[] AnyAttr {
            get {
                return this.anyAttrField;
            }
            set {
                this.anyAttrField = value;
            }
        }
    }
}
