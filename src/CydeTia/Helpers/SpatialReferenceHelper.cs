using System.Collections.Generic;
using NetTopologySuite.Geometries;
using OSGeo.OSR;

namespace CydeTia.Helpers
{
    // The member of the coordinate-transform helper (002/ClassLibrary1/Helpers/SpatialReferenceHelper.cs) that the 001
    // code calls and that file lacks (same flag: true towards geographic coordinates, false towards the projection).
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
    }
}
