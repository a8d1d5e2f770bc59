// Which comparison element OgcFilters.Filter2.FilterExpression holds (the choice identifier of the 002 Filter copy, read by MapContextLayers.Layer2).
namespace noB6BnCEtaoKnACEU1x
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/ogc", IncludeInSchema=false)]
    public enum ResourceId
    {
        /// <summary>
        /// Member order fixes the underlying numbers, from 0 for equalTo to 8 for isNull, so
        /// reordering the members changes what they convert to.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsEqualTo")]
        equalTo,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsGreaterThan")]
        great,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsGreaterThanOrEqualTo")]
        greatEqual,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsLessThan")]
        less,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsLessThanOrEqualTo")]
        lessEqual,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsBetween")]
        between,

        /// <summary>
        /// Every member maps by XmlEnum to an OGC comparison element name, so XmlSerializer writes
        /// and reads that element name, never the member name. Here includes stands for
        /// PropertyIsLike.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsLike")]
        includes,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsNotEqualTo")]
        notEqual,

        [System.Xml.Serialization.XmlEnumAttribute("PropertyIsNull")]
        isNull
    }
}
