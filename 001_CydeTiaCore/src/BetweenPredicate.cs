/*
 * Holds a between comparison as a property name plus a lower and an upper literal boundary. Each
 * of the three has a flag that records whether it was assigned or, for the boundaries, created on
 * demand. The Order values fix the element sequence as PropertyName, then LowerBoundary, then
 * UpperBoundary. The flags are kept out of XML but stay data members, so a data contract copy
 * carries them along.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace BetweenComparison
{
	[Serializable]
	[DataContract]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "PropertyIsBetween", Namespace = "http://www.opengis.net/ogc")]
	internal class BetweenPredicate : ComparisonFilters.ComparisonOperatorsBase
	{
		/// <summary>
		/// Backing field for LowerBoundary; it stays null until the getter or setter fills it.
		/// </summary>
		private OgcFilters.Literal lowerBoundary;

		[XmlElement(Type = typeof(OgcFilters.Literal), ElementName = "UpperBoundary", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 3)]
		[DataMember]
		internal OgcFilters.Literal UpperBoundary
		{
			get
			{
				// A null boundary is replaced by an empty Literal and flagged on read, so this
				// getter never returns null and a plain read counts as a change.
				if (upperBoundary == null)
				{
					upperBoundary = new OgcFilters.Literal();
					UpperBoundaryChanged = true;
				}
				return upperBoundary;
			}
			set
			{
				upperBoundary = value;
				UpperBoundaryChanged = true;
			}
		}

		[DataMember]
		[XmlIgnore]
		internal bool LowerBoundaryChanged;
		[DataMember]
		[XmlIgnore]
		internal bool UpperBoundaryChanged;
		private OgcFilters.Literal upperBoundary;

		[XmlElement(Type = typeof(OgcFilters.Literal), ElementName = "LowerBoundary", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 2)]
		[DataMember]
		internal OgcFilters.Literal LowerBoundary
		{
			get
			{
				if (lowerBoundary == null)
				{
					lowerBoundary = new OgcFilters.Literal();
					LowerBoundaryChanged = true;
				}
				return lowerBoundary;
			}
			set
			{
				lowerBoundary = value;
				LowerBoundaryChanged = true;
			}
		}

		[DataMember]
		[XmlIgnore]
		internal bool PropertyNameChanged;
		private string propertyName;

		[XmlElement(Type = typeof(string), ElementName = "PropertyName", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/ogc", Order = 1)]
		[DataMember]
		internal string PropertyName
		{
			// There is no lazy default here: the getter returns null until a value is set.
			get
			{
				return propertyName;
			}
			set
			{
				// Assigning null still sets PropertyNameChanged, so the flag means "assigned", not
				// "has a value".
				propertyName = value;
				PropertyNameChanged = true;
			}
		}

		/// <summary>
		/// The check runs once, before the type is first used; if LicenseManager.Validate throws,
		/// the type initializer fails and the class stays unusable.
		/// </summary>
		static BetweenPredicate()
		{
			LicenseManager.Validate(typeof(BetweenPredicate));
		}
	}
}
