/*
 * Keeps one static list of spatial reference records shared across the process.
 */
using System.Collections.Generic;
using CydeTia.Models.AdminViewModels;


namespace CydeTia.Models {
	public partial class SpatialReferences {

		/// <summary>
		/// Shared by every instance, and null until something assigns it.
		/// </summary>
		public static List<SpatialReferenceRecord> SRs;


		public SpatialReferences() {
		}
	}
}
