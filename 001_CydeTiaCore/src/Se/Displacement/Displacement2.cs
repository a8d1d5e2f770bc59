/*
 * Holds an X and Y displacement as two doubles, and records for each axis whether a value was ever
 * assigned. Each setter stores its number and raises its own flag. This lets an explicit 0 be told
 * apart from the default 0 that a new instance starts with. The flags are marked XmlIgnore. A
 * static constructor validates the license before first use.
 */
namespace Se.Displacement
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Displacement", Namespace="http://www.opengis.net/se")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class Displacement2 {
    
    /// <summary>
    /// Starts at 0.0; displacementXSpecified tells whether that 0.0 was assigned or is just the
    /// default.
    /// </summary>
    private double displacementX;
    
    private double displacementY;
    
    /// <summary>
    /// Setting any value, 0 included, raises displacementXSpecified. For example, DisplacementX = 0
    /// keeps the number 0 but makes the flag true.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="DisplacementX", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
    internal double DisplacementX {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.displacementX;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.displacementX = value;
            this.displacementXSpecified = true;
        }
    }
    
    /// <summary>
    /// Works like DisplacementX, but for the Y axis and its own flag, so the two axes can be marked
    /// separately.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="DisplacementY", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
    internal double DisplacementY {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.displacementY;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.displacementY = value;
            this.displacementYSpecified = true;
        }
    }

    /// <summary>
    /// Starts false and is raised only by the DisplacementX setter. Since the field is internal,
    /// other code in the assembly can write it directly.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    internal bool displacementXSpecified;

    /// <summary>
    /// Starts false and is raised only by the DisplacementY setter.
    /// </summary>
    [global::System.Xml.Serialization.XmlIgnoreAttribute()]
    internal bool displacementYSpecified;


    /// <summary>
    /// Runs once before first use; a refused license throws here and blocks the type.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Displacement2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(Displacement2));
    }
}
}
