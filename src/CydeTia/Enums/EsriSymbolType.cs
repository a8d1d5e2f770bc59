/*
 * Member names match the symbol type strings; values run 0–3.
 */
namespace CydeTia.Enums
{
    // ArcGIS symbol "type".
    public enum EsriSymbolType
    {
        esriSMS,
        esriPMS,
        esriSLS,
        esriSFS
    }
}
