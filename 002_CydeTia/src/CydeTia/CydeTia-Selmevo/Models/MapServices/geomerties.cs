/*
 * Base for the geometry types. Every instance starts with its own spatial reference, and the type
 * is license-checked once before first use.
 */
using Licensing2;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CydeTia.Models
{
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public abstract class GeometryBase : ReturnGeometry
	{
		[DataMember(EmitDefaultValue = false)]
		public SpatialReference spatialReference
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return spatialReference_optional;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				spatialReference_optional = value;
			}
		}

		private SpatialReference spatialReference_optional;

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected GeometryBase()
		{
            // A new object is made for each instance, so changing one geometry's reference leaves
            // the others alone. Because it is not null after construction, it is written out
            // unless a caller sets it to null.
            spatialReference_optional = new WkidBasedSpatialReference { wkid = 102100, latestWkid = 3857 };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static GeometryBase()
		{
			LicenseManager.Validate(typeof(GeometryBase));
		}
	}
}
