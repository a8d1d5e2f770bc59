/*
 * Serves as the abstract base for OGC comparison filters and lists its nine concrete predicates
 * through XmlInclude, so XmlSerializer can write and read them through a member typed as this
 * base, using xsi:type to tell them apart.
 */
using System;
using System.ComponentModel;

namespace ComparisonFilters
{
	[Serializable]
	[System.Xml.Serialization.XmlInclude(typeof(OgcPropertyIsNullFilters.PropertyIsNull))]
	[System.Xml.Serialization.XmlInclude(typeof(GreaterComparison.GreaterThanPredicate))]
	[System.Xml.Serialization.XmlInclude(typeof(BetweenComparison.BetweenPredicate))]
	[System.Xml.Serialization.XmlInclude(typeof(OgcPropertyIsLikeFilters.PropertyIsLike))]
	[System.Xml.Serialization.XmlInclude(typeof(OgcPropertyIsNotEqualToFilters.PropertyIsNotEqualTo))]
	[System.Xml.Serialization.XmlInclude(typeof(LessOrEqualComparison.LessOrEqualPredicate))]
	[System.Xml.Serialization.XmlInclude(typeof(EqualComparison.EqualToPredicate))]
	[System.Xml.Serialization.XmlInclude(typeof(LessComparison.LessThanPredicate))]
	[System.Xml.Serialization.XmlInclude(typeof(GreaterOrEqualComparison.GreaterOrEqualPredicate))]
	[System.Runtime.Serialization.DataContractAttribute]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[System.Xml.Serialization.XmlType(TypeName = "BaseComparisonOps", Namespace = "http://www.opengis.net/ogc")]
	abstract class ComparisonOperatorsBase
	{
		/// <summary>
		/// Protected, so only the derived predicates can construct it.
		/// </summary>
		protected ComparisonOperatorsBase()
		{
		}

        /// <summary>
        /// A derived predicate's constructor runs this base constructor, which first needs this
        /// static check to succeed, so a failed license check blocks creating any of the
        /// predicates.
        /// </summary>
        static ComparisonOperatorsBase()
        {
            LicenseManager.Validate(typeof(ComparisonOperatorsBase));
        }
	}
}
