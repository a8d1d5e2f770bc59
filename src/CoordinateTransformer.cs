using System.Runtime.CompilerServices;
using OSGeo.OSR;

// The coordinate-transform helper of the WMS extension (WmsServices.WebMapServiceExtension). Its caller builds the
// 102100/4326 transformation one way or the other and says with the bool which way the point goes: true from the
// projection to geographic coordinates (102100 -> 4326), false from geographic coordinates to the projection
// (4326 -> 102100, latitudes held within the Web Mercator limit first). The transformation is used the other way
// round (its inverse) when it was built in the opposite direction.
internal static class CoordinateTransformer
{
    private class Direction
    {
        internal bool TargetIsGeographic;
        internal CoordinateTransformation Inverse;
    }

    private static readonly ConditionalWeakTable<CoordinateTransformation, Direction> Directions = new ConditionalWeakTable<CoordinateTransformation, Direction>();

    internal static CoordinateTransformation CreateTransformation(string source, string target)
    {
        var sourceReference = new SpatialReference(source);
        var targetReference = new SpatialReference(target);
        var transformation = new CoordinateTransformation(sourceReference, targetReference);
        Directions.Add(transformation, new Direction { TargetIsGeographic = targetReference.IsGeographic() == 1 && sourceReference.IsGeographic() == 0 });
        return transformation;
    }

    internal static void TransformPoint(ref double x, ref double y, CoordinateTransformation transformation, bool toGeographic)
    {
        Direction direction;
        if (Directions.TryGetValue(transformation, out direction) && direction.TargetIsGeographic != toGeographic)
        {
            lock (direction)
            {
                if (direction.Inverse == null)
                    direction.Inverse = transformation.GetInverse();
            }
            transformation = direction.Inverse;
        }
        CydeTia.Helpers.SpatialReferenceHelper.Transform(ref x, ref y, transformation, toGeographic);
    }
}
