/*
 * Maps one wms:Layer element: its name, its title, the CRS codes it offers, its geographic and
 * per-CRS bounding boxes, its dimensions, its child layers and the queryable flag. Layers nest
 * through LayerList, so the tree that Capability.Layer starts can be of any depth, and
 * XmlSerializer walks it recursively. Each list getter creates an empty list on first access, so
 * code that builds a layer can call Add straight away. An empty list writes no elements. Elements
 * come out in member order: Name, Title, CRS, EX_GeographicBoundingBox, BoundingBox, Dimension,
 * Layer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // A WMS capabilities layer (the service layer holds one per published layer).
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="Layer", Namespace="http://www.opengis.net/wms")]
    public class Layer {

        /// <summary>
        /// A null name leaves the Name element out of the layer.
        /// </summary>
        private string nameField;

        private string titleField;

        /// <summary>
        /// Each string is written as its own CRS element. For example, the entries "EPSG:4326" and
        /// "EPSG:3857" give two CRS elements, and a duplicate entry is written twice.
        /// </summary>
        private List<string> cRSListField;

        private EX_GeographicBoundingBox eX_GeographicBoundingBoxField;

        /// <summary>
        /// These are the per-CRS boxes. Nothing ties them to the entries of CRSList, so a box may
        /// name a CRS that the list lacks.
        /// </summary>
        private List<BoundingBox> boundingBoxListField;

        private List<Dimension> dimensionListField;

        private List<Layer> layerListField;

        /// <summary>
        /// An int rather than a bool, so the flag is written as a number attribute. As a value type
        /// it is always written, and an untouched layer carries queryable="0".
        /// </summary>
        private int queryableField;

        public Layer() {
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="Title", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public string Title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="CRS", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<string> CRSList {
            get {
                // The list is created on the first get, so a layer never hands back a null list.
                // Setting null only makes the next get create a new empty list. The other list
                // getters in this class work the same way.
                if (this.cRSListField == null) {
                    this.cRSListField = new List<string>();
                }
                return this.cRSListField;
            }
            set {
                this.cRSListField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(EX_GeographicBoundingBox), ElementName="EX_GeographicBoundingBox", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public EX_GeographicBoundingBox EX_GeographicBoundingBox {
            get {
                return this.eX_GeographicBoundingBoxField;
            }
            set {
                this.eX_GeographicBoundingBoxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(BoundingBox), ElementName="BoundingBox", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<BoundingBox> BoundingBoxList {
            get {
                if (this.boundingBoxListField == null) {
                    this.boundingBoxListField = new List<BoundingBox>();
                }
                return this.boundingBoxListField;
            }
            set {
                this.boundingBoxListField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Dimension), ElementName="Dimension", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<Dimension> DimensionList {
            get {
                if (this.dimensionListField == null) {
                    this.dimensionListField = new List<Dimension>();
                }
                return this.dimensionListField;
            }
            set {
                this.dimensionListField = value;
            }
        }

        /// <summary>
        /// Child layers of the same type, read in document order. For example, a root layer with
        /// two nested Layer elements has a LayerList with a Count of 2.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Layer), ElementName="Layer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
        public List<Layer> LayerList {
            get {
                if (this.layerListField == null) {
                    this.layerListField = new List<Layer>();
                }
                return this.layerListField;
            }
            set {
                this.layerListField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="queryable")]
        public int Queryable {
            get {
                return this.queryableField;
            }
            set {
                this.queryableField = value;
            }
        }
    }
}
