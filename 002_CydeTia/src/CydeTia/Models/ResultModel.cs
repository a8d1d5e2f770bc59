/*
 * Common shape of an operation result: the object it concerns and whether the operation succeeded.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public abstract class ResultModel
	{
		static ResultModel()
		{
			LicenseManager.Validate(typeof(ResultModel));
		}

		public int objectId { get; set; }
		public bool success { get; set; }
	}
}
