/*
 * Describes a named dimension with its units, unit symbol, user value, default value and integer
 * settings for multiple values, nearest value and current value. These members map to XML
 * attributes, not elements. Most of them are properties that pass straight through to private
 * fields. multipleValues is the exception: it is reached only through GetMultipleValues and
 * SetMultipleValues, and its attribute mapping sits on the field itself. The backing fields of
 * Units, UnitSymbol, UserValue and NearestValue are declared at the end of the class, after the
 * properties that use them. A static constructor validates the license before first use.
 */
namespace MapContext.Dimension
{
using System;
using System.CodeDom.Compiler;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

[global::System.SerializableAttribute()]
[global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Dimension", Namespace="http://tempuri.org/mapcontext")]
[global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
internal class Dimension2 {
    
    /// <summary>
    /// Backs Current and starts at 0.
    /// </summary>
    private int current;
    
    /// <summary>
    /// Backs Default, which maps to the attribute named "default"; it is null until set.
    /// </summary>
    private string defaultValue;
    
    /// <summary>
    /// The attribute mapping is placed on the private field, and code reaches the value only
    /// through GetMultipleValues and SetMultipleValues. It starts at 0.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="multipleValues", DataType="int")]
    private int multipleValues;

    /// <summary>
    /// Backs Name; null until set.
    /// </summary>
    private string m_Name;

    /// <summary>
    /// Maps to the attribute "name"; the value is stored unchanged, and nothing here enforces
    /// uniqueness or a non-empty name.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name", DataType="string")]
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
    /// Maps to the attribute "units"; its backing field units is declared near the end of the
    /// class.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="units", DataType="string")]
    internal string Units {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.units;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.units = value;
        }
    }
    
    /// <summary>
    /// Maps to the attribute "unitSymbol"; it is independent of Units, and nothing keeps the two
    /// consistent.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="unitSymbol", DataType="string")]
    internal string UnitSymbol {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.unitSymbol;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.unitSymbol = value;
        }
    }
    
    /// <summary>
    /// Maps to the attribute "userValue" and is kept as text, not parsed into a number.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="userValue", DataType="string")]
    internal string UserValue {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.userValue;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.userValue = value;
        }
    }
    
    /// <summary>
    /// Maps to the attribute "default" and holds the default as text, separate from the integer
    /// Current.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="default", DataType="string")]
    internal string Default {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.defaultValue;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.defaultValue = value;
        }
    }
    
    /// <summary>
    /// Returns the stored integer, which is 0 if SetMultipleValues was never called.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal int GetMultipleValues() {
        return this.multipleValues;
    }
    
    /// <summary>
    /// Stores any int as given, with no range check, so negative values are kept as they are.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal void SetMultipleValues(int value) {
        this.multipleValues = value;
    }
    
    /// <summary>
    /// Unset reads as 0, and there is no flag beside it, so a value never assigned cannot be told
    /// apart from an explicit 0.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="nearestValue", DataType="int")]
    internal int NearestValue {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.nearestValue;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.nearestValue = value;
        }
    }
    
    /// <summary>
    /// Like NearestValue, this is an int with no flag, so an unset value and an explicit 0 both
    /// read as 0.
    /// </summary>
    [global::System.Xml.Serialization.XmlAttributeAttribute(AttributeName="current", DataType="int")]
    internal int Current {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        get {
            return this.current;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        set {
            this.current = value;
        }
    }

    /// <summary>
    /// Backs NearestValue; declared after the property that uses it.
    /// </summary>
    private int nearestValue;

    private string units;

    private string unitSymbol;

    private string userValue;

    /// <summary>
    /// Runs once before first use; if LicenseManager.Validate throws, the type cannot be used
    /// afterwards.
    /// </summary>
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Dimension2() {
        global::System.ComponentModel.LicenseManager.Validate(typeof(Dimension2));
    }
}
}
