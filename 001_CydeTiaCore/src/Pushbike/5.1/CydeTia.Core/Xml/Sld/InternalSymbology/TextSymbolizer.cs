/*
 * Describes an SE text symbolizer: the label text plus optional geometry, font, placement, halo
 * and fill, each tagged with XML element attributes in the SE namespace. Every complex property
 * follows one pattern: the getter creates a default instance when the field is null and raises its
 * changed flag, and the setter stores the value and raises the flag. Label is the exception, a
 * plain string with no flag. A static constructor validates the license once before the type is
 * first used, so an unlicensed run fails at first access.
 */
using System;
using System.Xml.Serialization;
using Licensing2;
using LicensedValues;
using OgcGeometry;
using Se.Fills;
using Se.Fonts;
using StyleLabels;
using SymbolizerModel;

namespace Sld.TextSymbolizers
{
    [XmlTypeAttribute(TypeName = "TextSymbolizer", Namespace = "http://www.opengis.net/se")]
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class TextSymbolizer : BaseSymbolizer
    {
        /// <summary>
        /// These five XML-ignored flags record that a property was assigned or created by its
        /// getter; nothing in this class clears them.
        /// </summary>
        [XmlIgnoreAttribute()]
        internal bool FillChanged;

        [XmlIgnoreAttribute()]
        internal bool FontChanged;

        [XmlIgnoreAttribute()]
        internal bool GeometryChanged;

        [XmlIgnoreAttribute()]
        internal bool HaloChanged;

        [XmlIgnoreAttribute()]
        internal bool PlacementChanged;

        private Fill fillField;

        private Font fontField;

        private OgcGeometryFilter geometryField;

        private LicensedAmountHolder haloField;

        private string labelField;

        private LabelPlacement labelPlacementField;

        [XmlElementAttribute(ElementName = "Geometry", Type = typeof(OgcGeometryFilter), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal OgcGeometryFilter GeometryExpr
        {
            get
            {
                // Reading GeometryExpr on a fresh instance already sets GeometryChanged, so
                // reading the property before testing the flag makes the flag true; test the flag
                // first to learn whether a geometry was supplied.
                if (this.geometryField == null)
                {
                    this.geometryField = new OgcGeometryFilter();
                    this.GeometryChanged = true;
                }
                return this.geometryField;
            }
            set
            {
                this.geometryField = value;
                // Assigning null also sets the flag; the next read then replaces null with a new
                // default filter.
                GeometryChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "Label", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal string Label
        {
            get
            {
                return this.labelField;
            }
            // Label keeps no changed flag, so only a null test tells whether it was set.
            set
            {
                this.labelField = value;
            }
        }

        [XmlElementAttribute(ElementName = "Font", Type = typeof(Font), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal Font FontStyle
        {
            get
            {
                if (this.fontField == null)
                {
                    this.fontField = new Font();
                    this.FontChanged = true;
                }
                return this.fontField;
            }
            set
            {
                this.fontField = value;
                this.FontChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "LabelPlacement", Type = typeof(LabelPlacement), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal LabelPlacement Placement
        {
            get
            {
                if (this.labelPlacementField == null)
                {
                    this.labelPlacementField = new LabelPlacement();
                    this.PlacementChanged = true;
                }
                return this.labelPlacementField;
            }
            set
            {
                this.labelPlacementField = value;
                this.PlacementChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "Halo", Type = typeof(LicensedAmountHolder), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal LicensedAmountHolder HaloEffect
        {
            get
            {
                // HaloEffect holds a LicensedAmountHolder, created empty on first read like the
                // other sub-elements.
                if (this.haloField == null)
                {
                    this.haloField = new LicensedAmountHolder();
                    this.HaloChanged = true;
                }
                return this.haloField;
            }
            set
            {
                this.haloField = value;
                this.HaloChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "Fill", Type = typeof(Fill), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal Fill FillStyle
        {
            get
            {
                if (this.fillField == null)
                {
                    this.fillField = new Fill();
                    this.FillChanged = true;
                }
                return this.fillField;
            }
            set
            {
                this.fillField = value;
                this.FillChanged = true;
            }
        }

        /// <summary>
        /// The parameterless constructor leaves every field null and every flag false; the static
        /// constructor has always run before it.
        /// </summary>
        public TextSymbolizer() { }

        static TextSymbolizer()
        {
            // LicenseManager.Validate throws LicenseException when no valid license is granted;
            // thrown from a static constructor, this surfaces as TypeInitializationException and
            // the type stays unusable afterwards.
            System.ComponentModel.LicenseManager.Validate(typeof(TextSymbolizer));
        }
    }
}
