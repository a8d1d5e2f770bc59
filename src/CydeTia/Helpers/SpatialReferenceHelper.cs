using System.Collections.Generic;
using NetTopologySuite.Geometries;
using OSGeo.OSR;

namespace CydeTia.Helpers
{
    // The members of the coordinate-transform helper that the 001 code calls under other names than the ones in
    // 002/ClassLibrary1/Helpers/SpatialReferenceHelper.cs; they do the same work (and take the same flag: true towards
    // geographic coordinates, false towards the projection, with latitudes held within the Web Mercator limit).
    internal static partial class SpatialReferenceHelper
    {
        // The envelope's lower-left and upper-right corners transformed.
        internal static void TransformEnvelope(ref Envelope envelope, CoordinateTransformation trans, bool isInverse)
        {
            double minX = envelope.MinX, minY = envelope.MinY, maxX = envelope.MaxX, maxY = envelope.MaxY;
            Transform(ref minX, ref minY, trans, isInverse);
            Transform(ref maxX, ref maxY, trans, isInverse);
            envelope = new Envelope(minX, maxX, minY, maxY);
        }

        internal static void TransformArrays(ref double[] xs, ref double[] ys, CoordinateTransformation trans, bool isConvertInverse)
        {
            Transform(ref xs, ref ys, trans, isConvertInverse);
        }

        internal static void pE2Tg8Wm1E(ref double[] xs, ref double[] ys, CoordinateTransformation trans, bool isConvertInverse)
        {
            Transform(ref xs, ref ys, trans, isConvertInverse);
        }

        internal static void TransformPaths(ref List<List<List<double>>> paths, CoordinateTransformation trans, bool isConvertInverse)
        {
            Transform(ref paths, trans, isConvertInverse);
        }

        internal static void AddUpdatedPoints(ref List<List<List<double>>> paths, CoordinateTransformation trans, bool isConvertInverse)
        {
            Transform(ref paths, trans, isConvertInverse);
        }

        internal static void VgAT09gmNo(ref List<List<List<double>>> rings, CoordinateTransformation trans, bool isConvertInverse)
        {
            Transform(ref rings, trans, isConvertInverse);
        }
    }
}
