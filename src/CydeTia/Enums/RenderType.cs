namespace CydeTia.Enums
{
    // ArcGIS renderer "type" of a layer's drawingInfo.
    public enum RenderType
    {
        simple,
        uniqueValue,
        classBreaks
    }
}
