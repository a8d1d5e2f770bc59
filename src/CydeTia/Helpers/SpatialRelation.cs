using NetTopologySuite.Geometries;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;

namespace CydeTia.Helpers
{
    // The restriction of a layer query's spatialRel other than intersects: the relation of the query geometry to each
    // feature's shape (esriSpatialRelContains: the query geometry contains the shape); any other value asks for an equal shape.
    public static class SpatialRelation
    {
        public static ICriterion ToCriterion(string spatialRel, string property, Geometry geometry)
        {
            switch (spatialRel)
            {
                case "esriSpatialRelContains":
                    return SpatialRestrictions.Within(property, geometry);
                case "esriSpatialRelWithin":
                    return SpatialRestrictions.Contains(property, geometry);
                case "esriSpatialRelTouches":
                    return SpatialRestrictions.Touches(property, geometry);
                case "esriSpatialRelOverlaps":
                    return SpatialRestrictions.Overlaps(property, geometry);
                case "esriSpatialRelCrosses":
                    return SpatialRestrictions.Crosses(property, geometry);
                case "esriSpatialRelDisjoint":
                    return SpatialRestrictions.Disjoint(property, geometry);
                default:
                    return SpatialRestrictions.Eq(property, geometry);
            }
        }
    }
}
