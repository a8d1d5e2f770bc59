/*
 * Wraps GeoJSON.Net geometry types (point, polygon, multipolygon, line string and multi-line
 * string) so each one also implements ReturnGeometry and can be handled through that single type.
 * Each constructor adds no checks and only passes its coordinates to the GeoJSON.Net base
 * constructor.
 */
using System.Collections.Generic;
using System.Web;
using GeoJSON.Net.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CydeTia.Models
{
    public class JsonPoint : GeoJSON.Net.Geometry.Point, ReturnGeometry
    {
        public JsonPoint(IPosition coordinates) : base(coordinates) { }
    }

    public class JsonPolygon : GeoJSON.Net.Geometry.Polygon, ReturnGeometry
    {
        public JsonPolygon(IEnumerable<LineString> coordinates) : base(coordinates) { }
        /// <summary>
        /// Three nesting levels: the polygon's rings, each ring's positions, then each position's
        /// coordinate values.
        /// </summary>
        public JsonPolygon(IEnumerable<IEnumerable<IEnumerable<double>>> coordinates) : base(coordinates) { }
    }

    public class JsonMultiPolygon : GeoJSON.Net.Geometry.MultiPolygon, ReturnGeometry
    {
        /// <summary>
        /// One level deeper than a polygon: polygons, then rings, positions and values.
        /// </summary>
        public JsonMultiPolygon(IEnumerable<IEnumerable<IEnumerable<IEnumerable<double>>>> coordinates) : base(coordinates) { }
    }

    public class JsonLineString : LineString, ReturnGeometry
    {
        public JsonLineString(IEnumerable<IEnumerable<double>> coordinates) : base(coordinates) { }
    }

    public class JsonMultiLineString : MultiLineString, ReturnGeometry
    {
        public JsonMultiLineString(IEnumerable<IEnumerable<IEnumerable<double>>> coordinates) : base(coordinates) { }
    }

}
