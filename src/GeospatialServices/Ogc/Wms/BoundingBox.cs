/*
 * Holds one box as a CRS string and four decimal corners, which XmlSerializer writes as the CRS,
 * minx, miny, maxx and maxy attributes of an empty wms:BoundingBox element. The parameterless
 * constructor is the one XmlSerializer uses when it reads a box back. The five-argument
 * constructor lets code fill every value in one call. Decimal keeps the corners as exact base-10
 * numbers, so a value such as 0.1 is not turned into a binary fraction on the way through.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace GeospatialServices.Ogc.Wms
{
    // Bounding box of a WMS capabilities layer in one CRS.
    [Serializable()]
    [System.Xml.Serialization.XmlType(TypeName="BoundingBox", Namespace="http://www.opengis.net/wms")]
    public class BoundingBox {

        private string crsField;

        private decimal minXField;

        private decimal minYField;

        private decimal maxXField;

        private decimal maxYField;

        public BoundingBox() {
        }

        /// <summary>
        /// The values are stored as given. Nothing checks that minX is below maxX or minY below
        /// maxY, and the CRS string is not parsed.
        /// </summary>
        public BoundingBox(string crs, decimal minX, decimal minY, decimal maxX, decimal maxY) {
            this.crsField = crs;
            this.minXField = minX;
            this.minYField = minY;
            this.maxXField = maxX;
            this.maxYField = maxY;
        }

        /// <summary>
        /// A null CRS leaves the attribute out, while the four corners are always written because
        /// they are value types, so a box built with the empty constructor writes 0 for each
        /// corner.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="CRS")]
        public string CRS {
            get {
                return this.crsField;
            }
            set {
                this.crsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="minx")]
        public decimal MinX {
            get {
                return this.minXField;
            }
            set {
                this.minXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="miny")]
        public decimal MinY {
            get {
                return this.minYField;
            }
            set {
                this.minYField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="maxx")]
        public decimal MaxX {
            get {
                return this.maxXField;
            }
            set {
                this.maxXField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="maxy")]
        public decimal MaxY {
            get {
                return this.maxYField;
            }
            set {
                this.maxYField = value;
            }
        }
    }
}
