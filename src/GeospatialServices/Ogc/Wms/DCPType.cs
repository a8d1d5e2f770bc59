/*
 * Wraps the single HTTP element that sits between an operation's DCPType and its endpoints.
 * OperationType holds a list of these.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // Distributed computing platform of a WMS operation (HTTP Get/Post).
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="DCPType", Namespace="http://www.opengis.net/wms")]
    public class DCPType {

        /// <summary>
        /// Null until it is set. Because IsNullable is false, a null HTTP is left out of the output
        /// rather than written as xsi:nil.
        /// </summary>
        private HTTP hTTPField;

        public DCPType() {
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(HTTP), ElementName="HTTP", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public HTTP HTTP {
            get {
                return this.hTTPField;
            }
            set {
                this.hTTPField = value;
            }
        }
    }
}
