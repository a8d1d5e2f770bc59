/*
 * Holds the contact details of a map context as an XML-mapped object: a postal address, voice and
 * fax numbers, an e-mail address, a position and a primary contact person. The four string
 * properties pass values straight through to their fields. The two nested-object properties create
 * an empty child the first time they are read, so a caller can write into them, as in reading
 * Address and then setting one of its members, without building the child first. A static
 * constructor checks the license before the type is first used, so no instance can exist unless
 * that check passes.
 */
namespace MapContext.ContactInfo
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="ContactInformation", Namespace="http://tempuri.org/mapcontext")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class ContactInformation {
    
    /// <summary>
    /// Starts as null and is filled by the Address getter on first read, unless a setter call has
    /// already stored a value.
    /// </summary>
    private ContactDetails.ContactAddress address;
    
    private string electronicMailAddress;
    
    private string facsimileTelephone;
    
    /// <summary>
    /// Starts as null and is filled by the PersonPrimary getter on first read, in the same way as
    /// address.
    /// </summary>
    private MapContext.ContactPerson.ContactPersonPrimary personPrimary;
    
    private string position;
    
    private string voiceTelephone;
    
    /// <summary>
    /// Reading never gives null: when the field is null, the ?? operator stores a new, empty
    /// ContactAddress in it and returns that object, so a plain read has the side effect of
    /// creating the child. Assigning null is accepted, but the next read puts a fresh empty
    /// instance in its place, so the earlier object is not brought back.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(ContactDetails.ContactAddress), ElementName="ContactAddress", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
    internal global::ContactDetails.ContactAddress Address {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.address = this.address ?? new ContactDetails.ContactAddress();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.address = value;
        }
    }
    
    /// <summary>
    /// Maps to the element ContactVoiceTelephone rather than to the property name. The setter
    /// stores whatever it is given, null or empty text included, with no format check.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactVoiceTelephone", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string VoiceTelephone {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.voiceTelephone;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.voiceTelephone = value;
        }
    }
    
    /// <summary>
    /// Maps to ContactFacsimileTelephone; like the other string members it is stored unchanged and
    /// stays null until set.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactFacsimileTelephone", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string FacsimileTelephone {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.facsimileTelephone;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.facsimileTelephone = value;
        }
    }
    
    /// <summary>
    /// Maps to ContactElectronicMailAddress; the text is stored as given and its address form is
    /// not checked.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactElectronicMailAddress", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string ElectronicMailAddress {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.electronicMailAddress;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.electronicMailAddress = value;
        }
    }
    
    /// <summary>
    /// Maps to ContactPosition; stays null until a caller assigns it.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(ElementName="ContactPosition", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="string", Namespace="http://tempuri.org/mapcontext")]
    internal string Position {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.position;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.position = value;
        }
    }
    
    /// <summary>
    /// Works like Address: a read while the field is null stores and returns a new
    /// ContactPersonPrimary, so callers can set Person or Organization through this property at
    /// once. Because creating that child also runs ContactPersonPrimary's own license check, a
    /// first read here can throw if that check fails.
    /// </summary>
    [global::System.Xml.Serialization.XmlElementAttribute(Type=typeof(MapContext.ContactPerson.ContactPersonPrimary), ElementName="ContactPersonPrimary", IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace="http://tempuri.org/mapcontext")]
    internal global::MapContext.ContactPerson.ContactPersonPrimary PersonPrimary {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.personPrimary = this.personPrimary ?? new MapContext.ContactPerson.ContactPersonPrimary();
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.personPrimary = value;
        }
    }


    /// <summary>
    /// Runs once per type, before the first instance is made or any static member is used.
    /// LicenseManager.Validate asks the provider named in LicenseProviderAttribute for a license
    /// and throws a LicenseException if none is granted. A throw here leaves the type unusable, and
    /// later uses fail with TypeInitializationException.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static ContactInformation() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(ContactInformation));
    }
}
}
