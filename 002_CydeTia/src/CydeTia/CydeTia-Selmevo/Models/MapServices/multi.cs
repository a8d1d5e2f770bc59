/*
 * Defines the geometries made of many coordinates: an abstract base that adds optional hasZ and
 * hasM flags, and two concrete shapes. One shape holds a flat list of coordinate lists, and the
 * other holds a list of paths. Their collections start null and are left out of serialized output
 * until set.
 */
using Licensing2;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CydeTia.Models
{
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public abstract class MultiplePointGeometry : GeometryBase
	{
		/// <summary>
		/// Null means the flag is not stated and is omitted. False is a real value and is written
		/// out, because the default of bool? is null.
		/// </summary>
		private bool? hasZ_nullable;

		private bool? hasM_nullable;

		[DataMember(EmitDefaultValue = false)]
		public bool? hasZ
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.hasZ_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.hasZ_nullable = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public bool? hasM
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.hasM_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.hasM_nullable = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected MultiplePointGeometry()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static MultiplePointGeometry()
		{
			LicenseManager.Validate(typeof(MultiplePointGeometry));
		}
	}
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public class Multipoint : MultiplePointGeometry
	{
		/// <summary>
		/// Each inner list holds one coordinate tuple, so two 2D points look like [[1,2],[3,4]].
		/// Nothing checks that the inner lists share a length.
		/// </summary>
		private List<List<double>> points_optional;

		[DataMember(EmitDefaultValue = false)]
		public List<List<double>> points
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.points_optional;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.points_optional = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Multipoint()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Multipoint()
		{
			LicenseManager.Validate(typeof(Multipoint));
		}
	}
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public class Polyline : MultiplePointGeometry
	{
		/// <summary>
		/// Has one more level than points: a polyline with one path of two vertices is
		/// [[[0,0],[5,5]]].
		/// </summary>
		private List<List<List<double>>> paths_optional;

		[DataMember(EmitDefaultValue = false)]
		public List<List<List<double>>> paths
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.paths_optional;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.paths_optional = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Polyline()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Polyline()
		{
			// Creating a Polyline triggers the static constructors of Polyline,
			// MultiplePointGeometry and GeometryBase, so all three license checks must pass.
			LicenseManager.Validate(typeof(Polyline));
		}
	}
}
