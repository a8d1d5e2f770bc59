/*
 * Holds the name of a primary contact person and of that person's organization, mapped to the
 * elements ContactPerson and ContactOrganization. Both properties pass values straight through to
 * fields that start as null and are never checked or trimmed. ContactInformation creates an
 * instance of this class on demand through its PersonPrimary property. A static constructor
 * validates the license before first use.
 */
namespace MapContext.ContactPerson
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="ContactPersonPrimary", Namespace="http://tempuri.org/mapcontext")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class ContactPersonPrimary {
    
    private string organization;
    
    private string person;
    
    /// <summary>
    /// The property is Person but the element is ContactPerson, so XML written or read by hand must
    /// use the element name.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactPerson", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string Person {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.person;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.person = value;
        }
    }
    
    /// <summary>
    /// Maps to ContactOrganization; a null value stays null and is not replaced by an empty string.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactOrganization", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string Organization {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.organization;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.organization = value;
        }
    }


    /// <summary>
    /// Runs once before first use and throws a LicenseException if the license provider grants no
    /// license. After such a throw, every later use of the type fails with
    /// TypeInitializationException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ContactPersonPrimary() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(ContactPersonPrimary));
    }
}
}
