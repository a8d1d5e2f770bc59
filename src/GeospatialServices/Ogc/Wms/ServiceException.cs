/*
 * Serialized as ogc:ServiceException, with the code as an attribute and the message as the element
 * text. The typed constructor turns the enum into its member name, so WmsExceptionCode.InvalidCRS
 * becomes code="InvalidCRS". The string property lets any other code be read or set.
 */
using System;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // One exception of a WMS ServiceExceptionReport: the exception code and the message text.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="ServiceException", Namespace="http://www.opengis.net/ogc")]
    public class ServiceException {

        private string codeField;

        private string valueField;

        public ServiceException() {
        }

        public ServiceException(WmsExceptionCode code, string message) {
            this.codeField = code.ToString();
            // A null message writes the element with no text content.
            this.valueField = message;
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="code")]
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
