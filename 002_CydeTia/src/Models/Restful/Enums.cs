/*
 * Defines six named shape styles for simple marker symbols.
 */
namespace CydeTia.Enums
{
    public enum SimpleMarkerSymbolStyle
    {
        esriSMSCircle, esriSMSCross, esriSMSDiamond, esriSMSSquare, esriSMSTriangle, esriSMSX
    }
}
