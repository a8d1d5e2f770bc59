/*
 * Holds the OnlineResource that receives POST requests for an operation. It is reached from the
 * operation's DCPType through its HTTP element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // HTTP Post endpoint of a WMS operation.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="Post", Namespace="http://www.opengis.net/wms")]
    public class Post {

        /// <summary>
        /// A null value leaves out the OnlineResource element and writes an empty Post element.
        /// </summary>
        private OnlineResource onlineResourceField;

        public Post() {
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResource), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public OnlineResource OnlineResource {
            get {
                return this.onlineResourceField;
            }
            set {
                this.onlineResourceField = value;
            }
        }
    }
}
