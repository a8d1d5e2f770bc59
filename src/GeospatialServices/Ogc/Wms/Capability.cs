/*
 * Joins the two halves of the WMS capabilities: Request lists the operations and their endpoints,
 * and Layer is the root of the layer tree. XmlSerializer writes the members in declaration order,
 * so the output is Request, then any raw elements, then Layer. Both typed members are null on a
 * new instance and are omitted, not written as nil, until they are set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // Capability section of WMS_Capabilities; the Exception formats and extended capabilities between Request and Layer pass through unchanged.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="Capability", Namespace="http://www.opengis.net/wms")]
    public class Capability {

        private Request requestField;

        private XmlElement[] anyField;

        private Layer layerField;

        public Capability() {
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Request), ElementName="Request", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public Request Request {
            get {
                return this.requestField;
            }
            set {
                this.requestField = value;
            }
        }

        /// <summary>
        /// When a document is read, each child element that matches neither Request nor Layer lands
        /// here as a raw XmlElement. On write, these elements go back out between Request and
        /// Layer. A null array writes nothing.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public XmlElement[] Any {
            get {
                return this.anyField;
            }
            set {
                this.anyField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Layer), ElementName="Layer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public Layer Layer {
            get {
                return this.layerField;
            }
            set {
                this.layerField = value;
            }
        }
    }
}
