namespace Rendering
{
    // Parameter types of the symbol-drawing members of the IGeometryConverter interfaces (GeometryConversion,
    // GeometryInterop); nothing implements or calls those members, so no member of these types is used.
    internal class RenderContext
    {
    }

    internal class RenderStyle
    {
    }
}
