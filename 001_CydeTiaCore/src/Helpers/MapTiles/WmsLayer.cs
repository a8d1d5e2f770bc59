/*
 * Named map layer that adds nothing beyond its MetaLayer base.
 */
using GeoCache.Core;
using GeoCache.Extensions.Base;
using System;
using System.Web;

namespace CydeTia.Helpers.MapTiles
{
    public class WmsLayer : MetaLayer
    {
        public WmsLayer(String name)
            : base(name)
        {

        }
    }
}
