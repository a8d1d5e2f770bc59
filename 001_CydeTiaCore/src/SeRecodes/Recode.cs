/*
 * Describes an SE Recode function as serializable data: a fallback value written as an XML
 * attribute, a lookup value element, and a list of map items. Only the map item list tracks
 * whether it was specified. The two strings are plain pass-through properties whose null values
 * stay null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SeRecodes
{
	[Serializable()]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "Recode", Namespace = "http://www.opengis.net/se")]
	internal class Recode
	{
	
		private string fallbackValue;
		
		private string lookupValue;
		
		/// <summary>
		/// Stays null until MapItems is read or assigned. The getter then guarantees a non-null
		/// list for callers that add items.
		/// </summary>
		private System.Collections.Generic.List<global::MapItems.MapItem> mapItems;

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		internal bool MapItemsSpecified;

		[System.Xml.Serialization.XmlAttributeAttribute(AttributeName="fallbackValue", DataType="string")]
		internal string FallbackValue
		{
			get
			{
				return this.fallbackValue;
			}
			set
			{
				this.fallbackValue = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(ElementName="LookupValue", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal string LookupValue
		{
			get
			{
				return this.lookupValue;
			}
			set
			{
				this.lookupValue = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(global::MapItems.MapItem), ElementName="MapItem", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
		internal System.Collections.Generic.List<global::MapItems.MapItem> MapItems
		{
			get
			{
				// The first read allocates an empty list and raises MapItemsSpecified, so calling
				// MapItems.Add on a fresh Recode works without a prior assignment.
				if ((this.mapItems == null))
				{
					this.mapItems = new System.Collections.Generic.List<global::MapItems.MapItem>();
					this.MapItemsSpecified = true;
				}
				return this.mapItems;
			}
			set
			{
				// Assigning null stores null but still raises the flag. The next read then
				// replaces it with a new empty list.
				this.mapItems = value;
				this.MapItemsSpecified = true;
			}
		}

		static Recode()
		{
			LicenseManager.Validate(typeof(Recode));
		}
    }
}
