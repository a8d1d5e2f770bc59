/*
 * Holds a title and an abstract text as two namespace-qualified elements, Title and Abstract. The
 * class can be built empty and filled through its properties, or filled in one step through the
 * two-argument constructor. Both paths write the same two fields, and neither checks its input. A
 * static constructor validates the license before the first instance is made.
 */
namespace MapContext.Description
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Description", Namespace="http://tempuri.org/mapcontext")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class Description2 {
    
    /// <summary>
    /// Backs the Abstract property; it is null until set by the constructor or the setter.
    /// </summary>
    private string abstractText;
    
    private string title;
    
    /// <summary>
    /// Leaves both title and abstract null, to be filled later through the properties.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal Description2() {
    }
    
    /// <summary>
    /// Stores both arguments as given, null included. The title comes first: new
    /// Description2("Roads", "Main routes") gives Title "Roads" and Abstract "Main routes", so
    /// swapping the arguments silently swaps the two texts.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal Description2(string title, string abstractText) {
        this.title = title;
        this.abstractText = abstractText;
    }
    
    /// <summary>
    /// Qualified form puts the Title element in the mapcontext namespace instead of leaving it
    /// unqualified.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Title", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string Title {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.title;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.title = value;
        }
    }
    
    /// <summary>
    /// Maps to the element Abstract while reading and writing the field abstractText.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Abstract", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string Abstract {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.abstractText;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.abstractText = value;
        }
    }


    /// <summary>
    /// Runs once before first use; a failed license check throws here and blocks all later use of
    /// the type.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Description2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(Description2));
    }
}
}
