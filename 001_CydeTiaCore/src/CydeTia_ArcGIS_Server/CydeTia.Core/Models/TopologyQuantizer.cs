/*
 * Quantizes the coordinates of a TopoJSON-style object onto an integer grid. The constructor takes
 * bounds from the first four transform entries, flooring the minimums and ceiling the maximums.
 * Encode then derives per-axis scales that stretch those bounds onto 0 through arcFrom − 1 and
 * rewrites each top-level geometry in place by type. It returns a new object holding only the
 * inverse scale, so the quantized coordinates end up in the JObject passed in, not in the returned
 * one.
 */
using CydeTia.Core.Topology.Rings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Linq;

namespace TopoJsonEncoding
{
    internal class TopologyQuantizer
    {
        /// <summary>
        /// The container being rewritten; UpdateSegment temporarily swaps it for a one-key wrapper
        /// while walking a GeometryCollection.
        /// </summary>
        private JObject _json;
        private JArray _transform;
        private int _arcFrom;
        private int _arcMaxX;
        private int _arcMaxY;
        private int _arcMinX;
        private int _arcMinY;
        private double _scaleX = 0;
        private double _scaleY = 0;

        public TopologyQuantizer(JObject topoJson, JArray transform, int arcFrom)
        {
            _json = topoJson;
            _transform = transform;
            _arcMinX = (int)Math.Floor((double)_transform[0]);
            _arcMinY = (int)Math.Floor((double)_transform[1]);
            _arcMaxX = (int)Math.Ceiling((double)_transform[2]);
            _arcMaxY = (int)Math.Ceiling((double)_transform[3]);
            _arcFrom = arcFrom;
        }

        public JObject Encode()
        {
            var tempJson = new JObject();
            // Example: bounds [0, 0, 100, 50] with arcFrom 1001 give _scaleX = 1000 / 100 = 10 and
            // _scaleY = 1000 / 50 = 20, so the point (25, 10) becomes (250, 200). A zero-width
            // axis falls back to scale 1, which avoids dividing by zero.
            if(_arcMaxX != _arcMinX)
            {
                _scaleX = (_arcFrom - 1) / (double)(_arcMaxX - _arcMinX);
            }
            else
            {
                _scaleX = 1f;
            }

            if(_arcMaxY != _arcMinY)
            {
                _scaleY = (_arcFrom - 1) / (double)(_arcMaxY - _arcMinY);
            }
            else
            {
                _scaleY = 1f;
            }

            foreach(var key in _json.Properties().Select(p => p.Name).ToList<string>())
            {
                UpdateSegment(key);
            }

            // Only scale is emitted, as 1/_scaleX and 1/_scaleY; with the example above that is
            // [0.1, 0.05].
            tempJson["transform"] = JToken.Parse(string.Format(CultureInfo.InvariantCulture, "{{ 'scale': [{0}, {1}] }}", 1 / _scaleX, 1 / _scaleY));

           return tempJson;
        }

        private void UpdateSegment(string key)
        {
            if (_json[key] == null)
            {
                return;
            }

            var type = _json[key]["type"].ToString();

            switch (type)
            {
                // Each child geometry is put in a wrapper under "g", and _json points at that
                // wrapper so this method can rewrite it by key. The result is copied back, and
                // _json is restored to the root afterwards.
                case GeometryTypes.GeometryCollection:
                    var geometries = (_json[key]["geometries"]) as JArray;
                    var root = _json;
                    for (int i = 0; i < geometries.Count; i++)
                    {
                        var wrapper = new JObject();
                        wrapper["g"] = geometries[i];
                        _json = wrapper;
                        UpdateSegment("g");
                        geometries[i] = wrapper["g"];
                    }
                    _json = root;
                    break;
                case GeometryTypes.Point:
                    _json[key]["coordinates"] = Move(_json[key]["coordinates"]);
                    break;
                case GeometryTypes.MultiPoint:
                    var subArray = ((_json[key]["coordinates"]) as JArray);
                    for(int i= 0; i < subArray.Count; i++)
                    {
                        subArray[i] = Move(subArray[i]);
                    }
                    break;

                // Line arcs use the two-point minimum, so a line whose points collapse into one
                // grid cell still keeps two points.
                case GeometryTypes.LineString:
                    _json[key]["arcs"] = MoveMultiPolygon((_json[key]["arcs"]) as JArray);
                    break;

                case GeometryTypes.MultiLineString:
                    var multiLineStart = ((_json[key]["arcs"]) as JArray);
                    for(int i = 0; i < multiLineStart.Count; i++)
                    {
                        var lineArray = multiLineStart[i] as JArray;
                        _json[key]["arcs"][i] = MoveMultiPolygon(lineArray);
                    }
                    break;

                // Polygon arcs are a list of rings; each ring is rewritten with a minimum of four
                // points.
                case GeometryTypes.Polygon:
                    _json[key]["arcs"] = MoveLineString((_json[key]["arcs"]) as JArray);
                    break;

                case GeometryTypes.MultiPolygon:
                    var multiPolygon = ((_json[key]["arcs"]) as JArray);
                    for (int i = 0; i < multiPolygon.Count; i++)
                    {
                        _json[key]["arcs"][i] = MoveLineString(multiPolygon[i] as JArray);
                    }

                    break;
            }
        }

        private JToken Move(JToken token)
        {
            // Math.Round rounds half to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
            var x = Math.Round((double.Parse(token[0].ToString()) - _arcMinX) * _scaleX);
            var y = Math.Round((double.Parse(token[1].ToString()) - _arcMinY) * _scaleY);
            return JToken.Parse($"[{x}, {y}]");
        }

        private JArray MoveMultiPolygon(JArray jToken)
        {
            return MoveLineString(jToken, 2);
        }

        private JArray MoveMultiLineString(JArray jToken)
        {
            return MoveLineString(jToken, 4);
        }

        /// <summary>
        /// Rewrites each child array with the four-point minimum. It serves polygon rings and,
        /// through the loop in UpdateSegment, each polygon of a multipolygon.
        /// </summary>
        private JArray MoveLineString(JArray jArray)
        {
            for (var j = 0; j < jArray.Count; j++)
            {
                jArray[j] = MoveMultiLineString(jArray[j] as JArray);
            }

            return jArray;
        }

        /// <summary>
        /// Quantizes each point and skips any that lands on the same grid cell as the last kept
        /// point; the comparison starts from [0, 0]. A non-empty result is then padded to limit
        /// points by repeating its first point. Example with minimum 0 and scale 10: [[1.0, 1.0],
        /// [1.04, 1.0]] rounds to [10, 10] twice, keeps one, and with limit 2 returns [[10, 10],
        /// [10, 10]]. An empty input stays empty.
        /// </summary>
        private JArray MoveLineString(JArray jArray, int limit)
        {
            var count = -1;
            var length = jArray.Count;
            var outArray = new JArray();
            var tempTransformArray = new JArray();
            double oldX = 0;
            double oldY = 0;

            while (++count < length)
            {
                var item = jArray[count] as JArray;
                double newX = Math.Round((double.Parse(item[0].ToString()) - _arcMinX) * _scaleX);
                double newY = Math.Round((double.Parse(item[1].ToString()) - _arcMinY) * _scaleY);
                if (newX == oldX && newY == oldY)
                {
                    continue;
                }

                oldX = newX;
                oldY = newY;

                outArray.Add(JToken.Parse($"[{oldX}, {oldY}]"));
            }

            while (outArray.Count > 0 && outArray.Count < limit)
            {
                outArray.Add(JToken.Parse($"[{outArray[0][0]}, {outArray[0][1]}]"));
            }

            return outArray;
        }
    }
}
