/*
 * Holds a single expression for an ElseFilter element in the OGC namespace. The class can be
 * created empty and filled through Expression, or filled in one step through the one-argument
 * constructor. Both paths write the same field, and neither one checks it. A static constructor
 * validates the license before the first instance exists.
 */
namespace Ogc.ElseFilter
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="ElseFilter", Namespace="http://www.opengis.net/ogc")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class ElseFilter2 {
    
    /// <summary>
    /// Raw expression text; null until a constructor or setter assigns it.
    /// </summary>
    private string expression;
    
    /// <summary>
    /// Leaves expression null, so Expression reads null until it is set.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal ElseFilter2() {
    }
    
    /// <summary>
    /// Stores the argument unchanged; null or empty text is accepted.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal ElseFilter2(string expression) {
        this.expression = expression;
    }
    
    /// <summary>
    /// The expression is kept as plain text in the qualified Expression element and is not parsed
    /// or evaluated here.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="Expression", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
    internal string Expression {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.expression;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.expression = value;
        }
    }

    /// <summary>
    /// Runs once before first use; a failed license check here makes every later use of the type
    /// fail.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ElseFilter2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(ElseFilter2));
    }
}
}
