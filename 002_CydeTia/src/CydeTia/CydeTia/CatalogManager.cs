/*
 * Imports a service and its layers from a remote update URL and reports progress through a hub.
 * The URL must be absolute and end in json or xml. It is fetched with a metadata flag and decoded
 * as JSON, and an error field aborts the import. CreateService builds the service, then
 * ImportServiceLayer handles each listed layer, and the layer failures are sent as HTML through
 * jobComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Helpers;
using App.Errors;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using Hosting;

namespace Admin.Layers
{
	internal partial class CatalogManager
	{
		/// <summary>
		/// Imports the services listed by an update URL
		/// </summary>
		/// <param name="jobID">The job performing the update</param>
		/// <param name="update">The URL to query for the services to import</param>
		/// <param name="connectionID">The connection the services belong to</param>
		/// <param name="hubName">Specify an explicit Hub name, for whatever reason</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal void ImportServices(int jobID, string update, int connectionID, string hubName)
		{
			var hub = HubHelper.GetCurrentHub(hubName);
			hub.jobStatus("<p>Checking update</p>");
			if (!Uri.IsWellFormedUriString(update, UriKind.Absolute))
			{
				throw new UnsupportedServerException("The update URL is not valid");
			}

			// The suffix check runs before the flag is appended, so "…/list.json" passes and
			// "…/list.html" throws.
			if (!update.EndsWith("json", StringComparison.InvariantCultureIgnoreCase) && !update.EndsWith("xml", StringComparison.InvariantCultureIgnoreCase))
			{
				throw new UnsupportedServerException("The update URL is not valid. It must return JSON or XML");
			}

			var client = new HttpClient();
			var response = client.GetAsync($"{update}&metaData=1");
			// Reading Result blocks until the request finishes, and any status other than 200
			// aborts before a service is created.
			if (response.Result.StatusCode != HttpStatusCode.OK)
			{
				throw new UnsupportedServerException("Unable to fetch the update URL");
			}

			var latest = Json.Decode(response.Result.Content.ReadAsStringAsync().Result);

			if (latest.error != null)
			{
				throw new UnsupportedServerException("Invalid update response: " + latest.error.message);
			}

			// A missing prerelease field counts as false.
			bool prerelease = latest.prerelease != null ? latest.prerelease : false;

			//load the service
			Service service = CreateService(jobID, update, connectionID, prerelease);

			var errors = new List<string>();
			foreach (var item in latest.layers)
			{
				// Only UnsupportedServerException is caught, so a bad layer is recorded and the
				// loop goes on, while other exceptions end the import with the service already
				// created.
				try
				{
					ImportServiceLayer(update, service, (int)item.id, (string)item.name, hubName);
				}
				catch (UnsupportedServerException e)
				{
					// Names and messages are HTML-encoded because they go into HTML status text.
					errors.Add(string.Format("<p>Error ({0}): {1}</p>", WebUtility.HtmlEncode((string)item.name), WebUtility.HtmlEncode(e.Message)));
				}
			}

			HostConfigLoader.GetHostConfig().ServiceConfigs.FirstOrDefault();
			hub.jobStatus("<p>Update hub complete</p>");
			if (errors.Count == 0)
			{
				hub.jobComplete("<p>Import complete</p>");
				return;
			}

			hub.jobComplete(string.Format("<p>Import completed with errors:</p>{0}", string.Join("", errors)));
		}
	}
}
