/*
 * Admin endpoints for database connections list, save and remove them through ConnectionManager2,
 * and the license level from LicenseGate limits which connections are listed. Save and delete
 * require AdminAuthorize and turn an UnsupportedServerException into an error response with its
 * message instead of letting it propagate.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using CydeTia.Models.AdminViewModels;
using CydeTia.Helpers;
using System.Runtime.CompilerServices;
using System;
using App.Errors;
using ConnectionAdmin;

namespace CydeTia.Controllers
{
	[RoutePrefix("Connection")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class ConnectionController : Controller
	{
		private ConnectionManager2 _connectionService;
		private Licensing3.LicenseGate _baseVersionService;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConnectionController()
		{
			_connectionService = new ConnectionManager2();
			_baseVersionService = new Licensing3.LicenseGate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ConnectionController()
		{
			LicenseManager.Validate(typeof(ConnectionController));
		}

		[HttpGet]
		[Route("GetConnections")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionResult GetConnections()
		{
			var connections = _connectionService.LoadConnections();
			// A Basic license lists only the default connections.
			if (_baseVersionService.BuildLicenseInfo().VersionType == VersionType.Basic)
			{
				connections = connections.Where(c => c.IsDefault).ToList();
			}
			// Passwords are blanked on every returned connection before serialization, so the list
			// response carries no password.
			connections.ForEach(c => c.Password = "");
			// AllowGet is needed because MVC's Json result refuses GET requests otherwise.
			return Json(new ListResponse<List<Connection>>(connections), JsonRequestBehavior.AllowGet);
		}

		[HttpPost]
		[AdminAuthorize]
		[Route("PostConnection")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionResult PostConnection(Connection connection)
		{
			ActionResult result;
			if (ModelState.IsValid)
			{
				try
				{
					// An Id of 0 marks a new connection, and a newly added connection is never
					// saved as the default.
					if (connection.Id == 0)
					{
						connection.IsDefault = false;
						connection = _connectionService.AddConnection(connection);
					}
					else
					{
						connection = _connectionService.UpdateConnection(connection);
					}

					result = Json(new ItemResponse<Connection>(connection));
				}
				catch (UnsupportedServerException ex)
				{
					// Other exception types are not caught here and propagate to the caller.
					result = Json(new ErrorResponse<bool, string>(true, ex.Message));
				}
			}
			else
			{
				// All model-state error messages are joined with newlines into one error text.
				return Json(new ErrorResponse<bool, string>(true, String.Join("\n", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList())));
			}
			return result;
		}

		[HttpPost]
		[AdminAuthorize]
		[Route("DeleteConnection")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionResult DeleteConnection(int id)
		{
			try
			{
				_connectionService.DeactivateConnection(id);
				return Json(new SuccessResponse<bool>(false)); // No error
			}
			catch (UnsupportedServerException ex)
			{
				return Json(new ErrorResponse<bool, string>(true, ex.Message));
			}
		}
	}
}
