// SE OverlapBehavior element of SeRasterSymbolizers.RasterSymbolizer.
namespace OverlapBehaviors
{
    /// <summary>
    /// SE OverlapBehavior values; XmlSerializer writes each member name unchanged, in the se
    /// namespace.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/se")]
    public enum OverlapBehavior
    {
        LATEST_ON_TOP,

        EARLIEST_ON_TOP,

        AVERAGE,

        RANDOM
    }
}
