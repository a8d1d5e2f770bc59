/*
 * Models a font as a list of SVG parameters for XML serialization, each written as a qualified
 * SvgParameter element in the symbology schema namespace. The list is created empty on first read.
 * Reading or assigning it sets svgParametersSet, which is never cleared here. The static
 * constructor validates the license before first use.
 */
namespace Se.Fonts
{
    /// <summary>
    /// A type for the "http://www.opengis.net/se":Font complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Font", Namespace="http://www.opengis.net/se")]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Font
    {
        
        private System.Collections.Generic.List<SvgParameterModel.SvgParameter> m_SvgParameters;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Font()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(Font));
        }

        [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(SvgParameterModel.SvgParameter), ElementName="SvgParameter", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal System.Collections.Generic.List<SvgParameterModel.SvgParameter> SvgParameters
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // A new Font returns an empty list on first read, so parameters can be added
                // without null checks. For example, two Add calls give two SvgParameter elements,
                // in the order they were added.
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
        /// True once SvgParameters has been read or assigned, even when the list is empty or the
        /// assigned value is null.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool svgParametersSet;

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Font()
        {
        }
    }
}
