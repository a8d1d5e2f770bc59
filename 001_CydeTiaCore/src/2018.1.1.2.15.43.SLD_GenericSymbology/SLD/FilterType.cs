/*
 * Models a filter that holds a single comparison predicate for both XML serialization and
 * data-contract serialization. The one member, FilterExpression, is typed as the shared comparison
 * base. Attributes on the class and on that member list the nine concrete predicate types and the
 * element name each one uses, so either serializer can accept whichever predicate appears. Unlike
 * the symbology types, the expression is not created lazily and is null until assigned. Assigning
 * it sets FilterExpressionSpecified. A FilterType field sits beside it, and nothing shown here
 * assigns it. The constructor is internal, and the static constructor validates the license.
 */
using NAavXYEvX0DM0LvaXlk = FilterIdentifiers;
namespace Ogc.Filtering
{
    /// <summary>
    /// A type for the "http://www.opengis.net/ogc":Filter complex type.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GreaterComparison.GreaterThanPredicate))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(OgcPropertyIsNotEqualToFilters.PropertyIsNotEqualTo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(OgcPropertyIsLikeFilters.PropertyIsLike))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(BetweenComparison.BetweenPredicate))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(EqualComparison.EqualToPredicate))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(OgcPropertyIsNullFilters.PropertyIsNull))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LessOrEqualComparison.LessOrEqualPredicate))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(LessComparison.LessThanPredicate))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(GreaterOrEqualComparison.GreaterOrEqualPredicate))]
    [global::System.Xml.Serialization.XmlTypeAttribute(TypeName="Filter", Namespace="http://www.opengis.net/ogc")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(GreaterComparison.GreaterThanPredicate))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(OgcPropertyIsNotEqualToFilters.PropertyIsNotEqualTo))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(OgcPropertyIsLikeFilters.PropertyIsLike))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(BetweenComparison.BetweenPredicate))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EqualComparison.EqualToPredicate))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(OgcPropertyIsNullFilters.PropertyIsNull))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(LessOrEqualComparison.LessOrEqualPredicate))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(LessComparison.LessThanPredicate))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(GreaterOrEqualComparison.GreaterOrEqualPredicate))]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    internal class Filter2
    {
        
        // Holds the one comparison predicate, or null when none has been assigned.
        private ComparisonFilters.ComparisonOperatorsBase m_FilterExpression;
        
        // Each XmlElement attribute on this member pairs an element name with one concrete
        // predicate type. For example, an EqualToPredicate instance is written as
        // PropertyIsEqualTo, and reading a PropertyIsBetween element produces a BetweenPredicate.
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLessThanOrEqualTo", Type=typeof(LessOrEqualComparison.LessOrEqualPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLessThan", Type=typeof(LessComparison.LessThanPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsGreaterThan", Type=typeof(GreaterComparison.GreaterThanPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsNull", Type=typeof(OgcPropertyIsNullFilters.PropertyIsNull), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsNotEqualTo", Type=typeof(OgcPropertyIsNotEqualToFilters.PropertyIsNotEqualTo), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsLike", Type=typeof(OgcPropertyIsLikeFilters.PropertyIsLike), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsGreaterThanOrEqualTo", Type=typeof(GreaterOrEqualComparison.GreaterOrEqualPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsEqualTo", Type=typeof(EqualComparison.EqualToPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlElementAttribute(ElementName="PropertyIsBetween", Type=typeof(BetweenComparison.BetweenPredicate), IsNullable=false, Form=global::System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/ogc")]
        [global::System.Xml.Serialization.XmlChoiceIdentifierAttribute("FilterSelection")]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal ComparisonFilters.ComparisonOperatorsBase FilterExpression
        {
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                // Returns the stored predicate as is and creates nothing, so callers must handle
                // null.
                return this.m_FilterExpression;
            }
            [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The setter marks the expression as specified for any value, including null. So
                // assigning null leaves FilterExpressionSpecified true while the expression is
                // absent.
                this.m_FilterExpression = value;
                this.FilterExpressionSpecified = true;
            }
        }
        
        // Follows the XmlSerializer convention in which a bool named after a member plus Specified
        // records whether that member is present. It is set only by the FilterExpression setter,
        // and nothing here resets it.
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal bool FilterExpressionSpecified;
        
        // Ignored by XmlSerializer but included as a data member. It keeps its default enum value
        // unless code outside this type sets it.
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        internal NAavXYEvX0DM0LvaXlk.FilterIdentifier FilterType;

        // Internal, so only code in this assembly can create a Filter2 directly. The lazy getters
        // in other types use this constructor.
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal Filter2()
        {
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static Filter2()
        {
            // Validation failure here makes Filter2 unusable, including for the lazy getters in
            // other types that create it.
            global::System.ComponentModel.LicenseManager.Validate(typeof(Filter2));
        }
    }
}
