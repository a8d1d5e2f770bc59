/*
 * URI strings used as XML namespace names. XML compares them as exact strings, so case and every
 * character matter.
 */
namespace CydeTia.MyWFS
{
    // XML namespaces of WFS 1.1 documents.
    public static class Namespaces
    {
        public const string WFS_NAMESPACE = "http://www.opengis.net/wfs";
        public const string GML_NAMESPACE = "http://www.opengis.net/gml";
        public const string OGC_NAMESPACE = "http://www.opengis.net/ogc";
    }
}
