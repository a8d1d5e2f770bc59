namespace Rendering
{
    // Parameter type of the symbol-drawing member of the GeometryInterop.IGeometryConverter interface; nothing
    // implements or calls that member, so no member of this type is used. (GeometryConversion's RenderStyle is the
    // map renderer: an alias there.)
    internal class RenderContext
    {
    }
}
