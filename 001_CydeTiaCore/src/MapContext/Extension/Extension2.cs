/*
 * Carries one arbitrary XML element as an extension payload. The element is stored as an
 * XmlElement and reached only through GetAnyElement and SetAnyElement. The XmlAnyElement mapping
 * is placed on the private field. A static constructor validates the license before first use.
 */
namespace MapContext.Extension
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Extension", Namespace="http://tempuri.org/mapcontext")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class Extension2 {
    
    /// <summary>
    /// Null until SetAnyElement is called. It holds a single element, so each new call replaces the
    /// previous one.
    /// </summary>
    [global::System.Xml.Serialization.XmlAnyElementAttribute()]
    private System.Xml.XmlElement anyElement;
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal System.Xml.XmlElement GetAnyElement() {
        return this.anyElement;
    }
    
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetAnyElement(System.Xml.XmlElement value) {
        this.anyElement = value;
    }


    /// <summary>
    /// Runs once before first use and throws if no license is granted.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Extension2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(Extension2));
    }
}
}
