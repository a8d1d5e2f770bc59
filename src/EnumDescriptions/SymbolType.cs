using System.ComponentModel;

namespace EnumDescriptions
{
    // Symbol kinds offered by the renderer editor; the description is the ArcGIS symbol "type".
    public enum SymbolType
    {
        [Description("esriSMS")]
        SimpleMarkerSymbol,
        [Description("esriPMS")]
        PictureMarkerSymbol,
        [Description("esriSLS")]
        SimpleLineSymbol,
        [Description("esriSFS")]
        SimpleFillSymbol
    }
}
