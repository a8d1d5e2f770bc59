/*
 * Turns a tile address (x, y, zoom) into a Web Mercator envelope in meters, queries the configured
 * layer for the features inside it, and packs the returned attributes into a one-layer vector
 * tile. MakeVectorTile drives the flow: TileToBoundingBox relies on PixelToMeters and
 * GetResolution for the bounds, and GetTileResult does the packing. All methods are static and
 * share a single QueryService instance.
 */
using CydeTia.Configs;
using CydeTia.Core.Services;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Services;
using NetTopologySuite.Geometries;
using Mapbox.Vector.Tile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CydeTia.Core.Services
{
    public class MapboxTileService
    {
        /// <summary>
        /// Half the equator length (π·6378137 ≈ 20037508.34 m), used as the shift that moves pixel
        /// 0 to the map's western and southern edges.
        /// </summary>
        static double initialResolution = 2 * Math.PI * 6378137 / 2.0;
        private static readonly QueryService service = new QueryService();

        public async static Task<VectorTile> MakeVectorTile(string folder, string serviceName, string serverType, int id, int zoom, int x, int y)
        {
            var boundingBox = TileToBoundingBox(x, y, zoom);
            var layerConfig = MetaDataConfigHelper.FindLayer(folder, serviceName, serverType, id);
		    // The envelope goes to the query in meters, and every field is requested, so the
		    // tile's keys come from the response's field list.
		    QueryParameters parameters = new QueryParameters { geometry = JsonConvert.SerializeObject(boundingBox), geometryType = "esriGeometryEnvelope", outFields = "*", f = "json" };
		    var result =  service.QueryData(parameters, layerConfig);

            return GetTileResult((QueryJsonResponse)result, layerConfig);
        }

        public static VectorTile GetTileResult(CydeTia.Models.QueryJsonResponse response, CydeTia.Configs.LayerConfig layerConfig)
        {
            VectorTile tile = new VectorTile();
            tile.Layers = new List<VectorTileLayer>();
            VectorTileLayer layer = new VectorTileLayer();
            layer.Name = layerConfig.Name;
            layer.Features = new List<VectorTileFeature>();
            layer.Keys = new List<string>();
            layer.Values = new List<VectorTileValue>();

            // A key's index is its position in response.fields, which is what the tags below point
            // to.
            foreach (var field in response.fields)
            {
                layer.Keys.Add(field.name);
            }

            foreach (var feature in response.features)
            {
                VectorTileFeature tileFeature = new VectorTileFeature();
                tileFeature.Tags = new List<uint>();
                tileFeature.Id = Convert.ToUInt64(feature.attributes[layerConfig.IdField]);
                // Tags are pairs of key index and value index. Each attribute appends a new value,
                // so repeated values are stored again rather than shared.
                foreach (System.Collections.DictionaryEntry attribute in feature.attributes)
                {
                    tileFeature.Tags.Add((uint)layer.Keys.IndexOf((string)attribute.Key));
                    tileFeature.Tags.Add((uint)layer.Values.Count);
                    // Invariant culture keeps numbers in one form on any locale; 3.5 becomes
                    // "3.5", never "3,5".
                    layer.Values.Add(new VectorTileValue { StringValue = Convert.ToString(attribute.Value, System.Globalization.CultureInfo.InvariantCulture) });
                }

                // Geometry types not listed here leave the feature's Type at its default.
                switch (layerConfig.GeometryType)
                {
                    case "esriGeometryPoint":
                        tileFeature.Type = VectorTile.GeomType.Point;
                        break;
                    case "esriGeometryPolygon":
                        tileFeature.Type = VectorTile.GeomType.Polygon;
                        break;
                    case "esriGeometryPolyline":
                        tileFeature.Type = VectorTile.GeomType.LineString;
                        break;
                }
                layer.Features.Add(tileFeature);
            }

            tile.Layers.Add(layer);


            return tile;
        }

        private List<uint> GetFeatureGeometry(ReturnGeometry geometry)
        {
            return null;
        }

        /// <summary>
        /// At zoom 1, tile (1, 0) covers pixels 256–512 by 0–256, which gives x from 0 to 20037508
        /// and y from −20037508 to 0. Since y is not flipped, row 0 is the southern row.
        /// </summary>
        private static CydeTia.Models.Envelope TileToBoundingBox(int x, int y, int zoom, int tileSize = 256)
        {
            var XY = PixelToMeters((x * tileSize), (y * tileSize), zoom, tileSize);
            var XYMax = PixelToMeters(((x + 1) * tileSize), ((y + 1) * tileSize), zoom, 256);

            return new CydeTia.Models.Envelope()
            {
                xmin = XY.X,
                ymin = XY.Y,
                xmax = XYMax.X,
                ymax = XYMax.Y,
            };
        }

        private static Coordinate PixelToMeters(double x, double y, int zoom, int tileSize = 256)
        {
            var res = GetResolution(zoom, tileSize);
            var metersX = -initialResolution + (x * res);
            var metersY = (-initialResolution) + (y * res );

            return new Coordinate()
            {
                X = metersX,
                Y = metersY
            };
        }

        public static double GetTileResolution(int tileSize = 256)
        {
            // 40075016.68557849 equals 2π·6378137, the equator length, so this gives meters per
            // pixel at zoom 0 (≈156543.03 for 256 px).
            return 40075016.68557849 / tileSize;
        }

        /// <summary>
        /// Each zoom level halves the meters per pixel; zoom 1 at 256 px gives ≈78271.52.
        /// </summary>
        public static double GetResolution(int zoom, int tileSize = 256)
        {
            return GetTileResolution(tileSize) / Math.Pow(2, zoom);
        }
    }
}
