/*
 * Builds the failure result for an object: success is false and the message is wrapped in an Error
 * that carries only a description.
 */
namespace CydeTia.Models
{
	using System.ComponentModel;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class ErrorModel : ResultModel
	{
		/// <summary>
		/// Validation runs once, before the type is first used, and LicenseManager.Validate throws
		/// when no valid license is granted, so the type then cannot be initialized.
		/// </summary>
		static ErrorModel()
		{
			LicenseManager.Validate(typeof(ErrorModel));
		}

		public Error error { get; set; }

		public ErrorModel(int _objectId, string errorMessage)
		{
			this.objectId = _objectId;
			this.success = false;
			this.error = new Error
			{
				description = errorMessage
			};
		}



	}
}

namespace CydeTia.Models
{
	using System.ComponentModel;

	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class Error
	{
		static Error()
		{
			LicenseManager.Validate(typeof(Error));
		}

		public string description { get; set; }
	}
}
