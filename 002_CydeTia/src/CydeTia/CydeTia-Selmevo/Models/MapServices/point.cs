/*
 * A single-position geometry whose x and y are always serialized, with optional z and m. It
 * provides value equality over all four coordinates and a hash code kept consistent with that
 * equality.
 */
using Licensing2;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CydeTia.Models
{
	[DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
	public class Point : GeometryBase
	{
		private double x_Field;

		private double y_Field;

		private double? z_nullable;

		private double? m_nullable;

		/// <summary>
		/// EmitDefaultValue true keeps a coordinate of 0.0 in the output, unlike the bounds of
		/// Envelope.
		/// </summary>
		[DataMember(EmitDefaultValue = true)]
		public double x
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.x_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.x_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = true)]
		public double y
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.y_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.y_Field = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? z
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.z_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.z_nullable = value;
			}
		}

		[DataMember(EmitDefaultValue = false)]
		public double? m
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.m_nullable;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.m_nullable = value;
			}
		}

		/// <summary>
		/// Two points are equal when x and y match and z and m match in both value and presence. A
		/// null z and a z of 0 both give 0 through GetValueOrDefault, but the presence check makes
		/// them unequal. Arguments that are not a Point, including null, go to the base class
		/// Equals.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Equals(object obj)
		{
			Point point = obj as Point;
			if (point != null)
			{
				if (this.x == point.x && this.y == point.y)
				{
					double? num = this.z;
					double? num2 = point.z;
					if ((num.GetValueOrDefault() == num2.GetValueOrDefault()) && (num != null == (num2 != null)))
					{
						num2 = this.m;
						num = point.m;
						if (num2.GetValueOrDefault() == num.GetValueOrDefault())
						{
							return num2 != null == (num != null);
						}
						return false;
					}
				}
				return false;
			}
			return base.Equals(obj);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override int GetHashCode()
		{
			// XOR ignores order, so (1,2) and (2,1) hash alike, which is allowed because Equals
			// still tells them apart. z and m are mixed in only when present, in line with Equals,
			// which never matches a point that has z with one that lacks it.
			int num = this.x.GetHashCode() ^ this.y.GetHashCode();
			if (this.z.HasValue)
			{
				num ^= this.z.GetHashCode();
			}
			if (this.m.HasValue)
			{
				num ^= this.m.GetHashCode();
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Point()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Point()
		{
			LicenseManager.Validate(typeof(Point));
		}
	}
}
