/*
 * Holds one named extent as a pair of strings, Name and Value, mapped to qualified elements in the
 * SLD namespace. Both properties pass straight through to private fields that start as null. The
 * value is kept as text, and nothing in the class parses it or checks it against the name. A
 * static constructor validates the license before first use.
 */
namespace Sld.Extent
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Extent", Namespace="http://www.opengis.net/sld")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class Extent2 {
    
    /// <summary>
    /// Backs Name; null until set.
    /// </summary>
    private string m_Name;

    /// <summary>
    /// Backs Value; null until set.
    /// </summary>
    private string m_Value;

    /// <summary>
    /// Maps to the element Name; any text is accepted, empty included.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Name", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
    internal string Name {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.m_Name;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.m_Name = value;
        }
    }
    
    /// <summary>
    /// The value is stored as a string, so any number or range inside it stays unparsed until other
    /// code reads it.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Value", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
    internal string Value {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.m_Value;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.m_Value = value;
        }
    }


    /// <summary>
    /// Runs once before first use; if LicenseManager.Validate throws, later uses fail with
    /// TypeInitializationException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Extent2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(Extent2));
    }
}
}
