/*
 * Administrative operations on the spatial layers of a PostgreSQL-backed service: listing server
 * databases, computing and storing a layer's time extent, installing per-table change triggers,
 * and reading, reverting or rolling back layer rows against portal.edit_history. Most methods find
 * a layer with MetaDataConfigHelper.FindLayerById, open an NHibernate session from that layer's
 * server config, and run raw SQL built from the layer's table, id and geometry names before
 * closing the session. The history readers query the same rows twice. The first query gets ids and
 * geometries, which are turned into EPSG:4326 GeoJSON. The second gets the attribute columns, and
 * each output row is matched back by id so that it ends with its geometry.
 * CreateHistorySelectQuery, ToHistoryOrderBy and ToIdList build and filter the SQL text that the
 * read and revert paths share.
 */
using NHibernate.Criterion;
using NHibernate.Mapping;
using NHibernate.Spatial.Type;
using NHibernate.Transform;
using NHibernate.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Security;
using System.Security.Claims;
using System.Web;
using CydeTia.Configs;
using CydeTia.Contracts;
using CydeTia.Core.Models.AdminViewModels;
using CydeTia.Data;
using CydeTia.Helpers;
using CydeTia.Helpers.MapTiles;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;
using NHibernate.Util;
using NHibernate;
using OSGeo.OSR;
using CydeTia.Adapters;
using CydeTia.Configs;
using NetTopologySuite.Geometries;
using CydeTia.Core.Models.AdminViewModels;
using CydeTia.Core;
using System.Data.Common;
using System.ComponentModel;

namespace CydeTia.Services
{
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public partial class AdminService
    {
        #region Fields
	    private readonly ConnectionService connectionService;

        /// <summary>
        /// Turns the Hashtable rows returned for the dynamic EditHistory entity into typed
        /// EditHistory objects in ListEditHistories.
        /// </summary>
        private readonly HashtableAdapter hashtableAdapter;

        private readonly LicenseService licenseService;

     
        private readonly MappingGeneraterHelper mappingGenerator;

        private readonly RendererService rendererService;

        private readonly SettingService settingService;

        private readonly TileRenderer tileRenderer;

        private readonly Layer currentLayer;

        private readonly EditHistory editLog;
        #endregion

        #region Public methods

        /// <summary>
        /// Lists the databases on the server described by connectionInfo. It connects without
        /// naming a database and reads the provider's "databases" schema table. Failures are not
        /// thrown: errorMessage gets the exception text, and the list collected before the failure
        /// is returned, which may be empty. On success errorMessage stays empty.
        /// </summary>
        public List<DatabaseInfo> ListDatabases(ConnectionInfo connectionInfo, out string errorMessage)
        {
            errorMessage = "";
            var dbs = new List<DatabaseInfo>();
            try
            {
                var setting = new Core.Models.AdminViewModels.DatabaseSettingViewModel();
                setting.Host = connectionInfo.ServerName;
                setting.UserName = connectionInfo.UserName;
                setting.Password = connectionInfo.Password;

                // Host, credentials and server type are all set before ConnectionStringWithoutDb
                // is read for the connection below.
                setting.DatabaseType = ServerHelper.ServerType;
                using (var connection = ConnectionFactory.Create(setting.ConnectionStringWithoutDb))
                {
                    connection.Open();
                    var rs = connection.GetSchema("databases");
                    // Template and administrative databases are skipped; List.Contains compares
                    // case-sensitively, so only these exact spellings are filtered.
                    var excludes = new List<string>() { "template0", "template1", "template_postgis","rdsadmin" };
                    foreach (DataRow r in rs.Rows)
                    {
                        var db = new DatabaseInfo() { Name = r.Field<string>("database_name") };
                        if (!excludes.Contains(db.Name))
                        {
                            dbs.Add(db);
                        }
                    }
                    connection.Close();
                }

            }
            catch (Exception ex)
            {
                errorMessage = "Connect to databases error: " + ex.Message;
            }
            return dbs;
        }

        /// <summary>
        /// Computes a layer's time range from its data and stores it. The latest and earliest
        /// values of the layer's date field become Unix seconds in MaxDate and MinDate, and
        /// UpdateTimeExtent then persists both values.
        /// </summary>
        public void GenerateTimeExtent(int layerId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);
            var sessionManager = new DataAccess.SessionManager();

            var session = sessionManager.OpenSessionForLayer(layerConfig);
            var crit = sessionManager.CreateLayerCriteria(layerConfig, session);
            // Single throws unless exactly one always-loaded field has type DateTime
            // (case-insensitive), so a layer with none or with two such fields cannot get a time
            // extent here.
            var dateField = layerConfig.Fields.Single(f => f.LoadType == DataSource.enumSchemaLoadType.Always && string.Equals(f.Type, "DateTime", StringComparison.OrdinalIgnoreCase)).Name;
            // Both aggregates reuse the same criteria; the second SetProjection replaces the
            // first, so max and min are two separate queries.
            var maxDate = crit.SetProjection(Projections.Max(dateField)).UniqueResult();
            var minDate = crit.SetProjection(Projections.Min(dateField)).UniqueResult();
            // A null aggregate means no dated rows; the current local time is then used as is,
            // while found values are first converted to UTC.
            layerConfig.MaxDate = TimeConversion.UnixTimeConverter.ToUnixSeconds(maxDate == null ? DateTime.Now : ((DateTime)maxDate).ToUniversalTime());
            layerConfig.MinDate = TimeConversion.UnixTimeConverter.ToUnixSeconds(minDate == null ? DateTime.Now : ((DateTime)minDate).ToUniversalTime());

            UpdateTimeExtent(layerConfig);
        }

        /// <summary>
        /// Installs a row-level trigger on the layer's table that writes each insert, update or
        /// delete into portal.edit_history, then marks the layer as tracking history. The function
        /// and trigger names embed the table name: change_trigger_&lt;table&gt; and
        /// tr_&lt;table&gt;.
        /// </summary>
        public void EnableHistoryTracking(int layerId)
        {
           
            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var svc = MetaDataConfigHelper.FindServerConfig(layer.ServiceId);
            var session = svc.SessionFactory().OpenSession();
            //trigger for the table
            var sql = @"DROP FUNCTION IF EXISTS change_trigger_" + layer.TableName + @"() CASCADE;
CREATE FUNCTION change_trigger_" + layer.TableName + @"() RETURNS trigger AS $$
DECLARE
    m RECORD;
BEGIN
   if TG_OP='DELETE' then
      execute 'INSERT INTO portal.edit_history(layer_id,row_id,edit_type,attributes) VALUES (' || OLD.id || ',' || quote_literal(row_to_json(OLD)) || ',' || quote_literal(TG_OP) || '))';
      RETURN OLD;
   else
      execute 'INSERT INTO portal.edit_history(layer_id,row_id,edit_type,attributes) VALUES (' || OLD.id || ',' || quote_literal(row_to_json(NEW)) || ',' || quote_literal(TG_OP) || '))';
      RETURN NEW;
   end if;
END;
$$ LANGUAGE plpgsql;

create trigger tr_" + layer.TableName + @"
    after insert or update or delete
    on " + layer.TableName + @"
    for each row execute procedure change_trigger_" + layer.TableName + @"();";
            session.CreateSQLQuery(sql).ExecuteUpdate();
            
            session.Close();

            // The flag is written only after the SQL has run without throwing.
            UpdateLayerBoolField("IS_TRACKING_HISTORY",layerId,true);
        }

        /// <summary>
        /// Returns a layer's edit history, newest first by RecordOn. It uses the request-scoped
        /// session and queries the entity by the name "EditHistory", so the rows come back as
        /// Hashtables.
        /// </summary>
        public List<EditHistory> ListEditHistories(int layerId)
        {
            var query = ContextPerRequest.GetCurrentSession()
                         .CreateCriteria(typeof(EditHistory).Name);

            query.Add(Restrictions.Eq("LayerId", layerId));

            var items = query.List<Hashtable>().ToList();
            var edits = new List<EditHistory>();
            foreach (var i in items)
            {
                var hist = hashtableAdapter.HashtableToObject<EditHistory>(i);

                edits.Add(hist);
            }


            return edits.OrderByDescending(h=>h.RecordOn).ToList();
        }


        /// <summary>
        /// Returns JSON {items:{rows,fields}} for layer rows created up to the given date, leaving
        /// out ids that have an INSERT entry in the history. Each row holds the id, the attribute
        /// values and, last, the GeoJSON geometry, and fields lists the column names in that same
        /// order.
        /// </summary>
        public string GetLayerDataAsOf(int layerId, DateTime date)
        {


            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var svc = MetaDataConfigHelper.FindServerConfig(layer.ServiceId);
            var session = svc.SessionFactory().OpenSession();
            var queryFields = new List<string>();
            queryFields.Add(layer.IdField);
            queryFields.Add(layer.GeoField);
            queryFields.AddRange(layer.Fields.Select(f => f.Name));
            // The date is written with a 24-hour clock and no leading zero on the hour, for
            // example 9:05:00.
            string sql = "select " + string.Join(",", queryFields) +
                      " from " + layer.TableName +
                      " where rec_created_on<='" + date.ToString("yyyy-MM-dd H:mm:ss") + "' and "+ layer.IdField +" not in (select row_id from portal.edit_history where edit_type='INSERT')";

            // Only the id and geometry columns are registered as scalars, and the transformer keys
            // each result Hashtable by those two names.
            var idList = session.CreateSQLQuery(sql).AddScalar(layer.IdField, NHibernateUtil.GuessType(typeof(Int32))).AddScalar(layer.GeoField, NHibernateUtil.GuessType(typeof(NHibernate.Spatial.Type.GeometryType))).SetResultTransformer(new HashtableResultTransformer(new string[] { layer.IdField, layer.GeoField })).List();


            OSGeo.OSR.CoordinateTransformation newTransform = null;
            // Geometries are reprojected only when the server's spatial reference is not 4326;
            // otherwise the transform stays null.
            if (svc.SpatialReference != 4326)
            {
               
                newTransform = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[svc.SpatialReference], Singleton.Lookup[4326]);
            }
            var geoms = new Dictionary<int, GeoJSON.Net.Geometry.IGeometryObject>();

            foreach (Hashtable id in idList)
            {
                var geo = (NetTopologySuite.Geometries.Geometry)id[layer.GeoField];

                var returnGeo = global::GeometryCore.Mapping.GeometryTypeMapper.GetHandlerForGeometry(geo).ConvertToGeoJson(geo, 4326, newTransform, true, null, true);

                // Dictionary.Add throws if the query returns the same id twice.
                geoms.Add((int)id[layer.IdField], (GeoJSON.Net.Geometry.IGeometryObject)returnGeo);
            }

            // The second query asks for the same columns minus the geometry. The id stays first,
            // so index 0 of each result row is the key into geoms.
            queryFields.Remove(layer.GeoField);

            sql = "select " + string.Join(",", queryFields) +
                                 " from " + layer.TableName + " where DATE(rec_created_on)='" + date.ToString("yyyy-MM-dd H:mm:ss") + "' and row_id in (" + string.Join(",", geoms.Keys) + ")";

            var active = session.CreateSQLQuery(sql).List();

            session.Close();


            var list = new List<List<Object>>();

            foreach (var obj in active)
            {
                var id = (int)((object[])obj)[0];
                var values = new List<Object>();
                foreach (var o in ((object[])obj))
                {
                    values.Add(o);
                }
                // The indexer throws KeyNotFoundException if a row's id got no geometry from the
                // first query.
                values.Add(geoms[id]);
                list.Add(values);
            }

            // Re-adding the geometry name at the end makes fields match row order. For example,
            // with id, geom and name, the rows are [id, name, geoJson] and the fields are [id,
            // name, geom].
            queryFields.Add(layer.GeoField);

            return JsonConvert.SerializeObject(new
            {
                items = new
                {
                    rows = list,
                    fields = queryFields

                }

            });

        }

        /// <summary>
        /// Undoes selected changes in a single batch of SQL. Added ids are deleted. Deleted ids are
        /// re-inserted from history entries within five minutes either side of date. Updated ids
        /// are deleted and re-inserted from their latest history entry up to five seconds before
        /// date. Each id string is reduced to integers by ToIdList before use.
        /// </summary>
        public void RevertLayerChange(int layerId, DateTime date,string addIds, string updateIds,string deleteIds)
        {

            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var svc = MetaDataConfigHelper.FindServerConfig(layer.ServiceId);
            var session = svc.SessionFactory().OpenSession();
            
            var sql = "";
            if (!string.IsNullOrEmpty(addIds))
            {
                sql+="delete from   " + layer.TableName + " where " + layer.IdField + " in (" + ToIdList(addIds) + ");";
            }
            if (!string.IsNullOrEmpty(deleteIds))
            {
                // Restored rows come from the latest history entry per id, and the ordering uses
                // the id stored in the JSON attributes.
                var selectDeleteSql = CreateHistorySelectQuery(date.AddMinutes(-5), date.AddMinutes(5), deleteIds, "attributes->>'id'", layer, "*");
                sql+= "insert into " + layer.TableName + " ("+selectDeleteSql;

            }
            if (!string.IsNullOrEmpty(updateIds))
            {
              var selectUpdateSql = CreateHistorySelectQuery(new DateTime(1900,1,1), date.AddSeconds(-5), updateIds, "attributes->>'id'", layer, "*");
              // Deleting the current rows before the insert keeps the re-inserted versions from
              // colliding with the live ones on the same id.
              sql += "delete from " + layer.TableName + " where " + layer.IdField + " in (" + ToIdList(updateIds) + ");";
              sql += "insert into " + layer.TableName + " ("+selectUpdateSql+");";
            }
            // Nothing is executed when all three id lists are empty.
            if (!string.IsNullOrEmpty(sql))
            {
                session.CreateSQLQuery(sql).ExecuteUpdate();
            }

            session.Close();

        }

        /// <summary>
        /// Deletes rows back toward a point in time. It removes every row that has an INSERT
        /// history entry for this layer, plus rows with UPDATE or DELETE entries whose own
        /// rec_created_on day is later than date. No earlier versions are restored.
        /// </summary>
        public void RollbackLayerData(int layerId, DateTime date)
        {

            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var svc = MetaDataConfigHelper.FindServerConfig(layer.ServiceId);
            var session = svc.SessionFactory().OpenSession();
           
            // DATE() truncates the table's rec_created_on to midnight before comparing. With date
            // at 10:00, a row stamped later that same day compares as midnight and is kept, while
            // one from the next day is deleted.
            var sql = "delete from " + layer.TableName + @" 
where "+layer.IdField+@" in 
(select row_id from portal.edit_history where edit_type='INSERT' and layer_id="+layer.Id+@")
or 
("+layer.IdField+@" in (select row_id from portal.edit_history where edit_type='UPDATE' and layer_id=" + layer.Id + @")   and DATE(rec_created_on)>'" + date.ToString("yyyy-MM-dd H:mm:ss") + @"')
or
("+layer.IdField+ @" in(select row_id from portal.edit_history where edit_type='DELETE' and layer_id=" + layer.Id + @")  and DATE(rec_created_on)>'" + date.ToString("yyyy-MM-dd H:mm:ss") + @"');";
            session.CreateSQLQuery(sql).ExecuteUpdate();

            session.Close();

        }
        /// <summary>
        /// Returns the latest history version of the given rows within [fromDate, toDate], joined
        /// to the live table, as an unserialized {rows, fields} object. A null or empty ids returns
        /// null before any session is opened. An orderBy that fails ToHistoryOrderBy throws
        /// ArgumentException.
        /// </summary>
        public object GetLayerData(int layerId, DateTime fromDate, DateTime toDate, string ids, string orderBy)
        {
            if (String.IsNullOrEmpty(ids)) return null;

         
            var layer = MetaDataConfigHelper.FindLayerById(layerId);
            var svc = MetaDataConfigHelper.FindServerConfig(layer.ServiceId);
            var session = svc.SessionFactory().OpenSession();
            var queryFields = new List<string>();
            queryFields.Add(layer.IdField);
            queryFields.Add(layer.GeoField);
            queryFields.AddRange(layer.Fields.Select(f => f.Name));

            orderBy = ToHistoryOrderBy(orderBy, layer);

            // The geometry is included here only to build the id-to-GeoJSON map. The query is then
            // rebuilt without it, so each row's values come first and its geometry is appended
            // last.
            var sql = CreateHistorySelectQuery( fromDate,  toDate,  ids, orderBy, layer, String.Join(",", queryFields.Select(q=>"a."+q)));

            var idList = session.CreateSQLQuery(sql).AddScalar(layer.IdField, NHibernateUtil.GuessType(typeof(Int32))).AddScalar(layer.GeoField, NHibernateUtil.GuessType(typeof(NHibernate.Spatial.Type.GeometryType))).SetResultTransformer(new HashtableResultTransformer(new string[] { layer.IdField, layer.GeoField })).List();


            OSGeo.OSR.CoordinateTransformation newTransform = null;
            if (svc.SpatialReference != 4326)
            {

                newTransform = SpatialReferenceHelper.BuildTrans(Singleton.Lookup[svc.SpatialReference], Singleton.Lookup[4326]);
            }
            var geoms = new Dictionary<int, GeoJSON.Net.Geometry.IGeometryObject>();

            foreach (Hashtable id in idList)
            {
                var geo = (NetTopologySuite.Geometries.Geometry)id[layer.GeoField];

                var returnGeo = global::GeometryCore.Mapping.GeometryTypeMapper.GetHandlerForGeometry(geo).ConvertToGeoJson(geo, 4326, newTransform, true, null, true);

                geoms.Add((int)id[layer.IdField], (GeoJSON.Net.Geometry.IGeometryObject)returnGeo);
            }

            queryFields.Remove(layer.GeoField);
            sql = CreateHistorySelectQuery(fromDate, toDate, ids, orderBy, layer, String.Join(",", queryFields.Select(q => "a." + q)));
            var rows = session.CreateSQLQuery(sql).List();

            session.Close();


            var list = new List<List<Object>>();

            foreach (var obj in rows)
            {
                var id = (int)((object[])obj)[0];
                var values = new List<Object>();
                foreach (var o in ((object[])obj))
                {
                    values.Add(o);
                }
                values.Add(geoms[id]);
                list.Add(values);
            }

            queryFields.Add(layer.GeoField);

            return new
            {
                rows = list,
                fields = queryFields

            };
        }


        /// <summary>
        /// Builds the history query. x takes the edits in the date window for the listed ids.
        /// options numbers each id's edits newest first, with the history id breaking ties. final
        /// keeps number 1, the latest edit per id. The result is joined to the live table where the
        /// JSON id equals the table id as text, and ids whose latest edit is DELETE are dropped.
        /// </summary>
        private static string CreateHistorySelectQuery(DateTime fromDate, DateTime toDate, string ids, string orderBy, LayerConfig layer, string selectFields)
        {
            ids = ToIdList(ids);
            // The id count becomes the LIMIT, so at most one row per requested id is returned. For
            // example, "3, x, 7" becomes "3,7" and the limit is 2.
            var num = ids.Split(',').Length;
            // Placeholders: {0} limit, {1} select list, {2} table, {3} and {4} window bounds, {5}
            // id column, {6} id list, {7} ordering expression.
            var retVal = String.Format("with x as (select row_id,attributes,rec_created_on,edit_type from portal.edit_history where rec_created_on>='{3}' and rec_created_on<='{4}'" +
                                       " and row_id in ({6}) order by row_id, rec_created_on desc, id desc)  , options AS (\tSELECT row_number() OVER (PARTITION BY row_id ORDER BY  rec_created_on desc, id desc) as rule_index, *\tFROM x), final AS (\tSELECT * from options where rule_index=1 order by {7} desc)" +
                                       " SELECT {1} FROM (   SELECT *\tFROM final  order by {2} limit {0}) a, {2} WHERE attributes->>'{5}' = {2}.{5}::text and edit_type!='DELETE'", num, selectFields, layer.TableName, fromDate.ToString("yyyy-MM-dd H:mm:ss"), toDate.ToString("yyyy-MM-dd H:mm:ss"), layer.IdField, ids, orderBy);
            return retVal;
        }

        /// <summary>
        /// Returns orderBy only if it is one of the history query's own columns, matched
        /// case-insensitively, or exactly attributes-&gt;&gt;'&lt;key&gt;' for the id field or a
        /// layer field. Any other value, including null, throws ArgumentException. For example,
        /// "Rec_Created_On" is returned as written, while "attributes-&gt;&gt;'name'" passes only
        /// if name is a layer field.
        /// </summary>
        private static string ToHistoryOrderBy(string orderBy, LayerConfig layer)
        {
            var candidate = (orderBy ?? "").Trim();
            var columns = new List<string> { "row_id", "attributes", "rec_created_on", "edit_type", "rule_index" };
            if (columns.Any(c => string.Equals(c, candidate, StringComparison.OrdinalIgnoreCase))) return candidate;
            var keys = new List<string> { layer.IdField };
            keys.AddRange(layer.Fields.Select(f => f.Name));
            if (keys.Any(k => candidate == "attributes->>'" + k + "'")) return candidate;
            throw new ArgumentException("Invalid order by expression.", "orderBy");
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as integers and re-joins them in
        /// canonical form, so " 12, abc,007" becomes "12,7". A null or empty input is returned
        /// unchanged.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids)) return ids;

            var parsed = new List<string>();
            foreach (var part in ids.Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                {
                    parsed.Add(value.ToString());
                }
            }
            return string.Join(",", parsed);
        }
        #endregion

        #region Methods
        
       
        /// <summary>
        /// Writes MinDate and MaxDate into the layer's stored record. Flush sends the change to the
        /// database at once, and only then is the in-memory configuration updated through
        /// MetaDataConfigHelper.UpdateLayer.
        /// </summary>
        public void UpdateTimeExtent(LayerConfig layerConfig)
        {
            var obj = (Hashtable)FindActiveItemById("Layer", layerConfig.Id);

            obj["STARTMININTERVAL"] = layerConfig.MinDate;
            obj["ENDMAXINTERVAL"] = layerConfig.MaxDate;
       
            ContextPerRequest.GetCurrentSession().Save("Layer", obj);

            ContextPerRequest.GetCurrentSession().Flush();

            MetaDataConfigHelper.UpdateLayer(layerConfig);
        }
        #endregion

        /// <summary>
        /// Reads the PostgreSQL catalog for the constraints on the layer's table and returns one
        /// TableInfo per result row. Each name is taken from column index 6, the constraint name
        /// aliased ForeignKey_Name, not from the referenced table name in column 4.
        /// </summary>
        public List<TableInfo> GetRelatedTables(int layerId)
        {
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);

           var session = MetaDataConfigHelper.FindServerConfig(layerConfig.ServiceId).SessionFactory().OpenSession();

           var list = session.CreateSQLQuery("SELECT nsp.nspname, cls.relname, att.attname as Column_Name, con.conktype as Key_type, ref.relname as Reference_table, attref.attname as Reference_column,con.conname as ForeignKey_Name, def.*    FROM        pg_catalog.pg_namespace nsp        JOIN pg_catalog.pg_class cls ON cls.relnamespace = nsp.oid        LEFT JOIN pg_catalog.pg_constraint con ON con.conrelid = cls.oid        LEFT JOIN pg_catalog.pg_class ref ON ref.oid = con.confrelid        LEFT JOIN pg_catalog.pg_depend dep ON dep.objid = cls.oid        LEFT JOIN pg_catalog.pg_attribute att ON att.attrelid = con.conrelid AND att.attnum = ANY (con.conkey)        LEFT JOIN pg_catalog.pg_attribute attref ON attref.attrelid = con.confrelid AND attref.attnum = ANY (con.confkey)        LEFT JOIN information_schema.referential_constraints rel_const ON rel_const.unique_constraint_name = con.conname AND rel_const.constraint_schema OPERATOR (pg_catalog.~) '^(portal.dbo)$' COLLATE pg_catalog.default        LEFT JOIN information_schema.table_constraints referenced_by ON referenced_by.constraint_name = rel_const.constraint_name AND referenced_by.constraint_schema OPERATOR (pg_catalog.~) '^(portal.dbo)$' COLLATE pg_catalog.default   WHERE     cls.relname = '" + layerConfig.TableName + "'   ORDER BY     Key_Type DESC,     Column_Name ASC")

                    .List();
            // The session is closed and disposed before the rows are read; the results are already
            // materialized by List().
            session.Close();
            session.Dispose();

            var tables = new List<TableInfo>();
            foreach (var dict in list)
            {
                tables.Add(new TableInfo() { Name = ((object[])dict)[6].ToString() });

            }
            return tables;
        }
    }
}
