using System.ComponentModel;

namespace EnumDescriptions
{
    // Renderer kinds offered by the renderer editor; the description is the ArcGIS renderer "type".
    public enum DrawingStyle
    {
        [Description("simple")]
        Simple,
        [Description("uniqueValue")]
        UniqueValue,
        [Description("classBreaks")]
        ClassBreaks
    }
}
