/*
 * Converts single point geometries between the app's model Point, KML, NetTopologySuite and OGR
 * forms, reprojecting coordinates through CoordinateTransformFactory and drawing point symbols
 * onto tile or view graphics. GeometryConverter adds point-specific operations to GeometryHelpers
 * and calls its screen mapping, coordinate rounding and envelope update. Row change events carry a
 * feature row together with its DataRowAction. A test API route returns the caller's name claim,
 * plus the project_id claim when one is present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Web.Http;
using CydeTia.Models;
using NetTopologySuite.Geometries;
using IGeometry = NetTopologySuite.Geometries.Geometry;
using OSGeo.OSR;
using Point = CydeTia.Models.Point;
using Envelope = CydeTia.Models.Envelope;
using GeometryBridge = GeometryHelpers;
using MapView = MapRendering.MapRenderer;
using ConversionException = App.Errors.UnsupportedServerException;
using TableRow = CydeTia.ExportMaps.Runtime.FeatureRow;

namespace GeometryConversion
{
	/// <summary>
	/// Each method handles only the point case and casts its geometry argument to a point type.
	/// </summary>
	internal class GeometryConverter : GeometryBridge, IGeometryConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::SharpKml.Dom.Geometry ToKmlGeometry(GeometryBase geometry, CoordinateTransformation transformation)
		{
			Point point = geometry as Point;
			double x = point.x;
			double y = point.y;
			// Transforms x and y in place in the forward direction before the KML point is built,
			// with y used as latitude and x as longitude.
			CoordinateTransformFactory.TransformPoint(ref x, ref y, transformation, true);
			return new global::SharpKml.Dom.Point()
			{
				Coordinate = new global::SharpKml.Base.Vector()
				{
					Latitude = y,
					Longitude = x
				}
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public global::NetTopologySuite.Geometries.Geometry ConvertToNetTopology(GeometryBase geometry)
		{
			Point point = (Point)geometry;
			// Coordinates that fail IsFiniteCoordinate become an origin point with no SRID set,
			// while valid ones get SRID 102100.
			if (!IsFiniteCoordinate(point.x, point.y))
			{
				return new global::NetTopologySuite.Geometries.Point(0, 0);
			}
			global::NetTopologySuite.Geometries.Point point2 = new global::NetTopologySuite.Geometries.Point(point.x, point.y);
			point2.SRID = 102100;
			return point2;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawSymbol(SymbolInfo symbol, int zoom, int tileOffsetX, int tileOffsetY, global::NetTopologySuite.Geometries.Geometry geometry, ref Graphics graphics)
		{
			Image image = ((IPointSymbol)symbol).GetImage();
			// Half the image width plus one is subtracted from both axes, so width is used for the
			// vertical offset too. A 32-pixel image gives 17, so a point at tile-local pixel
			// (100,100) draws from (83,83).
			int halfWidth = image.Width / 2 + 1;
			global::NetTopologySuite.Geometries.Point point = (global::NetTopologySuite.Geometries.Point)geometry;
			int pixelX;
			int pixelY;
			// ToPixel gives absolute pixel coordinates at this zoom, and subtracting the tile
			// offsets makes them local to the tile being drawn.
			CoordinateProjection.ToPixel(point.X, point.Y, zoom, out pixelX, out pixelY);
			int x = pixelX - tileOffsetX - halfWidth;
			int y = pixelY - tileOffsetY - halfWidth;
			global::System.Drawing.Point location = new global::System.Drawing.Point(x, y);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawImage(image, location);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawStyledSymbol(SymbolInfo symbol, IGeometry geometry, MapView view, ref Graphics graphics)
		{
			Image image = ((IPointSymbol)symbol).GetImage();
			DrawImageAtPoint(graphics, geometry, view, image);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void DrawImageAtPoint(Graphics graphics, IGeometry geometry, MapView view, Image image)
		{
			NetTopologySuite.Geometries.Point point = (NetTopologySuite.Geometries.Point)geometry;
			double x = point.X;
			double y = point.Y;
			// ToScreenPoint maps the map coordinate into the view's screen space, and the same
			// half-width-plus-one offset as DrawSymbol is then applied in floating point.
			PointF pointF = GeometryBridge.ToScreenPoint(x, y, view);
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			int halfWidth = image.Width / 2 + 1;
			pointF.X -= halfWidth;
			pointF.Y -= halfWidth;
			graphics.DrawImage(image, pointF);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReturnGeometry ToReturnGeometry(IGeometry geometry, CoordinateTransformation transformation, bool forward, int? precision = null, bool exceedVerticies = false)
		{
			Point point = new Point();
			double x = geometry.Coordinate.X;
			double y = geometry.Coordinate.Y;
			// A null transformation leaves the coordinate unprojected, and RoundCoordinate then
			// applies the optional precision before the values are stored in a new model Point.
			if (transformation != null)
			{
				CoordinateTransformFactory.TransformPoint(ref x, ref y, transformation, forward);
			}
			RoundCoordinate(precision, ref x, ref y);
			point.x = x;
			point.y = y;
			return point;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GeometryBase ConvertFromOgr(global::OSGeo.OGR.Geometry geometry)
		{
			// Invalid input returns null instead of throwing. A geometry with exactly one
			// sub-geometry is unwrapped, more than one raises ConversionException, and none means
			// the geometry itself is read as the point.
			if (!GeometryBridge.ToDbGeometry(geometry).IsValid)
			{
				return null;
			}
			if (geometry.GetGeometryCount() > 0)
			{
				if (geometry.GetGeometryCount() == 1)
				{
					return PointFromOgr(geometry.GetGeometryRef(0));
				}
				throw new ConversionException(Localization.StringResources.GetString2(25082));
			}
			return PointFromOgr(geometry);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CollectFeatures(ref List<FeatureVM> features, CoordinateTransformation transformation, bool forward, ref Envelope envelope)
		{
			// Coordinates go into parallel arrays so the whole batch is transformed in one call.
			// The results are written back to the same Point objects in list order and then used
			// to update the envelope, so the features change in place.
			double[] xs = new double[features.Count];
			double[] ys = new double[features.Count];
			for (int i = 0; i < features.Count; i++)
			{
				Point point = (Point)features[i].GeometryBase;
				xs[i] = point.x;
				ys[i] = point.y;
			}
			CoordinateTransformFactory.TransformCoordinates(ref xs, ref ys, transformation, forward);
			for (int j = 0; j < features.Count; j++)
			{
				Point point2 = (Point)features[j].GeometryBase;
				point2.x = xs[j];
				point2.y = ys[j];
			}
			UpdateBasedOffTransformedXY(ref envelope, xs, ys);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private GeometryBase PointFromOgr(global::OSGeo.OGR.Geometry geometry)
		{
			Point point = new Point();
			// Only a geometry with exactly one vertex is accepted, and any other vertex count
			// raises ConversionException.
			if (geometry.GetPointCount() != 1)
			{
				throw new ConversionException(Localization.StringResources.GetString2(25126));
			}
			point.x = geometry.GetX(0);
			point.y = geometry.GetY(0);
			return point;
		}
	}
}
namespace DataRowEvents
{
	/// <summary>
	/// Row and action are set once in the constructor and exposed only through accessor methods.
	/// </summary>
	[DebuggerStepThrough]
	internal class RowChangeArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal TableRow Row()
		{
			return this.row;
		}

		private TableRow row;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal DataRowAction Action()
		{
			return this.action;
		}

		private DataRowAction action;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal RowChangeArgs(TableRow row, DataRowAction action)
		{
			this.row = row;
			this.action = action;
		}
	}
}
namespace CydeTia.Controllers
{
	[Route("test")]
	public class TestController : ApiController
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public IHttpActionResult Get()
		{
			// The name claim is read in both branches, and the project_id value is included only
			// when that claim exists. Each payload starts with the literal string userId.
			global::System.Security.Claims.ClaimsPrincipal claimsPrincipal = base.User as global::System.Security.Claims.ClaimsPrincipal;
			global::System.Security.Claims.Claim claim = claimsPrincipal.FindFirst("project_id");
			if (claim != null)
			{
				return Json<ClaimsDetail<string, string, string>>(new ClaimsDetail<string, string, string>("userId", claimsPrincipal.FindFirst("name").Value, claim.Value));
			}
			return Json<UserNameResponse<string, string>>(new UserNameResponse<string, string>("userId", claimsPrincipal.FindFirst("name").Value));
		}
	}
}
