/*
 * Provides administration operations over layer metadata and connected databases: updating a
 * layer's settings row, listing a connection's tables and columns, reading a column's distinct
 * values, and building popup data and default popup HTML. Layer rows are read as Hashtables from
 * the geometry transaction table via FindActiveItemById, changed in place and saved through the
 * request's NHibernate session, and then the metadata config is refreshed. The listing methods
 * open a fresh provider connection from a ConnectionInfo, read ADO.NET schema collections and
 * filter the names in memory. Dialect-specific code branches on ServerHelper.ServerType, with SQL
 * Server as the fallback.
 */
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Serialization;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Type;
using Newtonsoft.Json;
using Npgsql;
using MySql.Data.MySqlClient;
using System.IO;
using System.Collections;
using GeoJSON.Net.Geometry;
using Microsoft.AspNet.Identity.EntityFramework;
using CydeTia.Models.AdminViewModels;
using CydeTia.Helpers;
using CydeTia.DataAccess;
using CydeTia.Configs;
using CydeTia.Adapters;
using CydeTia.Core;

namespace CydeTia.Services
{
    public partial class AdminService
    {
        public LayerSetting UpdateLayerSetting(LayerSetting layerSetting)
        {
            // This is the per-request NHibernate session, so the save below shares it with the
            // rest of the request's work.
            var session = ContextPerRequest.GetCurrentSession();

            // The layer row comes back as a Hashtable keyed by column name, and the assignments
            // below overwrite its values in place.
            var item = (Hashtable)FindActiveItemById(GeometryDataAccessUtil.TRANSACTION_TABLE, layerSetting.Id);
            item["min_scale"] = layerSetting.MinScale;
            item["max_scale"] = layerSetting.MaxScale;
            item["is_odata_enabled"] = layerSetting.IsODataEnabled;
            item["is_odk_enabled"] = layerSetting.IsOdkEnabled;

            // Attachment and editing flags apply only to feature layers; for other layers these
            // keys keep the values the row already held.
            if (layerSetting.IsFeatureLayer)
            {
                item["has_attachments"] = layerSetting.HasAttachments;
                item["is_editable"] = layerSetting.IsEditable;
            }

            // Saving a Hashtable under an entity name uses NHibernate's dynamic map mode; Flush
            // writes the update now rather than at session end, so the row is already changed when
            // the rename and config refresh run.
            session.Save(GeometryDataAccessUtil.TRANSACTION_TABLE, item);
            session.Flush();

            // The new name is never written into the row; it reaches only RenameLayerTable.
            RenameLayerTable(layerSetting.Id, layerSetting.Name);

            // The metadata config is rebuilt from the saved Hashtable, not from layerSetting, so
            // it matches the row as stored.
            MetaDataConfigHelper.UpdateLayer(_hashtableToLayer(item));

            // The input object is returned as given, not reloaded.
            return layerSetting;
        }

        public List<TableInfo> ListTables(ConnectionInfo connectionInfo)
        {
            var tables = new List<TableInfo>();

            // Each call opens its own connection, and the using block disposes it even if reading
            // the schema throws.
            using (var connection = ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();

                // Each row of the "Tables" schema collection becomes one TableInfo holding only
                // TABLE_NAME, with no schema name kept.
                var query = connection.GetSchema("Tables");
                foreach (DataRow row in query.Rows)
                {
                    var table = new TableInfo
                    {
                        Name = row.Field<string>("TABLE_NAME")
                    };
                    tables.Add(table);
                }

                connection.Close();
            };

            // Matching against this list is exact and case-sensitive, so a table named "Result"
            // would still be listed.
            var filterList = new List<string>
            {
                "ar_output",
                "ar_data",
                "ar_tf",
                "ar_tf_temp",
                "aste_output",
                "aste_data",
                "aste_tf",
                "aste_tf_temp",
                "aste_tmp",
                "aste_tmp_table",
                "summary_report",
                "summary_temp",
                "full_table_temp",
                "ast_table_temp",
                "ast_table",
                "table_temp",
                "grid_table_temp",
                "result"
            };

            // exclude the tables that are holding source data of a layer
            var layerDataTables = ListLayers().Select(l => l.TableName).ToList();
            // ListLayers runs on every call, so the result depends on the current layer set as
            // well as on the database.
            filterList.AddRange(layerDataTables);

            // Example: with tables "roads", "result" and "view_roads", these two filters leave
            // only "roads".
            tables = tables.Where(t => !filterList.Contains(t.Name)).ToList();

            tables = tables.Where(t => !t.Name.StartsWith("view_")).ToList(); // exclude table that starts with "view_"

            return tables;
        }

        /// <summary>
        /// Unlike ListTables, this keeps tables that already back a layer and, on PostgreSQL, also
        /// hides PostGIS built-in tables.
        /// </summary>
        public List<TableInfo> ListTablesContainLayer(ConnectionInfo connectionInfo)
        {
            var tables = new List<TableInfo>();

            using (var connection = ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();

                var query = connection.GetSchema("Tables");
                foreach (DataRow row in query.Rows)
                {
                    var table = new TableInfo
                    {
                        Name = row.Field<string>("TABLE_NAME")
                    };
                    tables.Add(table);
                }

                connection.Close();
            }
            
            var filterList = new List<string>
            {
                "ar_output",
                "ar_data",
                "ar_tf",
                "ar_tf_temp",
                "aste_output",
                "aste_data",
                "aste_tf",
                "aste_tf_temp",
                "aste_tmp",
                "aste_tmp_table",
                "summary_report",
                "summary_temp",
                "full_table_temp",
                "ast_table_temp",
                "ast_table",
                "table_temp",
                "grid_table_temp",
                "result"
            };

            if (ServerHelper.ServerType.Equals(ServerHelper.Server_Type_PostgreSQL))
            {
                // 很多PostGIS内置的表需要排除，这些表属于系统
                // 如果将这些表作为发布的对象，可能会导致我们的应用出现一些问题
                var postGisFilterList = new List<string>
                {
                    "spatial_ref_sys",
                    "geometry_columns",
                    "geography_columns",
                    "raster_columns",
                    "raster_overviews",
                    "st_extremes",
                    "st_equals",
                    "row_factor",
                    "quote",
                    "f",
                    "geom",
                    "autos",
                    "columns",
                    "topol",
                    "foo",
                    "nodes",
                    "edges",
                    "face",
                    "relation",
                    "layers",
                    "loader_platform",
                    "loader_lookup",
                    "loader_variables",
                    "geometry_dump",
                    "valid_detail",
                    "st_polyextjson",
                    "test",
                    "st_box2dt",
                    "markers",
                    "foobarbag",
                    "mynumbers",
                    "regress_ogc_cs3",
                    "pt1p",
                    "overview256_n3",
                    "himo",
                    "tempc",
                    "tempf",
                    "polygon",
                    "\"DEM\"",
                    "precip30min",
                    "pt3p",
                    "overview128_n3",
                    "srtext_test",
                    "za",
                    "in",
                    "\"MyFile\"",
                    "regression_test_geometries",
                    "overview256_n4",
                    "\"Rasters\"",
                    "\"ValidDetail\"",
                    "pp_copy",
                    "north_carolina",
                    "tt_object"
                };

                // Entries containing double quotes match only if the provider reports the name
                // with those quote characters, since the comparison is literal.
                filterList.AddRange(postGisFilterList);
            }

            tables = tables.Where(t => !filterList.Contains(t.Name)).ToList();

            // The prefix test is case-sensitive, so a table named "View_x" is kept.
            tables = tables.Where(t => !t.Name.StartsWith("view_")).ToList(); // exclude table that starts with "view_"

            return tables;
        }

        public List<ColumnInfo> ListColumns(ConnectionInfo connectionInfo, string tableName, bool excludeGeometry = true)
        {
            var columns = new List<ColumnInfo>();

            using (var connection = ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();

                // Restrictions for the "Columns" collection are positional; only the third, the
                // table name, is set, so same-named tables in any catalog or schema all match.
                var restrictions = new string[4] { null, null, tableName, null };
                var query = connection.GetSchema("Columns", restrictions);
                foreach (DataRow row in query.Rows)
                {
                    // Only a DATA_TYPE equal to the exact lowercase "geometry" is skipped; other
                    // spatial types or spellings are still returned.
                    if (excludeGeometry && row.Field<string>("DATA_TYPE").Equals("geometry")) continue;

                    var column = new ColumnInfo
                    {
                        Name = row.Field<string>("COLUMN_NAME"),
                        DataType = row.Field<string>("DATA_TYPE"),
                        IsNullable = row.Field<string>("IS_NULLABLE").Equals("YES") ? true : false
                    };
                    columns.Add(column);
                }

                connection.Close();
            };

            return columns;
        }

        public List<CodedValue> ListCodedValues(ConnectionInfo connectionInfo, string tableName, string columnName)
        {
            var values = new List<CodedValue>();

            // Both names are spliced into the SQL text, so each must consist only of word
            // characters and dots, which allows a qualified name like "public.roads"; any other or
            // empty name returns an empty list without opening a connection.
            if (!IsSafeSqlIdentifier(tableName) || !IsSafeSqlIdentifier(columnName)) return values;

            using (DbConnection connection = ConnectionFactory.Create(ConnectionStringAdapter.BuildConnectionString(connectionInfo)))
            {
                connection.Open();

                // Each branch casts the connection to its provider's type, so ServerType must
                // match the provider that ConnectionFactory created.
                switch (ServerHelper.ServerType)
                {
                    case ServerHelper.Server_Type_PostgreSQL:
                        Npgsql.NpgsqlDataReader pgsqlReader = new NpgsqlCommand("SELECT DISTINCT " + columnName + " FROM " + tableName + " ORDER BY " + columnName, (NpgsqlConnection)connection).ExecuteReader();
                        while (pgsqlReader.Read())
                        {
                            // Each distinct value, as a string, serves as both code and label; a
                            // database NULL becomes an empty string.
                            string value = pgsqlReader[0].ToString();
                            values.Add(new CodedValue(value, value));
                        }
                        break;

                    case ServerHelper.Server_Type_MySQL:
                        MySqlDataReader mysqlReader = new MySqlCommand("SELECT DISTINCT " + columnName + " FROM " + tableName + " ORDER BY " + columnName, (MySqlConnection)connection).ExecuteReader();
                        while (mysqlReader.Read())
                        {
                            string value = mysqlReader[0].ToString();
                            values.Add(new CodedValue(value, value));
                        }
                        break;

                    default:
                        // Any server type other than PostgreSQL or MySQL is treated as SQL Server.
                        SqlDataReader sqlserverReader = new SqlCommand("SELECT DISTINCT " + columnName + " FROM " + tableName + " ORDER BY " + columnName, (SqlConnection)connection).ExecuteReader();
                        while (sqlserverReader.Read())
                        {
                            string value = sqlserverReader[0].ToString();
                            values.Add(new CodedValue(value, value));
                        }
                        break;
                }

                connection.Close();
            }

            return values;
        }

        private static bool IsSafeSqlIdentifier(string name)
        {
            // The \w class also accepts underscores and non-ASCII letters and digits.
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[\w.]+$");
        }

        public Popup GetPopup(int id)
        {
            var item = (Hashtable)FindActiveItemById(GeometryDataAccessUtil.TRANSACTION_TABLE, id);
            var popup = new Popup();
            // When popup_type is null, PopupType keeps its default; otherwise the value is unboxed
            // as int first, so it must be stored as an int.
            if (item["popup_type"] != null)
            {
                popup.PopupType = (PopupType)(int)item["popup_type"];
            }
            // A null popup_content leaves PopupContent null.
            popup.PopupContent = (string)item["popup_content"];
            return popup;
        }

        public string GenerateDefaultHtml(int layerId)
        {
            // The generated table is wrapped in an HTML comment opened by this marker, so a
            // browser shows none of it directly.
            string htmlStart = @"<!--BUILDERBEGIN";
            string htmlEnd = "-->";

            LayerConfig layerConfig = MetaDataConfigHelper.FindLayerById(layerId, false);
            // The header row shows the id field's name and, beside it, its name in braces as a
            // placeholder.
            string html = "<table class=\"table table-striped table-bordered table-condensed\"><tr><th align='center' colspan='2'>" + layerConfig.IdField + "</th><th align='center' colspan='2'>{" + layerConfig.IdField + "}</th></tr>";
            // Fields are paired with their position so rows can be marked alternately.
            var fieldList = layerConfig.Fields.Select((f, i) => new { Field = f, I = i }).ToList();
            foreach (var v in fieldList)
            {
                // Example: fields at positions 0 and 2 get header="1", the field at position 1
                // gets nothing.
                string css = (v.I % 2 == 0) ? "header=\"1\"" : string.Empty;
                html += "<tr><td " + css + " align='center'>" + v.Field.Alias + "</td><td ></td>{" + v.Field.Name + "}<td ></td></tr>";
            }

            return (htmlStart + html + htmlEnd);
        }
    }
}
