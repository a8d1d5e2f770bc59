using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace GeospatialServices.Ogc.Wms
{
	/// <summary>
	/// Holds a geographic extent as four double bounds, each written as its own qualified WMS
	/// element.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.Xml.Serialization.XmlType(TypeName="EX_GeographicBoundingBox", Namespace="http://www.opengis.net/wms")]
	public class EX_GeographicBoundingBox : object {
		
		/// <summary>
		/// The setters store the bounds as given, so nothing here orders west before east or south
		/// before north.
		/// </summary>
		private double westBoundLongitudeField;
		
		private double eastBoundLongitudeField;
		
		private double southBoundLatitudeField;
		
		private double northBoundLatitudeField;
		
		public EX_GeographicBoundingBox() {
		}
		
		/// <summary>
		/// Runs once, before the first instance or static access, so every bounding-box use depends
		/// on the license check passing.
		/// </summary>
		static EX_GeographicBoundingBox() {
			System.ComponentModel.LicenseManager.Validate(typeof(EX_GeographicBoundingBox));
		}
		
		/// <summary>
		/// Form=Qualified with the WMS namespace makes each element carry that namespace prefix
		/// rather than being unqualified.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(ElementName="westBoundLongitude", IsNullable=false, Type=typeof(double), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public double WestBoundLongitude {
			get {
				return this.westBoundLongitudeField;
			}
			set {
				this.westBoundLongitudeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(ElementName="eastBoundLongitude", IsNullable=false, Type=typeof(double), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public double EastBoundLongitude {
			get {
				return this.eastBoundLongitudeField;
			}
			set {
				this.eastBoundLongitudeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(ElementName="southBoundLatitude", IsNullable=false, Type=typeof(double), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public double SouthBoundLatitude {
			get {
				return this.southBoundLatitudeField;
			}
			set {
				this.southBoundLatitudeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(ElementName="northBoundLatitude", IsNullable=false, Type=typeof(double), Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public double NorthBoundLatitude {
			get {
				return this.northBoundLatitudeField;
			}
			set {
				this.northBoundLatitudeField = value;
			}
		}
	}

	/// <summary>
	/// Pairs a format string with an online resource, and uses Specified flags so each child
	/// element can be left out of the XML.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.Xml.Serialization.XmlType(TypeName="FeatureListURL", Namespace="http://www.opengis.net/wms")]
	public class FeatureListURL : object {
		
		/// <summary>
		/// XmlIgnore keeps the flag out of the XML itself, while XmlSerializer still uses it to
		/// decide whether Format is written.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public bool FormatSpecified;
		
		private string formatField;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public bool OnlineResourceSpecified;
		
		private OnlineResource onlineResourceField;
		
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(string), ElementName="Format", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public string Format {
			get {
				return this.formatField;
			}
			set {
				this.formatField = value;
				// The flag is set even when the value is null, so assigning null still marks
				// Format as specified.
				this.FormatSpecified = true;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResource), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public OnlineResource OnlineResource {
			get {
				// Reading the property is enough to create an empty OnlineResource and mark it
				// specified, so a serializer pass that only reads this property will still emit
				// the element.
				if (this.onlineResourceField == null) {
					this.onlineResourceField = new OnlineResource();
					this.OnlineResourceSpecified = true;
				}
				return this.onlineResourceField;
			}
			set {
				this.onlineResourceField = value;
				this.OnlineResourceSpecified = true;
			}
		}
		
		public FeatureListURL() {
		}
		
		static FeatureListURL() {
			System.ComponentModel.LicenseManager.Validate(typeof(FeatureListURL));
		}
	}

	/// <summary>
	/// Wraps the online resource for HTTP GET, with no Specified flag and no lazy creation.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlType(TypeName="Get", Namespace="http://www.opengis.net/wms")]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class Get : object {
		
		private OnlineResource onlineResourceField;
		
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(OnlineResource), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public OnlineResource OnlineResource {
			get {
				// Can return null; with IsNullable=false, XmlSerializer writes no element for a
				// null value.
				return this.onlineResourceField;
			}
			set {
				this.onlineResourceField = value;
			}
		}
		
		public Get() {
		}
		
		static Get() {
			System.ComponentModel.LicenseManager.Validate(typeof(Get));
		}
	}

	/// <summary>
	/// Carries only the licensing attribute, so unlike its siblings it declares no XML type name,
	/// namespace or data-contract mapping.
	/// </summary>
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	public class Group {
		
		private string titleField;
		
		public string Title {
			get {
				return this.titleField;
			}
			set {
				this.titleField = value;
			}
		}
		
		public Group() {
		}
		
		static Group() {
			System.ComponentModel.LicenseManager.Validate(typeof(Group));
		}
	}

	[Serializable()]
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.Xml.Serialization.XmlType(TypeName="HTTP", Namespace="http://www.opengis.net/wms")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	public class HTTP : object {
		
		private Get getField;
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		[System.Runtime.Serialization.DataMember()]
		public bool PostSpecified;
		
		private Post postField;
		
		/// <summary>
		/// Get works like the Get class property: it is never created on read, so it stays null
		/// until assigned.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(Get), ElementName="Get", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public Get Get {
			get {
				return this.getField;
			}
			set {
				this.getField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(Post), ElementName="Post", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/wms")]
		[System.Runtime.Serialization.DataMember()]
		public Post Post {
			get {
				// Post is created on first read and marked specified, so reading HTTP.Post always
				// yields a non-null object that will then be serialized.
				if (this.postField == null) {
					this.postField = new Post();
					this.PostSpecified = true;
				}
				return this.postField;
			}
			set {
				this.postField = value;
				this.PostSpecified = true;
			}
		}
		
		public HTTP() {
		}
		
		static HTTP() {
			System.ComponentModel.LicenseManager.Validate(typeof(HTTP));
		}
	}

	/// <summary>
	/// Serializes as an element whose text is Value and whose authority attribute is Authority, for
	/// example authority="A" with text "x".
	/// </summary>
	[Serializable()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[System.Runtime.Serialization.DataContractAttribute()]
	[System.Xml.Serialization.XmlType(TypeName="Identifier", Namespace="http://www.opengis.net/wms")]
	public class Identifier : System.Collections.IEqualityComparer {
		
		private string authority;
		
		private string value;
		
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="authority", DataType="string")]
		[System.Runtime.Serialization.DataMember()]
		public string Authority {
			get {
				return this.authority;
			}
			set {
				this.authority = value;
			}
		}
		
		[System.Xml.Serialization.XmlTextAttribute(DataType="string")]
		[System.Runtime.Serialization.DataMember()]
		public string Value {
			get {
				return this.value;
			}
			set {
				this.value = value;
			}
		}
		
		/// <summary>
		/// Implemented explicitly, so these members are reached only through an IEqualityComparer
		/// reference, such as a comparer passed to a Hashtable.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		bool System.Collections.IEqualityComparer.Equals(object x, object y) {
			
			var left = x as Identifier;
var right = y as Identifier;

// Any argument that is null or not an Identifier gives false, including when both are null.
if (left == null || right == null) {
return false;
}


// Uses ordinal string equality, so a null authority and an empty authority do not match.
return left.Authority == right.Authority && left.Value == right.Value;
		} 
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		int System.Collections.IEqualityComparer.GetHashCode(object obj) {
			
			var identifier = obj as Identifier;
			if (identifier == null) {
				// Objects that are not an Identifier fall back to their own hash, and null hashes
				// to 0.
				return obj == null ? 0 : obj.GetHashCode();
			}
			// Null strings hash as empty, so Authority null and Value "x" hashes as hash("") * 397
			// XOR hash("x"); the multiply keeps swapped authority and value pairs from always
			// colliding.
			return ((identifier.Authority ?? string.Empty).GetHashCode() * 397) ^ (identifier.Value ?? string.Empty).GetHashCode();
		}
		
		public Identifier() {
		}
		
		public Identifier(string authority, string value) {
this.authority = authority;
this.value = value;
		}
		
		static Identifier() {
			System.ComponentModel.LicenseManager.Validate(typeof(Identifier));
		}
	}

	/// <summary>
	/// Stores only the vocabulary attribute, which can be set through the constructor or the
	/// property.
	/// </summary>
	[Serializable()]
	[System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlType(TypeName="Keyword", Namespace="http://www.opengis.net/wms")]
	[System.Runtime.Serialization.DataContractAttribute()]
	public class Keyword : object {
		
		private string vocabularyField;
		
		public Keyword() {
		}
		
		public Keyword(string vocabulary) {
			this.vocabularyField = vocabulary;
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="vocabulary", DataType="string")]
		[System.Runtime.Serialization.DataMember()]
		public string Vocabulary {
			get {
				return this.vocabularyField;
			}
			set {
				this.vocabularyField = value;
			}
		}
		
		/// <summary>
		/// Validates the license on first use of Keyword, in the same way as the other classes.
		/// </summary>
		static Keyword() {
			System.ComponentModel.LicenseManager.Validate(typeof(Keyword));
		}
	}
}
