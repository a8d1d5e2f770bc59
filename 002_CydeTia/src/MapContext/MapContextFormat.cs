/*
 * Holds width, height and format attributes plus a nested online resource element for the XML type
 * named URL in the map context namespace. Each of the three attributes has a flag that its setter
 * raises, so a caller can tell an assigned value from a default of 0 or null. OnlineResource has
 * no flag and is built on first read.
 */
using OnlineResourceLink = OnlineResources.OnlineResource2;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MapContext
{
	/// <summary>
	/// URL object.
	/// </summary>
	[Serializable]
	[LicenseProvider(typeof(RuntimeLicenseProvider))]
	[XmlType(TypeName = "URL", Namespace = "http://tempuri.org/mapcontext")]
	internal class MapContextFormat
	{
		#region PrivateMembers

		/// <summary>
		/// Needed because 0 is both the int default and a value a caller may assign. For example,
		/// Width = 0 leaves m_Width at 0 but turns WidthSet true, and only WidthSet shows the
		/// difference.
		/// </summary>
		[XmlIgnore]
		internal bool WidthSet;
		private int m_Width;

		[XmlIgnore]
		internal bool HeightSet;
		private int m_Height;

		[XmlIgnore]
		internal bool FormatSet;
		private string m_Format;
		private OnlineResourceLink m_OnlineResource;

		#endregion PrivateMembers

		static MapContextFormat()
		{
			// Runs once per type; a missing license makes LicenseManager.Validate throw, so
			// instances cannot be created.
			LicenseManager.Validate(typeof(MapContextFormat));
		}

		#region Public_Properties

		/// <summary>
		/// Gets or sets the Width property.
		/// </summary>
		[XmlAttribute(AttributeName = "width", DataType = "int", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal int Width
		{
			get { return this.m_Width; }
			set
			{
				this.m_Width = value;
				this.WidthSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the Height property.
		/// </summary>
		[XmlAttribute(AttributeName = "height", DataType = "int", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal int Height
		{
			get { return this.m_Height; }
			set
			{
				this.m_Height = value;
				this.HeightSet = true;
			}
		}

		/// <summary>
		/// Gets or sets the Format property.
		/// </summary>
		[XmlAttribute(AttributeName = "format", DataType = "string", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext")]
		internal string Format
		{
			get { return this.m_Format; }
			set
			{
				this.m_Format = value;
				this.FormatSet = true;
			}
		}

		/// <summary>
		/// OnlineResource object.
		/// </summary>
		[XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Namespace = "http://tempuri.org/mapcontext", ElementName = "OnlineResource", Type = typeof(OnlineResourceLink), IsNullable = false)]
		internal OnlineResourceLink OnlineResource
		{
			// The result is assigned back to the field, so the first read stores a new empty link
			// and later reads return that same object. Setting null only clears it until the next
			// get creates another one.
			get { return this.m_OnlineResource = this.m_OnlineResource == null ? new OnlineResourceLink() : this.m_OnlineResource; }
			set { this.m_OnlineResource = value; }
		}

		#endregion Public_Properties
	}
}
