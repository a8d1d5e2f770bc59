/*
 * Describes one styling rule as an XML-mapped object in the SE namespace: a name, description,
 * legend graphic, an OGC filter or else-filter, a scale range given by minimum and maximum
 * denominators, and an array of symbolizers of five kinds. Most members pair a private field with
 * an XmlIgnore change flag that the setter raises. The Description, LegendGraphic, Filter and
 * ElseFilter getters also create an empty object on first read and raise the flag. A static
 * constructor runs a license check before the type is first used.
 */
using System.Xml.Serialization;

namespace SldRules {
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="Rule", Namespace="http://www.opengis.net/se")]
    internal partial class Rule {
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool ElseFilterChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool FilterChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool LegendGraphicChanged;
        
        private MapContext.Description.Description2 m_Description;
        
        private Ogc.ElseFilter.ElseFilter2 m_ElseFilter;
        
        private Ogc.Filtering.Filter2 m_Filter;
        
        private SeGraphic.Graphic m_LegendGraphic;
        
        /// <summary>
        /// Both scale denominators default to 0.0. A double can't be null, so the
        /// MinScaleDenominatorChanged and MaxScaleDenominatorChanged flags are the only way to tell
        /// an explicit 0.0 from a value that was never set.
        /// </summary>
        private double m_MaxScaleDenominator;
        
        private double m_MinScaleDenominator;
        
        private string m_Name;
        
        private SymbolizerModel.BaseSymbolizer[] m_Symbolizers;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MaxScaleDenominatorChanged;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool MinScaleDenominatorChanged;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal MapContext.Extension.Extension2[] extraItems;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool SymbolizersChanged;

        /// <summary>
        /// Name is the only member without a change flag, so assigning it, even to null, leaves no
        /// record.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://www.opengis.net/se")]
        internal string Name {
            get {
                return this.m_Name;
            }
            set {
                this.m_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContext.Description.Description2), ElementName="Description", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal MapContext.Description.Description2 Description {
            get {
                if ((this.m_Description == null)) {
                    this.m_Description = new MapContext.Description.Description2();
                    this.DescriptionChanged = true;
                }
                return this.m_Description;
            }
            set {
                this.m_Description = value;
                this.DescriptionChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphic.Graphic), ElementName="LegendGraphic", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphic.Graphic LegendGraphic {
            get {
                if ((this.m_LegendGraphic == null)) {
                    this.m_LegendGraphic = new SeGraphic.Graphic();
                    this.LegendGraphicChanged = true;
                }
                return this.m_LegendGraphic;
            }
            set {
                this.m_LegendGraphic = value;
                this.LegendGraphicChanged = true;
            }
        }
        
        /// <summary>
        /// Filter and ElseFilter are created lazily and separately. Reading both on a new rule
        /// leaves both objects present and sets both FilterChanged and ElseFilterChanged to true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Ogc.Filtering.Filter2), ElementName="Filter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        internal Ogc.Filtering.Filter2 Filter {
            get {
                if ((this.m_Filter == null)) {
                    this.m_Filter = new Ogc.Filtering.Filter2();
                    this.FilterChanged = true;
                }
                return this.m_Filter;
            }
            set {
                this.m_Filter = value;
                this.FilterChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(Ogc.ElseFilter.ElseFilter2), ElementName="ElseFilter", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        internal Ogc.ElseFilter.ElseFilter2 ElseFilter {
            get {
                if ((this.m_ElseFilter == null)) {
                    this.m_ElseFilter = new Ogc.ElseFilter.ElseFilter2();
                    this.ElseFilterChanged = true;
                }
                return this.m_ElseFilter;
            }
            set {
                this.m_ElseFilter = value;
                this.ElseFilterChanged = true;
            }
        }
        
        /// <summary>
        /// The setter stores any double without comparing it to MaxScaleDenominator. For example, a
        /// minimum of 50000 with a maximum of 10000 is kept exactly as given.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName="MinScaleDenominator", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double MinScaleDenominator {
            get {
                return this.m_MinScaleDenominator;
            }
            set {
                this.m_MinScaleDenominator = value;
                this.MinScaleDenominatorChanged = true;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="MaxScaleDenominator", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double MaxScaleDenominator {
            get {
                return this.m_MaxScaleDenominator;
            }
            set {
                this.m_MaxScaleDenominator = value;
                this.MaxScaleDenominatorChanged = true;
            }
        }
        
        /// <summary>
        /// Each array entry is written as one of five elements chosen by its runtime type; for
        /// example, a PointSymbolizer entry becomes a PointSymbolizer element. XmlChoiceIdentifier
        /// names the member SymbolizerSelections, whose value at each index gives the element name
        /// for the entry at the same index. That member and this array must therefore keep the same
        /// length and order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PolygonSymbolizer", typeof(Styling.PolygonSymbolizer), ElementName="PolygonSymbolizer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("SymbolizerSelections")]
        [System.Xml.Serialization.XmlElementAttribute("PointSymbolizer", typeof(SeSymbolizerTypes.PointSymbolizer), ElementName="PointSymbolizer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        [System.Xml.Serialization.XmlElementAttribute("RasterSymbolizer", typeof(SeRasterSymbolizers.RasterSymbolizer), ElementName="RasterSymbolizer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        [System.Xml.Serialization.XmlElementAttribute("LineSymbolizer", typeof(StyleSymbolizers.LineSymbolizer), ElementName="LineSymbolizer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        [System.Xml.Serialization.XmlElementAttribute("TextSymbolizer", typeof(Sld.TextSymbolizers.TextSymbolizer), ElementName="TextSymbolizer", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SymbolizerModel.BaseSymbolizer[] Symbolizers {
            // Unlike the object members, this getter does no lazy creation and returns null until
            // an array is assigned. Replacing single entries inside the array does not set
            // SymbolizersChanged; only assigning a whole array does.
            get {
                return this.m_Symbolizers;
            }
            set {
                this.m_Symbolizers = value;
                this.SymbolizersChanged = true;
            }
        }

        /// <summary>
        /// The license check runs once, before Rule is first used. A failed check makes the type
        /// unusable from then on.
        /// </summary>
        static Rule() {
            System.ComponentModel.LicenseManager.Validate(typeof(Rule));
        }
    }
}
