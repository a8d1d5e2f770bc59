// Which comparison element Ogc.Filtering.Filter2.FilterExpression holds (the choice identifier of the 001 Filter copy; FilterType.cs names it NAavXYEvX0DM0LvaXlk.FilterIdentifier).
namespace FilterIdentifiers
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/ogc", IncludeInSchema=false)]
    public enum FilterIdentifier
    {
        PropertyIsEqualTo,

        PropertyIsGreaterThan,

        PropertyIsGreaterThanOrEqualTo,

        PropertyIsLessThan,

        PropertyIsLessThanOrEqualTo,

        PropertyIsBetween,

        PropertyIsLike,

        PropertyIsNotEqualTo,

        PropertyIsNull
    }
}
