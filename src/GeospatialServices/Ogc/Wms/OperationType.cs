/*
 * An operation element lists each output MIME type as a Format element, followed by DCPType
 * elements that lead through HTTP to the endpoint URLs. Both lists are created empty on first
 * access, so the formats of a capabilities document can be added or cleared in place. The same
 * type serves GetCapabilities, GetMap and GetFeatureInfo, so the element name comes from the
 * Request property that holds it, not from this type.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // One WMS operation of the capabilities Request section: its output formats and where it is served.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="OperationType", Namespace="http://www.opengis.net/wms")]
    public class OperationType {

        private List<string> formatListField;

        private List<DCPType> dCPTypeListField;

        public OperationType() {
        }

        /// <summary>
        /// Writes one Format element per string, in list order. For example, "image/png" and
        /// "image/jpeg" become two Format elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="Format", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<string> FormatList {
            get {
                if (this.formatListField == null) {
                    this.formatListField = new List<string>();
                }
                return this.formatListField;
            }
            set {
                this.formatListField = value;
            }
        }

        /// <summary>
        /// Writes one DCPType element per entry. An empty list writes none, which leaves the
        /// operation with no endpoint.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(DCPType), ElementName="DCPType", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<DCPType> DCPTypeList {
            get {
                if (this.dCPTypeListField == null) {
                    this.dCPTypeListField = new List<DCPType>();
                }
                return this.dCPTypeListField;
            }
            set {
                this.dCPTypeListField = value;
            }
        }
    }
}
