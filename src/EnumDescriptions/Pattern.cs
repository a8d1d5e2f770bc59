using System.ComponentModel;

namespace EnumDescriptions
{
    // Line patterns offered by the renderer editor; the description is the ArcGIS simple line symbol "style".
    public enum Pattern
    {
        [Description("esriSLSSolid")]
        Solid,
        [Description("esriSLSDash")]
        Dash,
        [Description("esriSLSDot")]
        Dot,
        [Description("esriSLSDashDot")]
        DashDot,
        [Description("esriSLSDashDotDot")]
        DashDotDot
    }
}
