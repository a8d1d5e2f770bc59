/*
 * Carries only two xlink attributes and no content; the link itself is in Href. Both attributes
 * are qualified with the xlink namespace, so they are written and read in that namespace rather
 * than unqualified.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // xlink reference of the WMS capabilities (xlink:type, xlink:href).
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="OnlineResource", Namespace="http://www.opengis.net/wms")]
    public class OnlineResource {

        private string typeField;

        private string hrefField;

        public OnlineResource() {
        }

        /// <summary>
        /// A null type leaves the attribute out; the value is not checked.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="type", Namespace="http://www.w3.org/1999/xlink", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }

        /// <summary>
        /// This is the URL that clients call. It is written exactly as set, with no check that it
        /// is absolute or well formed.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="href", Namespace="http://www.w3.org/1999/xlink", Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public string Href {
            get {
                return this.hrefField;
            }
            set {
                this.hrefField = value;
            }
        }
    }
}
