using System.Collections.Generic;
using Microsoft.Spatial;

namespace CydeTia.Helpers.GeometryHandler
{
    // Base of the geometry handlers (CommonLineHandler): the shared helpers of the geometry adapters
    // (GeometryHelpers) under the names the handlers call them by.
    internal class CommonHandler : GeometryHelpers
    {
        internal void _roudCoordinates(int? precision, ref double x, ref double y)
        {
            RoundCoordinate(precision, ref x, ref y);
        }

        internal void _generateExtent(ref Models.Envelope extent, double[] x, double[] y)
        {
            UpdateBasedOffTransformedXY(ref extent, x, y);
        }

        internal Geography _createMicrosoftGeometry(List<List<List<double>>> paths, SpatialType spatialType)
        {
            return BuildGeography(paths, spatialType);
        }
    }
}
