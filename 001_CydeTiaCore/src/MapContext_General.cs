/*
 * Carries the general header of a map context: window, bounding box, title, keywords, abstract,
 * logo and description URLs, contact details and an extension, written as unqualified elements
 * under a General root. Most optional parts keep an internal XML-ignored flag, raised by the
 * setter and by a getter that creates a default object when the field is null. BoundingBox and
 * Title have no flag, so their presence can only be judged from their values. The static
 * constructor validates the license before first use.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MapContextGeneral
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "General", Namespace = "http://tempuri.org/mapcontext")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlRootAttribute(ElementName = "General", IsNullable = false)]
	internal class MapGeneral
	{
		[XmlIgnore]
		internal bool abstractSet;

		[XmlIgnore]
		internal bool contactInformationSet;

		[XmlIgnore]
		internal bool descriptionUrlSet;

		[XmlIgnore]
		internal bool extensionSet;

		[XmlIgnore]
		internal bool keywordsSet;

		[XmlIgnore]
		internal bool logoUrlSet;

		private GmlGeometry.BBoxTransform boundingBoxField;

		private MapContext.ContactInfo.ContactInformation contactInformationField;

		private MapContext.Resources.MapContextUrl descriptionURLField;

		private MapContext.Extension.Extension2 extensionField;

		private System.Collections.Generic.List<string> keywordListField;

		private MapContext.Resources.MapContextUrl logoURLField;

		private string abstractField;

		private MapContext.Windows.WindowSize windowField;

		private string titleField;

		[XmlIgnore]
		internal bool windowSet;

		[XmlElement(Type = typeof(MapContext.Windows.WindowSize), ElementName = "Window", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapContext.Windows.WindowSize Window {
			get {
				// A null window is replaced by a new WindowSize and windowSet is raised. Even a
				// read made only to inspect the window therefore marks it present.
				if ((this.windowField == null)) {
					this.windowField = new MapContext.Windows.WindowSize();
					this.windowSet = true;
				}
				return this.windowField;
			}
			set {
				this.windowField = value;
				this.windowSet = true;
			}
		}

		[XmlElement(Type = typeof(GmlGeometry.BBoxTransform), ElementName = "BoundingBox", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal GmlGeometry.BBoxTransform BoundingBox {
			get {
				// Assigns and returns in one step: the field keeps whatever was set, or on the
				// first null read a new BBoxTransform that later reads return. No flag records
				// either case.
				return this.boundingBoxField = ((GmlGeometry.BBoxTransform)(this.boundingBoxField ?? new GmlGeometry.BBoxTransform()));
			}
			set {
				this.boundingBoxField = value;
			}
		}

		[XmlElement(ElementName = "Title", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Title {
			// Plain pass-through with no set flag; a null Title stays null.
			get {
				return this.titleField;
			}
			set {
				this.titleField = value;
			}
		}

		[XmlArrayItem(ElementName = "Keyword", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string")]
		[XmlArray(ElementName = "KeywordList", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
		internal System.Collections.Generic.List<string> Keywords {
			get {
				// Written as a KeywordList wrapper holding one Keyword element per string. An
				// empty list created here on first read still raises keywordsSet.
				if ((this.keywordListField == null)) {
					this.keywordListField = new System.Collections.Generic.List<string>();
					this.keywordsSet = true;
				}
				return this.keywordListField;
			}
			set {
				this.keywordListField = value;
				this.keywordsSet = true;
			}
		}

		[XmlElement(ElementName = "Abstract", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "string", Namespace = "http://tempuri.org/mapcontext")]
		internal string Abstract {
			get {
				return this.abstractField;
			}
			set {
				// Assigning null still raises abstractSet, so the flag means the property was
				// assigned, not that it holds text.
				this.abstractField = value;
				this.abstractSet = true;
			}
		}

		[XmlElement(Type = typeof(MapContext.Resources.MapContextUrl), ElementName = "LogoURL", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapContext.Resources.MapContextUrl LogoUrl {
			get {
				// LogoUrl and DescriptionUrl share the MapContextUrl type but keep separate fields
				// and flags, so creating one on read never marks the other.
				if ((this.logoURLField == null)) {
					this.logoURLField = new MapContext.Resources.MapContextUrl();
					this.logoUrlSet = true;
				}
				return this.logoURLField;
			}
			set {
				this.logoURLField = value;
				this.logoUrlSet = true;
			}
		}

		[XmlElement(Type = typeof(MapContext.Resources.MapContextUrl), ElementName = "DescriptionURL", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapContext.Resources.MapContextUrl DescriptionUrl {
			get {
				if ((this.descriptionURLField == null)) {
					this.descriptionURLField = new MapContext.Resources.MapContextUrl();
					this.descriptionUrlSet = true;
				}
				return this.descriptionURLField;
			}
			set {
				this.descriptionURLField = value;
				this.descriptionUrlSet = true;
			}
		}

		[XmlElement(Type = typeof(MapContext.ContactInfo.ContactInformation), ElementName = "ContactInformation", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapContext.ContactInfo.ContactInformation ContactInformation {
			get {
				// Reading ContactInformation in order to fill in its members creates it and raises
				// contactInformationSet. After general.ContactInformation followed by one member
				// assignment, one new object exists and the flag is true.
				if ((this.contactInformationField == null)) {
					this.contactInformationField = new MapContext.ContactInfo.ContactInformation();
					this.contactInformationSet = true;
				}
				return this.contactInformationField;
			}
			set {
				this.contactInformationField = value;
				this.contactInformationSet = true;
			}
		}

		[XmlElement(Type = typeof(MapContext.Extension.Extension2), ElementName = "Extension", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal MapContext.Extension.Extension2 Extension {
			get {
				// Same lazy-create rule as ContactInformation: the first read of a null Extension
				// yields an empty Extension2 and raises extensionSet.
				if ((this.extensionField == null)) {
					this.extensionField = new MapContext.Extension.Extension2();
					this.extensionSet = true;
				}
				return this.extensionField;
			}
			set {
				this.extensionField = value;
				this.extensionSet = true;
			}
		}

		/// <summary>
		/// The license check runs once per type; if it fails, any later use of MapGeneral throws.
		/// </summary>
		static MapGeneral() {
			System.ComponentModel.LicenseManager.Validate(typeof(MapGeneral));
		}
	}
}
