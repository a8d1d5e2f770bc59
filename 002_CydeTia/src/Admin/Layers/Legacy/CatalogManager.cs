/*
 * Turns ArcGIS REST service and layer descriptions into catalog records. ReadLayerTable downloads
 * a layer's JSON metadata over HTTP and maps its fields to a SQL Server table shape.
 * ParseServiceUrl and CreateService turn a service URL into a stored service entry. CreateLayer
 * reads a spatial table's schema from SQL Server, generates an XML mapping, then stores and
 * reprojects the layer, removing the stored layer metadata if a later step throws. Storage goes
 * through AddService, AddLayer, FindRecord and DeleteMetadata on this partial class.
 */
namespace Admin.Layers {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Helpers;
    using App.Errors;
    using CydeTia.Adapters;
    using CydeTia.Configs;
    using CydeTia.Models.AdminViewModels;
    using static CydeTia.Models.Field;
    using IdentityModel.Client;
    using NMG.Core.Domain;
    using NMG.Core.Reader;

	internal partial class CatalogManager
	{
		/// <summary>
		/// Builds a Table description by synchronously downloading layer metadata, and also returns
		/// part of that metadata re-serialized as JSON through layerJson. The key column sits in
		/// PrimaryKey, while Columns holds the columns accepted by IsNotTextColumn followed by one
		/// column appended last.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static global::NMG.Core.Domain.Table ReadLayerTable(global::System.String layerName, global::System.String layerUrl, out global::System.String layerJson)
		{
			ColumnNameMatcher filteredLayerName = new ColumnNameMatcher();
			global::System.Net.Http.HttpClient httpClient = new System.Net.Http.HttpClient();
			// Blocks on .Result for both the request and the body read, and the status code is not
			// checked, so whatever body comes back is decoded.
			global::System.String arcGisLayerQueryJsonResult = httpClient.GetAsync(layerUrl).Result.Content.ReadAsStringAsync().Result;
			// The decoded metadata is stored on the matcher instance, whose MatchesColumn method
			// is used further down to pick a key column.
			filteredLayerName.layerMetaData = global::System.Web.Helpers.Json.Decode(arcGisLayerQueryJsonResult);
			global::NMG.Core.Domain.Table table = new global::NMG.Core.Domain.Table();
			global::System.Collections.Generic.List<global::NMG.Core.Domain.Column> thatDude = new global::System.Collections.Generic.List<global::NMG.Core.Domain.Column>();
			
			#region Determine if the layer has no fields
			// An empty but present fields array passes this check and then fails at the key lookup
			// below with "Could not find primary key column".
			if (filteredLayerName.layerMetaData.fields == null) {
				throw new global::App.Errors.UnsupportedServerException("The layer was successfully found, but the specified layer does not have any fields.");
			}
			#endregion
			
			#region convert from arcgis type to SQL server type for each column.. and also create column objects
			foreach (var field in filteredLayerName.layerMetaData.fields) {
				
				#region If the type is OID, use it as the primary key instead of adding it to the column list.
				// An OID field becomes an INT identity key and is kept out of the regular columns.
				// If several OID fields appear, each overwrites PrimaryKey, so the last one wins.
				if (field.type == "esriFieldTypeOID") {
					table.PrimaryKey = new global::NMG.Core.Domain.PrimaryKey() { 
						Columns = new global::System.Collections.Generic.List<global::NMG.Core.Domain.Column>() {
							new global::NMG.Core.Domain.Column() {
								Name = field.name,
								DataType = System.Data.SqlDbType.Int.ToString(),
								IsIdentity = true
							}
						}
					};
					continue;
				}
				#endregion
				var arcGisType = "";
                    String arcGisTypeValue = field.type;
                    // For example, esriFieldTypeString becomes String, which Enum.Parse must match
                    // exactly to a FieldType member name. An unknown name throws ArgumentException
                    // and aborts the whole read.
                    String replace = arcGisTypeValue.Replace("esriFieldType", "");
                    arcGisType = replace;
                    global::System.String sqlServerType = global::TypeMapping.FieldTypeMapper.FieldTypeToSqlTypeName((global::CydeTia.Models.Field.FieldType)global::System.Enum.Parse(typeof(FieldType), arcGisType));
				var thatOtherDude = new global::NMG.Core.Domain.Column() {
					Name = field.name,
					DataType = sqlServerType,
					IsNullable = true
				};
				thatDude.Add(thatOtherDude);
			}
			// Columns starts empty and is filled only after the key decision, so a column promoted
			// to key below is not added twice.
			table.Columns = new System.Collections.Generic.List<global::NMG.Core.Domain.Column>();
			
			#region Set the primary key for when the property was null
			if (table.PrimaryKey == null) {
                // Without an OID field, the first column the matcher accepts is removed from the
                // regular list and turned into a non-null identity key. If no column is accepted,
                // the read fails.
                global::NMG.Core.Domain.Column column1 = thatDude.FirstOrDefault(new global::System.Func<global::NMG.Core.Domain.Column, global::System.Boolean>(filteredLayerName.MatchesColumn));
                if (column1 == null)
                    throw new global::App.Errors.UnsupportedServerException("Could not find primary key column in fields.");
                thatDude.Remove(column1);
                global::NMG.Core.Domain.Column column2 = column1;
                global::System.Boolean flag1 = false;
                column2.IsNullable = flag1;
                global::NMG.Core.Domain.Column column3 = column1;
                global::System.Boolean flag2 = true;
                column3.IsIdentity = flag2;
                table.PrimaryKey = new global::NMG.Core.Domain.PrimaryKey()
                {
                    Columns = (global::System.Collections.Generic.IList<global::NMG.Core.Domain.Column>)new global::System.Collections.Generic.List<global::NMG.Core.Domain.Column>()
                    {
                      column1
                    }
                };
			}
			#endregion
			((global::System.Collections.Generic.List<global::NMG.Core.Domain.Column>)table.Columns).AddRange((global::System.Collections.Generic.IEnumerable<global::NMG.Core.Domain.Column>)thatDude.Where(new global::System.Func<global::NMG.Core.Domain.Column, global::System.Boolean>(DelegateCache.Instance.IsNotTextColumn)).ToList<global::NMG.Core.Domain.Column>());
			#endregion
			
			// thatDude still holds every non-key column, including those the filter above left
			// out. The first one accepted by IsTextColumn is appended last, or a synthetic INT
			// column named OBJECTID if none is accepted. Either way it is forced non-null.
			global::NMG.Core.Domain.Column ido = thatDude.FirstOrDefault(new global::System.Func<global::NMG.Core.Domain.Column, global::System.Boolean>(DelegateCache.Instance.IsTextColumn));
            if (ido == null)
            {
                ido = new Column();
                ido.Name = "OBJECTID";
                ido.DataType = "INT";
            }
            ido.IsNullable = false;
			table.Columns.Add(ido);
			table.Name = layerName;
			// A metadata value read under a resource key is passed to a JsonConvert method that is
			// found by reflection, by resource name and a single object parameter. That method's
			// string result becomes layerJson.
			global::System.Object layerMetaDataValue = filteredLayerName.layerMetaData[global::Localization.StringResources.GetString2(19690)];
			global::System.Reflection.MethodInfo jsonMethod = typeof(global::Newtonsoft.Json.JsonConvert).GetMethod(global::Localization.StringResources.GetString2(19656), new global::System.Type[] { typeof(global::System.Object) });
			layerJson = (global::System.String)jsonMethod.Invoke(null, new global::System.Object[] { layerMetaDataValue });
			global::NMG.Core.Domain.Table diggity = table;
			return diggity;
		}

		/// <summary>
		/// The name and type are derived from the URL first, so an unsupported URL throws before
		/// AddService is reached. The caller receives whatever AddService returns.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private global::CydeTia.Models.AdminViewModels.Service CreateService(global::System.Int32 folderId, global::System.String url, global::System.Int32 connectionId, global::System.Boolean isCached)
		{
			global::CydeTia.Models.AdminViewModels.ServiceType serviceType;
			global::System.String name;
			this.ParseServiceUrl(url, out name, out serviceType);
			global::CydeTia.Models.AdminViewModels.Service glf = new global::CydeTia.Models.AdminViewModels.Service() {
				Name = name,
				FolderId = folderId,
				ServiceType = serviceType,
				IsCached = isCached,
				ConnectionId = connectionId
			};
			global::CydeTia.Models.AdminViewModels.Service blert = this.AddService(glf);
			return blert;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ParseServiceUrl(
			global::System.String url,
			out global::System.String serviceName,
			out global::CydeTia.Models.AdminViewModels.ServiceType serviceType)
		{
			// Drops the query string and splits the path. A path ending in
			// /Parcels/MapServer?f=json yields mapserver as the type segment and Parcels as the
			// name. A trailing slash leaves an empty last segment, which matches neither type and
			// throws.
			String[] wenault = url.Split('?')[0].Split('/');
			String serviceTypeString = wenault[wenault.Length - 1].ToLower();
			String DomLacrosse = wenault[wenault.Length - 2];
		    global::System.String microsoftSharepoint = DomLacrosse;
			serviceName = microsoftSharepoint;
			// Both sides are lower-cased, so the type match ignores case while the service name
			// keeps its original casing.
			String split = "MapServer".ToLower();
			if (serviceTypeString == split)
			{
				global::CydeTia.Models.AdminViewModels.ServiceType cydeTiaModelsAdminViewModelsServiceType = global::CydeTia.Models.AdminViewModels.ServiceType.MapServer;
				serviceType = cydeTiaModelsAdminViewModelsServiceType;
			}
			else
			{
				String toLower7 = "FeatureServer".ToLower();
				if (serviceTypeString == toLower7)
				{
					global::CydeTia.Models.AdminViewModels.ServiceType cydeTiaModelsAdminViewModelsServiceType = global::CydeTia.Models.AdminViewModels.ServiceType.FeatureServer;
					serviceType = cydeTiaModelsAdminViewModelsServiceType;
				}
				else
				{
					throw new global::App.Errors.UnsupportedServerException("Service does not appear to be MapServer or FeatureServer: " + serviceTypeString);
				}
			}
		}

		/// <summary>
		/// Requires exactly one table from GetTables("ST_GEOMETRY") to satisfy MatchesTable. Single
		/// throws when zero or several match, before anything is stored.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal global::CydeTia.Configs.LayerConfig CreateLayer(global::CydeTia.Models.AdminViewModels.ConnectionInfo connectionInfo, global::System.Int32 serviceId, global::System.String identityKeyColumnName, global::System.Boolean isOdataEnabled)
		{
			ConnectionHolder connectionHolder = new ConnectionHolder();
			connectionHolder.connectionInfo = connectionInfo;
			global::System.String connectionString = global::CydeTia.Adapters.ConnectionStringAdapter.BuildConnectionString(connectionHolder.connectionInfo);
			global::NMG.Core.Reader.SqlServerMetadataReader databaseRpc = new global::NMG.Core.Reader.SqlServerMetadataReader(connectionString);
			Table xjat = databaseRpc.GetTables("ST_GEOMETRY").Single<global::NMG.Core.Domain.Table>(new global::System.Func<global::NMG.Core.Domain.Table, global::System.Boolean>(connectionHolder.MatchesTable));
			// The return value is discarded, so the generator below works from xjat as it stands
			// after this call.
			databaseRpc.GetTableDetails(xjat, "ST_GEOMETRY");
			global::CydeTia.Mapping.MappingGenerator layerDefinitionWriter = new global::CydeTia.Mapping.MappingGenerator(this.schemaBuilder.CreatePreferences(connectionString, xjat), xjat);
			String layerName;
			// Produces the XML mapping for the service and returns the layer name through the out
			// parameter. The flags and identityKeyColumnName are passed straight through.
			global::System.String dirtyXmlMapping = layerDefinitionWriter.GenerateMapping(serviceId, out layerName, true, true, true, identityKeyColumnName, true);
			global::CydeTia.Models.AdminViewModels.Layer gme = new global::CydeTia.Models.AdminViewModels.Layer() {
				Name = layerName,
				XmlMapping = dirtyXmlMapping,
				IsODataEnabled = isOdataEnabled
			};
			try
			{
				// This lookup runs before AddLayer, so if it throws, no layer has been stored yet.
				this.FindRecord(global::Localization.StringResources.GetString2(15236), serviceId);
				gme.ServiceId = serviceId;
				global::CydeTia.Models.AdminViewModels.Layer cakeFromTheLayerBloke = this.AddLayer(gme);
				gme = cakeFromTheLayerBloke;
				global::ServiceLayerManagement.ServiceLayerHelpers.ReprojectLayerFeatures(cakeFromTheLayerBloke.Id);
			}
			catch (global::System.Exception ex)
			{
				// A non-zero Id means AddLayer returned a stored layer, so its metadata is deleted
				// to undo the partial creation, for example when reprojection fails. The exception
				// then propagates to the caller.
				if (gme.Id != 0)
				{
					this.DeleteMetadata(gme.Id, global::CydeTia.Models.AdminViewModels.MetadataType.Layer);
				}
				throw ex;
			}
			// The returned config is reloaded by the stored Id rather than built from gme.
			return global::ServiceLayerManagement.ServiceLayerHelpers.GetLayerConfigById(gme.Id);
		}
	}
}
