/*
 * Polygon stores its rings as nested coordinate lists, and MultiPolygon stores a list of Polygon
 * objects. Both inherit hasZ, hasM and the spatial reference from MultiplePointGeometry. Unlike
 * Multipoint and Polyline, both start with empty lists rather than null.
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
	public class Polygon : MultiplePointGeometry
	{
		private List<List<List<double>>> rings_optional;

		[DataMember(EmitDefaultValue = false)]
		public List<List<List<double>>> rings
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.rings_optional;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.rings_optional = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Polygon()
		{
            // An empty list is not the default value, so it is still written as an empty array
            // despite EmitDefaultValue false. Only setting rings to null leaves it out.
            rings_optional = new List<List<List<double>>>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Polygon()
		{
			LicenseManager.Validate(typeof(Polygon));
		}
	}
    [DataContract]
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class MultiPolygon : MultiplePointGeometry
    {
        private List<Polygon> polygonsField;

        [DataMember(Name = "Polygons", EmitDefaultValue = false)]
        public List<Polygon> Polygons
        {
            get
            {
                return this.polygonsField;
            }
            set
            {
                this.polygonsField = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiPolygon()
        {
            // Starts empty, so a new MultiPolygon serializes Polygons as an empty array. Each
            // added Polygon carries its own rings and its own spatial reference.
            polygonsField = new List<Polygon>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MultiPolygon()
        {
            LicenseManager.Validate(typeof(MultiPolygon));
        }
    }
}
