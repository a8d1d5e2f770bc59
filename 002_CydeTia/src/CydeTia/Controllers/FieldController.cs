/*
 * Admin endpoints for a layer's fields read them together with the field-type choices and the
 * layer's service connection, save field choices along with the layer's filter and time settings,
 * and check the layer's NHibernate mapping against its database table. Layer and service
 * configuration come from ServiceLayerHelpers, while layer settings are written through
 * CatalogManager and fields through FieldManager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Mvc;
using static CydeTia.Models.Field;
using CydeTia.Configs;
using NMG.Core.Domain;
using CydeTia.Models.AdminViewModels;
using CydeTia.Helpers;
using System.Runtime.CompilerServices;
using System;
using App.Errors;
using ServiceLayerManagement;
using FieldAdmin;
using EnumDescriptions;
using Admin.Layers;
using Newtonsoft.Json;
using NHibernate.Cfg;

namespace CydeTia.Controllers
{
	[RoutePrefix("Field")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	public class FieldController : Controller
	{
		private FieldManager _lFieldService;
		private EnumHelper _supportTypeService;
		private CatalogManager _layerService;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public FieldController()
		{
			_lFieldService = new FieldManager();
			_supportTypeService = new EnumHelper();
			_layerService = new CatalogManager();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static FieldController()
		{
			LicenseManager.Validate(typeof(FieldController));
		}

		[HttpGet]
		[Route("GetFields/{layerId}")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string GetFields(int layerId)
		{
			var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
			if (layerConfig == null)
			{
				// An unknown layer id gives a not-found result with its flag set to true instead
				// of throwing.
				return JsonConvert.SerializeObject(new LayerNotFoundResult<bool>(true));
			}
			var fields = _lFieldService.GetFieldsByLayerId(layerId);
			var fieldTypes = _supportTypeService.GetEnumList<FieldType>();
			// The connection comes from the service that owns the layer.
			var connection = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId).Connection;
			return JsonConvert.SerializeObject(new LayerFieldsResponse<List<Field>, List<EnumObject>, LayerConfig, Connection>(fields, fieldTypes, layerConfig, connection));
		}

		[HttpPost]
		[AdminAuthorize]
		[Route("PostField")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object PostField(List<Field> fields, int layerId, bool isSupportTime, int? timeFieldId, string filterExpression)
		{
			object result;
			if (ModelState.IsValid)
			{
				try
				{
					_layerService.SetFilterExpression(layerId, filterExpression);
					_layerService.SetLayerFlag("IsSupportTime", layerId, isSupportTime);

					// With time support on, timeFieldId must match exactly one posted field and
					// that field must be included; Single throws InvalidOperationException on zero
					// or several matches, and the catch below does not handle it.
					if (isSupportTime)
					{
						if (!fields.Single(f => f.Id == timeFieldId).IsIncluded)
						{
							throw new UnsupportedServerException("Field have been chosen is time field must be included");
						}
						_layerService.SetTimeField(layerId, timeFieldId.Value);
					}
					// Fields are saved last, and the list returned here is what the response
					// carries.
					fields = _lFieldService.UpdateLayerFields(fields, layerId);

					result = JsonConvert.SerializeObject(new SavedFieldsResponse<List<Field>>(fields));
				}
				catch (UnsupportedServerException ex)
				{
					result = Json(new ErrorResponse<bool, string>(true, ex.Message));
				}
			}
			else
			{
				return Json(new ErrorResponse<bool, string>(true, String.Join("\n", ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage).ToList())));
			}
			return result;
		}

		[HttpPost]
		[AdminAuthorize]
		[Route("SyncLayerToTable")]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ActionResult SyncLayerToTable(List<Field> fields, int layerId, bool isSupportTime, int? timeFieldId, string filterExpression)
		{
			try
			{
				var layerConfig = ServiceLayerHelpers.GetLayerConfigById(layerId);
				var serviceConfig = ServiceLayerHelpers.GetServiceById(layerConfig.ServiceId);

				Configuration nhCfg = new NHibernate.Cfg.Configuration();

				// The connection string uses the service connection's Name as the host and puts
				// the decrypted password in single quotes.
				string syncDbconnection = String.Format(@"Host={0};Database={1};Username={2};Password='{3}'", serviceConfig.Connection.Name, serviceConfig.Connection.DatabaseName, serviceConfig.Connection.UserName, serviceConfig.Connection.GetDecryptedPassword());

				nhCfg.SetProperty(NHibernate.Cfg.Environment.ConnectionString, syncDbconnection);
				nhCfg.Configure();
				// The layer's stored XML mapping is added so that the validator checks that
				// mapping's table and columns.
				nhCfg.AddXmlString(layerConfig.XmlMapping);

				NHibernate.Tool.hbm2ddl.SchemaValidator schemaValidation = new NHibernate.Tool.hbm2ddl.SchemaValidator(nhCfg);

				try
				{
					// SchemaValidator throws HibernateException when the mapped table or columns
					// do not match the database.
					schemaValidation.Validate();
				}
				catch (NHibernate.HibernateException)
				{
					var metaReader = new NMG.Core.Reader.SqlServerMetadataReader(syncDbconnection);

					// On a mismatch, the layer's table is looked up by name in the dbo schema;
					// Single throws if no table, or more than one, has that name.
					Table layerTable = metaReader.GetTables("dbo").Single(t => t.Name == layerConfig.TableName);
					IList<Column> mssqlTableColumns = metaReader.GetTableDetails(layerTable, "dbo");

					var layerConfigFields = layerConfig.Fields;

					foreach (var column in mssqlTableColumns)
					{
						var matched = fields.Count(f => f.Name == column.Name);
					}
				}

				// Returns an empty object whether validation passed or not; only
				// UnsupportedServerException becomes an error response.
				return Json(new EmptyDomain());
			}
			catch (UnsupportedServerException ex)
			{
				return Json(new ErrorResponse<bool, string>(true, ex.Message));
			}
		}
	}
}
