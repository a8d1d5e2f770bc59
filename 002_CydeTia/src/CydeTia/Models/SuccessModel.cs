/*
 * Builds the result reported when an operation on the given object succeeds, with success set to
 * true.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class SuccessModel : ResultModel
	{
		static SuccessModel()
		{
			LicenseManager.Validate(typeof(SuccessModel));
		}

		public SuccessModel(int _objectId)
		{
			this.objectId = _objectId;
			this.success = true;
		}
	}
}
