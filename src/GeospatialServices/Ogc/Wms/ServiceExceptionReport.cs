/*
 * The root element of the report: a version attribute and one ServiceException child per list
 * entry, in list order. The version starts as "1.3.0" on every new report, including one being
 * read, so a document read without a version attribute keeps "1.3.0". The list is created empty on
 * first access, so a report can be built with ServiceExceptionList.Add.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // WMS 1.3.0 service exception report (http://www.opengis.net/ogc).
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="ServiceExceptionReport", Namespace="http://www.opengis.net/ogc")]
    [System.Xml.Serialization.XmlRoot(ElementName="ServiceExceptionReport", Namespace="http://www.opengis.net/ogc", IsNullable=false)]
    public class ServiceExceptionReport {

        /// <summary>
        /// A version attribute in a document that is read replaces this value. Setting null drops
        /// the attribute from the output.
        /// </summary>
        private string versionField = "1.3.0";

        private List<ServiceException> serviceExceptionListField;

        public ServiceExceptionReport() {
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

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(ServiceException), ElementName="ServiceException", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        public List<ServiceException> ServiceExceptionList {
            get {
                // An empty list writes a report element with no ServiceException children.
                if (this.serviceExceptionListField == null) {
                    this.serviceExceptionListField = new List<ServiceException>();
                }
                return this.serviceExceptionListField;
            }
            set {
                this.serviceExceptionListField = value;
            }
        }
    }
}
