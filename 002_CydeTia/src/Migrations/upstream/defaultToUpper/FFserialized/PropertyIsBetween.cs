/*
 * Models a between-comparison filter operator holding a property name and a lower and an upper
 * boundary literal, serializable both as XML and through data contracts. Each value has an
 * internal property whose setter sets a matching Specified flag. The boundary getters create an
 * empty literal on first read, while PropertyName returns null until assigned. The flags carry
 * DataMember but also XmlIgnore, so they appear only in data-contract output. A static constructor
 * validates the license before first use.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Filters.Between
{
	/// <summary>
	/// PropertyIsBetween 
	/// </summary>
	[Serializable]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PropertyIsBetween", Namespace = "http://www.opengis.net/ogc")]
	class PropertyIsBetween : FilterOperators.BaseComparisonOps
	{
		#region Element PropertyName
		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameSpecified { get; set; }
		private string propertyName;
		[DataMember]
		[XmlElement(Type = typeof(string), ElementName = "PropertyName", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 1)]
		internal string PropertyName
		{
			get
			{
				// No lazy creation here: an unset name reads as null and PropertyNameSpecified
				// stays false.
				return this.propertyName;
			}

			set
			{
				this.propertyName = value;
				this.PropertyNameSpecified = true;
			}
		}
		#endregion
		#region Element UpperBoundary
		[DataMember]
		[XmlIgnore]
		internal bool UpperBoundarySpecified { get; set; }
		private Filtering.Expressions.Literal upperBoundary;
		/// <summary>
		/// Order 3 places UpperBoundary after LowerBoundary (Order 2) in the XML, even though it is
		/// declared first here; PropertyName is Order 1.
		/// </summary>
		[DataMember]
		[XmlElement(Type = typeof(Filtering.Expressions.Literal), ElementName = "UpperBoundary", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 3)]
		internal Filtering.Expressions.Literal UpperBoundary
		{
			get
			{
				// The first read of an unset boundary creates an empty literal and flags it as
				// specified.
				if (this.upperBoundary == null)
				{
					this.upperBoundary = new Filtering.Expressions.Literal();
					this.UpperBoundarySpecified = true;
				}
				return this.upperBoundary;
			}

			set
			{
				this.upperBoundary = value;
				this.UpperBoundarySpecified = true;
			}
		}
		#endregion
		#region Element LowerBoundary
		[XmlIgnore]
		[DataMember]
		internal bool LowerBoundarySpecified { get; set; }
		private Filtering.Expressions.Literal lowerBoundary;
		[DataMember]
		[XmlElement(Type = typeof(Filtering.Expressions.Literal), ElementName = "LowerBoundary", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 2)]
		internal Filtering.Expressions.Literal LowerBoundary
		{
			get
			{
				if (this.lowerBoundary == null)
				{
					this.lowerBoundary = new Filtering.Expressions.Literal();
					this.LowerBoundarySpecified = true;
				}
				return this.lowerBoundary;
			}

			set
			{
				this.lowerBoundary = value;
				this.LowerBoundarySpecified = true;
			}
		}
		#endregion

		public PropertyIsBetween() : 
				base()
		{
		}

		static PropertyIsBetween()
		{
			LicenseManager.Validate(typeof(PropertyIsBetween));
		}
	}
}
