using System;
using System.Globalization;
using System.Linq;
using App.Errors;
using CydeTia.Models;
using Newtonsoft.Json.Linq;

namespace App.Geometry
{
    // Reads the geometry parameter of an ArcGIS REST request (query, identify): the geometry JSON of the given
    // geometryType ({"x":..,"y":..}, {"xmin":..}, {"rings":..}, {"paths":..}, {"points":..}) or its simple
    // comma syntax ("x,y" for a point, "xmin,ymin,xmax,ymax" for an envelope). No geometryType means a point, as in ArcGIS.
    internal static class GeometryFactory
    {
        internal static GeometryBase ParseGeometry(string geometryType, string geometry)
        {
            string text = geometry.Trim();
            string type = string.IsNullOrEmpty(geometryType) ? "esriGeometryPoint" : geometryType.Trim();

            if (!text.StartsWith("{"))
                return ParseSimpleSyntax(type, text);

            JObject json = JObject.Parse(text);
            json.Remove("spatialReference");
            switch (type)
            {
                case "esriGeometryPoint":
                    return json.ToObject<Point>();
                case "esriGeometryEnvelope":
                    return json.ToObject<Envelope>();
                case "esriGeometryPolygon":
                    return json.ToObject<Polygon>();
                case "esriGeometryPolyline":
                    return json.ToObject<Polyline>();
                case "esriGeometryMultipoint":
                    return json.ToObject<Multipoint>();
            }
            throw new UnsupportedServerException("Geometry type " + type + " is not supported");
        }

        private static GeometryBase ParseSimpleSyntax(string type, string text)
        {
            double[] values = text.Split(',').Select(v => double.Parse(v.Trim(), CultureInfo.InvariantCulture)).ToArray();
            if (type == "esriGeometryPoint" && values.Length >= 2)
                return new Point { x = values[0], y = values[1] };
            if (type == "esriGeometryEnvelope" && values.Length == 4)
                return new Envelope { xmin = values[0], ymin = values[1], xmax = values[2], ymax = values[3] };
            throw new UnsupportedServerException("Geometry " + text + " is not a valid " + type);
        }
    }
}
