/*
 * Declares the operations for converting geometries between OGR, NetTopologySuite, KML and
 * Microsoft.Spatial forms, reprojecting them through OSR coordinate transformations, and drawing
 * symbols onto a System.Drawing surface.
 */
using System.Collections.Generic;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using CydeTia.Models;
using NetTopologySuite.Geometries;
using OSGeo.OSR;
using SharpKml.Dom;

namespace CydeTia.Services
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    internal interface IGeometryConverter
    {
        GeometryBase FromOgrGeometry(OSGeo.OGR.Geometry p);
        Geometry TransformGeometry(Geometry p, int call, CoordinateTransformation transformto, bool tomap);
        /// <summary>
        /// The transformation defaults to null and tomap to false, so callers may omit both.
        /// </summary>
        Geometry ToNtsGeometry(GeometryBase IG, int call, CoordinateTransformation transformto = null, bool tomap = false);
        ReturnGeometry ToReturnGeometry(Geometry g, int zoom,
            
               CoordinateTransformation tform, bool tomap, int? maxPacketSize = null,bool simplify  = false);
        /// <summary>
        /// Both the feature list and the envelope are passed by ref, so an implementation can
        /// replace the caller's references.
        /// </summary>
        void ReprojectFeatures(ref List<FeatureVM> features, CoordinateTransformation tform, bool simplify, ref Models.Envelope bbox);

        SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase IG, CoordinateTransformation tform);
        void DrawSymbol(SymbolInfo sym, int iXPoint, int iYPoint, int zoom, Geometry g, ref System.Drawing.Graphics graphics);
        /// <summary>
        /// IGeometry is an alias for the same NetTopologySuite Geometry type used elsewhere here.
        /// </summary>
        void RenderSymbolStyled(SymbolInfo sym, IGeometry g, RenderSupport.StyleOptions settings, ref System.Drawing.Graphics graphics, CoordinateTransformation ctformFrom, CoordinateTransformation ctformTo);
        Microsoft.Spatial.Geography ToSpatialGeography(Geometry F, CoordinateTransformation ctformFrom);
    }
}
