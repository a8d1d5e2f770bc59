/*
 * Describes a contrast enhancement as a gamma value plus optional Normalize and Histogram parts,
 * which are held as raw XmlElement objects rather than typed classes. The GammaValue and Normalize
 * setters also set a matching boolean flag. This lets code tell a value that was assigned from a
 * field left at its default. The flags are marked XmlIgnore, so they are not part of the XML
 * mapping. A static constructor validates the license before first use.
 */
namespace Se.ContrastEnhancement
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="ContrastEnhancement", Namespace="http://www.opengis.net/se")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class ContrastEnhancement2 {
    
    /// <summary>
    /// Starts at 0.0, which is indistinguishable from an explicit 0.0 unless gammaSpecified is
    /// checked.
    /// </summary>
    private double gammaValue;
    
    private System.Xml.XmlElement histogram;
    
    private System.Xml.XmlElement normalize;

    /// <summary>
    /// False until the Normalize setter runs; nothing in this class sets it back to false.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    internal bool normalizeSpecified;

    /// <summary>
    /// Excluded from the XML mapping by XmlIgnore, like the other flags.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    internal bool histogramSpecified;

    /// <summary>
    /// The setter marks normalizeSpecified as true for any assigned value, even null. For example,
    /// Normalize = null leaves the field null while normalizeSpecified reads true.
    /// </summary>
    [global::System.Xml.Serialization.XmlAnyElementAttribute(Name="Normalize", Namespace="http://www.opengis.net/se")]
    internal System.Xml.XmlElement Normalize {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.normalize;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.normalize = value;
            this.normalizeSpecified = true;
        }
    }
    
    /// <summary>
    /// Stores the element reference as given; null removes the stored histogram.
    /// </summary>
    [global::System.Xml.Serialization.XmlAnyElementAttribute(Name="Histogram", Namespace="http://www.opengis.net/se")]
    internal System.Xml.XmlElement Histogram {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.histogram;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.histogram = value;
        }
    }
    
    /// <summary>
    /// Assigning any value sets gammaSpecified, so GammaValue = 0.0 leaves the number at 0.0 but
    /// marks it as given, unlike a value never assigned.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="GammaValue", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
    internal double GammaValue {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.gammaValue;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.gammaValue = value;
            this.gammaSpecified = true;
        }
    }

    /// <summary>
    /// Declared after GammaValue, which sets it; it starts false and stays true once any value is
    /// assigned.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    internal bool gammaSpecified;


    /// <summary>
    /// Runs once before first use and throws a LicenseException if the license is refused.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ContrastEnhancement2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(ContrastEnhancement2));
    }
}
}
