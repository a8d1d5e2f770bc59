/*
 * Models a fill for XML serialization as an optional graphic fill plus a list of SVG parameters,
 * each a qualified element in the symbology schema namespace. Both members are created empty on
 * first read. Reading or assigning a member sets its flag, graphicFillSet or svgParametersSet, and
 * nothing here resets either flag. The static constructor validates the license first.
 */
namespace Se.Fills
{
    /// <summary>
    /// A type for the "http://www.opengis.net/se":Fill complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Fill", Namespace="http://www.opengis.net/se")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Fill
    {
        
        /// <summary>
        /// Backs the Graphic property, which is written as the GraphicFill element.
        /// </summary>
        private SeGraphicFill.GraphicFill m_GraphicFill;
        
        private System.Collections.Generic.List<SvgParameterModel.SvgParameter> m_SvgParameters;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Fill()
        {
            // A license failure here makes every use of Fill throw TypeInitializationException.
            global::System.ComponentModel.LicenseManager.Validate(typeof(Fill));
        }

        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(SeGraphicFill.GraphicFill), ElementName="GraphicFill", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal SeGraphicFill.GraphicFill Graphic
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Reading Graphic always returns a non-null instance, creating an empty
                // GraphicFill if needed and marking it set. So reading the property alone is
                // enough to make a fill look like a graphic fill by its flag.
                if ((this.m_GraphicFill == null))
                {
                    this.m_GraphicFill = new SeGraphicFill.GraphicFill();
                    this.graphicFillSet = true;
                }
                return this.m_GraphicFill;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_GraphicFill = value;
                this.graphicFillSet = true;
            }
        }
        
        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(SvgParameterModel.SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SvgParameterModel.SvgParameter> SvgParameters
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Each parameter becomes a separate SvgParameter element in list order. Reading on
                // a new instance yields an empty list and sets svgParametersSet.
                if ((this.m_SvgParameters == null))
                {
                    this.m_SvgParameters = new System.Collections.Generic.List<SvgParameterModel.SvgParameter>();
                    this.svgParametersSet = true;
                }
                return this.m_SvgParameters;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.m_SvgParameters = value;
                this.svgParametersSet = true;
            }
        }
        
        /// <summary>
        /// These flags record a read or an assignment, not whether the member has content. An empty
        /// list read once still leaves svgParametersSet true.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool graphicFillSet;
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool svgParametersSet;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Fill()
        {
        }
    }
}
