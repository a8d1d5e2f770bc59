/*
 * Holds the settings for a text search as plain properties over private fields, with no checks on
 * the values: the search text, whether matching uses contains, the fields and layers to search, a
 * response format and whether geometry comes back. The instance constructor turns on the two
 * flags. The static constructor runs a license check once, before the type is first used.
 */
using Licensing2;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CydeTia.Models
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class FindParameters
	{
		private string f_Field;

		private string searchText_Field;

		private bool contains_Field;

		private string searchFields_Field;

		private string layers_Field;

		private bool returnGeometry_Field;

		/// <summary>
		/// Starts as null, because the constructor sets only the two boolean flags.
		/// </summary>
		public string ResponseFormat
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.f_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.f_Field = value;
			}
		}

		public string searchText
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.searchText_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.searchText_Field = value;
			}
		}

		public bool contains
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.contains_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.contains_Field = value;
			}
		}

		public string searchFields
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.searchFields_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.searchFields_Field = value;
			}
		}

		public string layers
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.layers_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.layers_Field = value;
			}
		}

		public bool returnGeometry
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.returnGeometry_Field;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.returnGeometry_Field = value;
			}
		}

		/// <summary>
		/// Both flags start true rather than at the bool default of false, so a caller must set
		/// them to false explicitly to turn them off.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FindParameters()
		{
            contains = true;
            returnGeometry = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static FindParameters()
		{
			// LicenseManager.Validate throws LicenseException when no valid license is granted.
			// Thrown from a static constructor, it surfaces as TypeInitializationException, and
			// the type stays unusable for the rest of the application domain.
			LicenseManager.Validate(typeof(FindParameters));
		}
	}
}
