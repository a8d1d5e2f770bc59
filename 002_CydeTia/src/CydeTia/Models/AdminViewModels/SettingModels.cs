/*
 * Plain data holders for the admin area: per-channel event toggles, messaging and event-hub
 * credentials, key/value settings, map tile progress and levels, lookup entries, polygon
 * coordinates, icon paths and database connection details. None has behavior beyond storing
 * properties, except TileLevel, whose constructor fills its three properties.
 */
using GeoJSON.Net.Geometry;

namespace CydeTia.Models.AdminViewModels
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Data.Entity.Spatial;
	using System.Web.Http;
	using System.Net.Http;

	/// <summary>
	/// Nine independent flags, one for each pair of channel and add, update or delete event; the
	/// Azure group declares delete before update.
	/// </summary>
	public class LayerEventSetting
	{
		public int Id { get; set; }
		public Boolean SignalRIsAddEventEnabled { get; set; }
		public Boolean SignalRIsUpdateEventEnabled { get; set; }
		public Boolean SignalRIsDeleteEventEnabled { get; set; }

		public Boolean PubNubIsAddEventEnabled { get; set; }
		public Boolean PubNubIsUpdateEventEnabled { get; set; }
		public Boolean PubNubIsDeleteEventEnabled { get; set; }

		public Boolean AzureIsAddEventEnabled { get; set; }
		public Boolean AzureIsDeleteEventEnabled { get; set; }
		public Boolean AzureIsUpdateEventEnabled { get; set; }

	}

	public class PubNubSetting
	{
		public String PublishKey { get; set; }
		public String SubscribeKey { get; set; }
	}

	public class AzureSetting
	{
		public String EventHubName { get; set; }
		public String ConnectionString { get; set; }
	}

	public class Setting
	{
		public String Key { get; set; }
		public String Value { get; set; }
	}

	public class TilesStatus
	{
		public Int32 Level { get; set; }
		public Double Scale { get; set; }
		public Int32 TilesCreated { get; set; }
		public Double TotalTiles { get; set; }
		public Double Storage { get; set; }
	}

	public class TileLevel
	{
		/// <summary>
		/// Arguments run level, resolution, scale, which is not the property order: new
		/// TileLevel(3, 0.5, 2000) sets resolution to 0.5 and scale to 2000.
		/// </summary>
		public TileLevel(Int32 _level, Double _resolution, Double _scale)
		{
			level = _level;
			scale = _scale;
			resolution = _resolution;
		}

		public Int32 level { get; set; }
		public Double scale { get; set; }
		public Double resolution { get; set; }
	}

	public class EnumObject
	{
		public Int32 Id { get; set; }
		public String Name { get; set; }
		public String Description { get; set; }
		public String Value { get; set; }
	}
	public class GDALMultiPolygon
	{
		/// <summary>
		/// Four nesting levels, as in a GeoJSON MultiPolygon: polygons, then their rings, then ring
		/// positions, then each position's numbers.
		/// </summary>
		public List<List<List<List<Double>>>> coordinates { get; set; }
	}
	public class GDALPolygon
	{
		public List<List<List<Double>>> coordinates { get; set; }
	}

	public class Icon
	{
		public String iconFilePath { get; set; }
	}

	public class ConnectionInfo
	{
		public String ServerName { get; set; }
		public String UserName { get; set; }
		public String Password { get; set; }
		public String DatabaseName { get; set; }
		public String TableName { get; set; }
	}
}
