/*
 * Maps only the name and units attributes of a wms:Dimension element. Any text content or other
 * attributes of a Dimension that is read are not kept, so a document that is read and then written
 * back loses them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // A dimension of a WMS capabilities layer (name and units).
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="Dimension", Namespace="http://www.opengis.net/wms")]
    public class Dimension {

        private string nameField;

        private string unitsField;

        public Dimension() {
        }

        /// <summary>
        /// A null name or units leaves that attribute out of the element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="units")]
        public string Units {
            get {
                return this.unitsField;
            }
            set {
                this.unitsField = value;
            }
        }
    }
}
