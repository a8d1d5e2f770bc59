/*
 * Describes an extent by its minimum and maximum x and y, with optional z and m ranges, and
 * inherits the spatial reference from GeometryBase. Every member is marked to be left out of
 * serialized output while it holds its default value. The static constructor runs a license check
 * once, before first use.
 */
using Licensing2;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CydeTia.Models
{
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public class Envelope : GeometryBase
	{
		private double xmin_Field;

		private double ymin_Field;

		private double xmax_Field;

		private double ymax_Field;

		/// <summary>
		/// Nullable, so a missing z range stays null and is omitted. A real range that starts at 0
		/// is 0.0 rather than null, so it is still written out.
		/// </summary>
		private double? zmin_nullable;

		private double? zmax_nullable;

		private double? mmin_nullable;

		private double? mmax_nullable;

		/// <summary>
		/// With EmitDefaultValue false, a bound of exactly 0.0 is dropped from the output. An
		/// extent whose xmin is 0 therefore serializes without xmin and reads back as 0 only
		/// because 0 is also the default.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
		public double xmin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.xmin_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.xmin_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double ymin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.ymin_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ymin_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double xmax
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.xmax_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.xmax_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double ymax
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.ymax_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.ymax_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? zmin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.zmin_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.zmin_nullable = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? zmax
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.zmax_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.zmax_nullable = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? mmin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mmin_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mmin_nullable = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? mmax
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.mmax_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.mmax_nullable = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Envelope()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Envelope()
		{
			// Runs once for the type. If the check throws, every later attempt to use Envelope
			// fails with TypeInitializationException.
			LicenseManager.Validate(typeof(Envelope));
		}
	}
}
