/*
 * Groups the operation descriptions by element name. Each property uses the same OperationType and
 * only the element name differs, so moving a value from one property to another changes which
 * operation it advertises. The elements are written in member order: GetCapabilities, GetMap,
 * GetFeatureInfo. A null property is left out rather than written as nil, so a Request with
 * GetFeatureInfo unset advertises only the first two.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // Request section of the WMS capabilities: the three WMS operations.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="Request", Namespace="http://www.opengis.net/wms")]
    public class Request {

        private OperationType getCapabilitiesField;

        private OperationType getMapField;

        private OperationType getFeatureInfoField;

        public Request() {
        }

        /// <summary>
        /// Reading fills this property from the GetCapabilities element; if that element is absent,
        /// the property stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OperationType), ElementName="GetCapabilities", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public OperationType GetCapabilities {
            get {
                return this.getCapabilitiesField;
            }
            set {
                this.getCapabilitiesField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OperationType), ElementName="GetMap", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public OperationType GetMap {
            get {
                return this.getMapField;
            }
            set {
                this.getMapField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OperationType), ElementName="GetFeatureInfo", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public OperationType GetFeatureInfo {
            get {
                return this.getFeatureInfoField;
            }
            set {
                this.getFeatureInfoField = value;
            }
        }
    }
}
