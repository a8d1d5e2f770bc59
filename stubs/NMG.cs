// Stand-in for NMG, the NHibernate Mapping Generator (NMG.Core, NMG.Core.Domain, NMG.Core.Reader, NMG.Core.TextFormatter,
// NMG.Core.Generator), not a package: the preferences and table model the project fills in, a metadata reader over
// information_schema (PostgreSQL through Npgsql, SQL Server through SqlClient), the name formatter (English inflection from
// EntityFramework's pluralization service) and an hbm.xml generator for dynamic-map entities (NHibernate.Spatial types for geometry).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Pluralization;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using NMG.Core.Domain;
using NMG.Core.TextFormatter;
using Npgsql;

namespace NMG.Core.Domain
{
    /// <summary>
    /// This stub defines only CSharp, whereas NMG's own Language enum also offers VB.
    /// </summary>
    public enum Language
    {
        CSharp
    }

    /// <summary>The database server a mapping is generated for.</summary>
    public enum ServerType
    {
        SqlServer,
        PostgreSQL,
        MySQL
    }

    public enum FieldNamingConvention
    {
        PascalCase
    }

    public enum FieldGenerationConvention
    {
        Field
    }

    public class Table
    {
        public string Name { get; set; }

        /// <summary>The schema the table stands in (set by the metadata reader).</summary>
        public string Owner { get; set; }

        public string TableName
        {
            get { return Name; }
            set { Name = value; }
        }

        public string TableSchemaName
        {
            get { return Owner; }
            set { Owner = value; }
        }

        public IList<Column> Columns { get; set; }
        public PrimaryKey PrimaryKey { get; set; }
    }

    /// <summary>A column; DataType is a SQL Server type name (nvarchar, int, datetime, geometry ...).</summary>
    public class Column
    {
        public string Name { get; set; }
        public string DataType { get; set; }
        public bool IsNullable { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsPrimaryKey { get; set; }

        /// <summary>Character length; -1 for an unbounded (max) text column.</summary>
        public int? DataLength { get; set; }
        public int? DataPrecision { get; set; }
        public int? DataScale { get; set; }
    }

    public class PrimaryKey
    {
        public IList<Column> Columns { get; set; }
    }
}

namespace NMG.Core
{
    public enum ValidationStyle
    {
        None,
        Nhibernate
    }

    public class ApplicationPreferences
    {
        public ApplicationPreferences()
        {
            FieldPrefixRemovalList = new List<string>();
            EnableInflections = true;
            UseLazy = true;
        }

        public ServerType ServerType { get; set; }
        public string ConnectionString { get; set; }
        public string FolderPath { get; set; }
        public string DomainFolderPath { get; set; }
        public string TableName { get; set; }
        public string NameSpace { get; set; }
        public string NameSpaceMap { get; set; }
        public string AssemblyName { get; set; }
        public string Sequence { get; set; }
        public Language Language { get; set; }
        public FieldNamingConvention FieldNamingConvention { get; set; }
        public FieldGenerationConvention FieldGenerationConvention { get; set; }
        public string Prefix { get; set; }
        public bool IsFluent { get; set; }
        public bool IsEntityFramework { get; set; }
        public bool IsCastle { get; set; }
        public bool IsByCode { get; set; }
        public bool GeneratePartialClasses { get; set; }
        public bool GenerateWcfDataContract { get; set; }
        public bool GenerateInFolders { get; set; }
        public string ForeignEntityCollectionType { get; set; }
        public string InheritenceAndInterfaces { get; set; }
        public string ClassNamePrefix { get; set; }
        public bool EnableInflections { get; set; }
        public bool UseLazy { get; set; }
        public List<string> FieldPrefixRemovalList { get; set; }
        public bool IncludeForeignKeys { get; set; }
        public bool NameFkAsForeignTable { get; set; }
        public bool IncludeHasMany { get; set; }
        public bool IncludeLengthAndScale { get; set; }
        public ValidationStyle ValidatorStyle { get; set; }
    }
}

namespace NMG.Core.TextFormatter
{
    public interface ITextFormatter
    {
        /// <summary>A database name as a PascalCase identifier.</summary>
        string FormatText(string text);

        /// <summary>FormatText, then made singular (when inflections are on).</summary>
        string FormatSingular(string text);
    }

    public static class TextFormatterFactory
    {
        public static ITextFormatter GetTextFormatter(ApplicationPreferences applicationPreferences)
        {
            if (applicationPreferences == null)
            {
                throw new ArgumentNullException(nameof(applicationPreferences));
            }
            switch (applicationPreferences.FieldNamingConvention)
            {
                case FieldNamingConvention.PascalCase:
                    return new PascalCaseTextFormatter(applicationPreferences.FieldPrefixRemovalList, applicationPreferences.EnableInflections);
                default:
                    throw new ArgumentOutOfRangeException(nameof(applicationPreferences), applicationPreferences.FieldNamingConvention, "Unknown field naming convention.");
            }
        }
    }

    internal sealed class PascalCaseTextFormatter : ITextFormatter
    {
        private static readonly EnglishPluralizationService Inflector = new EnglishPluralizationService();
        private readonly IList<string> prefixRemovalList;
        private readonly bool enableInflections;

        internal PascalCaseTextFormatter(IList<string> prefixRemovalList, bool enableInflections)
        {
            this.prefixRemovalList = prefixRemovalList ?? new List<string>();
            this.enableInflections = enableInflections;
        }

        public string FormatText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            foreach (var prefix in prefixRemovalList.Where(p => !string.IsNullOrEmpty(p)))
            {
                if (text.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && text.Length > prefix.Length)
                {
                    text = text.Substring(prefix.Length);
                    break;
                }
            }
            // an all-capitals name (ROAD_SEGMENTS) reads as words, not as an acronym
            if (text.Any(char.IsLetter) && text.ToUpperInvariant() == text)
            {
                text = text.ToLowerInvariant();
            }
            var result = new StringBuilder(text.Length);
            var startOfWord = true;
            foreach (var c in text)
            {
                if (!char.IsLetterOrDigit(c))
                {
                    startOfWord = true;
                    continue;
                }
                result.Append(startOfWord ? char.ToUpperInvariant(c) : c);
                startOfWord = false;
            }
            return result.Length == 0 ? text : result.ToString();
        }

        public string FormatSingular(string text)
        {
            var formatted = FormatText(text);
            if (!enableInflections || string.IsNullOrEmpty(formatted) || !char.IsLetter(formatted[formatted.Length - 1]))
            {
                return formatted;
            }
            // singularize the last word of the PascalCase name
            var lastWord = formatted.Length - 1;
            while (lastWord > 0 && !char.IsUpper(formatted[lastWord]))
            {
                lastWord--;
            }
            var word = formatted.Substring(lastWord);
            var singular = Inflector.Singularize(word.ToLowerInvariant());
            if (string.IsNullOrEmpty(singular) || singular == word.ToLowerInvariant())
            {
                return formatted;
            }
            if (char.IsUpper(word[0]))
            {
                singular = char.ToUpperInvariant(singular[0]) + singular.Substring(1);
            }
            return formatted.Substring(0, lastWord) + singular;
        }
    }
}

namespace NMG.Core.Reader
{
    /// <summary>
    /// Reads tables and columns from information_schema. The connection string says which server: an Npgsql string
    /// (Host=/Username=/Port=) reads PostgreSQL, any other a SQL Server. Column types come back as SQL Server type names.
    /// </summary>
    public class SqlServerMetadataReader
    {
        private readonly string connectionString;
        private readonly bool isPostgres;

        /// <summary>
        /// This stub picks PostgreSQL or SQL Server by looking at the connection string's keys.
        /// NMG's SqlServerMetadataReader reads SQL Server only and leaves the other servers to
        /// their own metadata readers.
        /// </summary>
        public SqlServerMetadataReader(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }
            this.connectionString = connectionString;
            var keys = new DbConnectionStringBuilder { ConnectionString = connectionString }.Keys.Cast<string>()
                .Select(k => k.ToLowerInvariant()).ToList();
            isPostgres = keys.Contains("host") || keys.Contains("username") || keys.Contains("port");
        }

        /// <summary>The base tables of schema <paramref name="owner"/>; of every user schema when no schema has that name.</summary>
        public List<Table> GetTables(string owner)
        {
            const string sql =
                "select t.table_schema, t.table_name from information_schema.tables t " +
                "where t.table_type = 'BASE TABLE' and t.table_schema not in ('pg_catalog', 'information_schema', 'sys') " +
                "and (lower(t.table_schema) = lower(@owner) or not exists " +
                "(select 1 from information_schema.schemata s where lower(s.schema_name) = lower(@owner))) " +
                "order by t.table_schema, t.table_name";
            var tables = new List<Table>();
            using (var connection = OpenConnection())
            using (var command = CreateCommand(connection, sql, "owner", owner ?? string.Empty))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    tables.Add(new Table { Owner = reader.GetString(0), Name = reader.GetString(1) });
                }
            }
            return tables;
        }

        /// <summary>Fills the table's columns and primary key and returns the columns.</summary>
        public IList<Column> GetTableDetails(Table table, string owner)
        {
            if (table == null)
            {
                throw new ArgumentNullException(nameof(table));
            }
            using (var connection = OpenConnection())
            {
                var schema = table.Owner ?? FindSchema(connection, table.Name, owner);
                if (schema == null)
                {
                    throw new InvalidOperationException("Table " + table.Name + " was not found.");
                }
                table.Owner = schema;
                var keyColumns = ReadPrimaryKeyColumns(connection, schema, table.Name);
                var columns = isPostgres
                    ? ReadPostgresColumns(connection, schema, table.Name)
                    : ReadSqlServerColumns(connection, schema, table.Name);
                foreach (var column in columns)
                {
                    column.IsPrimaryKey = keyColumns.Contains(column.Name);
                }
                table.Columns = columns;
                var primaryKey = keyColumns.Select(k => columns.First(c => c.Name == k)).ToList();
                table.PrimaryKey = primaryKey.Count > 0 ? new PrimaryKey { Columns = primaryKey } : null;
                return columns;
            }
        }

        private DbConnection OpenConnection()
        {
            DbConnection connection = isPostgres
                ? (DbConnection)new NpgsqlConnection(connectionString)
                : new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, string sql, params object[] parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < parameters.Length; i += 2)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = (string)parameters[i];
                parameter.Value = parameters[i + 1];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private string FindSchema(DbConnection connection, string tableName, string owner)
        {
            const string sql =
                "select t.table_schema from information_schema.tables t where t.table_name = @table " +
                "and t.table_schema not in ('pg_catalog', 'information_schema', 'sys') " +
                "order by case when lower(t.table_schema) = lower(@owner) then 0 else 1 end, t.table_schema";
            using (var command = CreateCommand(connection, sql, "table", tableName ?? string.Empty, "owner", owner ?? string.Empty))
            {
                return command.ExecuteScalar() as string;
            }
        }

        private static HashSet<string> ReadPrimaryKeyColumns(DbConnection connection, string schema, string tableName)
        {
            const string sql =
                "select k.column_name from information_schema.table_constraints tc " +
                "join information_schema.key_column_usage k on k.constraint_schema = tc.constraint_schema " +
                "and k.constraint_name = tc.constraint_name and k.table_name = tc.table_name " +
                "where tc.constraint_type = 'PRIMARY KEY' and tc.table_schema = @schema and tc.table_name = @table " +
                "order by k.ordinal_position";
            var names = new List<string>();
            using (var command = CreateCommand(connection, sql, "schema", schema, "table", tableName))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    names.Add(reader.GetString(0));
                }
            }
            return new HashSet<string>(names);
        }

        private static List<Column> ReadPostgresColumns(DbConnection connection, string schema, string tableName)
        {
            const string sql =
                "select c.column_name, c.data_type, c.udt_name, c.is_nullable, c.character_maximum_length, " +
                "c.numeric_precision, c.numeric_scale, " +
                "(c.column_default like 'nextval(%' or c.is_identity = 'YES') as is_identity " +
                "from information_schema.columns c where c.table_schema = @schema and c.table_name = @table " +
                "order by c.ordinal_position";
            var columns = new List<Column>();
            using (var command = CreateCommand(connection, sql, "schema", schema, "table", tableName))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var dataType = reader.GetString(1);
                    var udtName = reader.IsDBNull(2) ? null : reader.GetString(2);
                    var length = ReadInt(reader, 4);
                    var sqlServerType = PostgresToSqlServerType(dataType, udtName);
                    if (dataType == "text")
                    {
                        length = -1;
                    }
                    columns.Add(new Column
                    {
                        Name = reader.GetString(0),
                        DataType = sqlServerType,
                        IsNullable = reader.GetString(3) == "YES",
                        DataLength = length,
                        DataPrecision = ReadInt(reader, 5),
                        DataScale = ReadInt(reader, 6),
                        IsIdentity = !reader.IsDBNull(7) && reader.GetBoolean(7)
                    });
                }
            }
            return columns;
        }

        private static List<Column> ReadSqlServerColumns(DbConnection connection, string schema, string tableName)
        {
            const string sql =
                "select c.COLUMN_NAME, c.DATA_TYPE, c.IS_NULLABLE, c.CHARACTER_MAXIMUM_LENGTH, c.NUMERIC_PRECISION, c.NUMERIC_SCALE, " +
                "COLUMNPROPERTY(OBJECT_ID(QUOTENAME(c.TABLE_SCHEMA) + '.' + QUOTENAME(c.TABLE_NAME)), c.COLUMN_NAME, 'IsIdentity') " +
                "from INFORMATION_SCHEMA.COLUMNS c where c.TABLE_SCHEMA = @schema and c.TABLE_NAME = @table " +
                "order by c.ORDINAL_POSITION";
            var columns = new List<Column>();
            using (var command = CreateCommand(connection, sql, "schema", schema, "table", tableName))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    columns.Add(new Column
                    {
                        Name = reader.GetString(0),
                        DataType = reader.GetString(1),
                        IsNullable = reader.GetString(2) == "YES",
                        DataLength = ReadInt(reader, 3),
                        DataPrecision = ReadInt(reader, 4),
                        DataScale = ReadInt(reader, 5),
                        IsIdentity = !reader.IsDBNull(6) && Convert.ToInt32(reader.GetValue(6), CultureInfo.InvariantCulture) == 1
                    });
                }
            }
            return columns;
        }

        private static int? ReadInt(DbDataReader reader, int ordinal)
        {
            return reader.IsDBNull(ordinal) ? (int?)null : Convert.ToInt32(reader.GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        /// <summary>A PostgreSQL information_schema type in the SQL Server type names the rest of the model uses.</summary>
        private static string PostgresToSqlServerType(string dataType, string udtName)
        {
            switch (dataType)
            {
                case "integer": return "int";
                case "bigint": return "bigint";
                case "smallint": return "smallint";
                case "real": return "real";
                case "double precision": return "float";
                case "numeric": return "decimal";
                case "money": return "money";
                case "boolean": return "bit";
                case "character varying": return "nvarchar";
                case "character": return "nchar";
                case "text": return "nvarchar";
                case "uuid": return "uniqueidentifier";
                case "bytea": return "varbinary";
                case "date": return "date";
                case "time without time zone": return "time";
                case "timestamp without time zone": return "datetime";
                case "timestamp with time zone": return "datetimeoffset";
                case "xml": return "xml";
                case "USER-DEFINED": return udtName ?? dataType;
                default: return dataType;
            }
        }
    }
}

namespace NMG.Core.Generator
{
    /// <summary>
    /// Writes the NHibernate mapping (hbm.xml) of a table as a dynamic-map entity: one class element whose entity name is
    /// the singular PascalCase table name, the primary key as id (its generator from AddIdGenerator) and one property per
    /// other column, each with a column element carrying sql-type and not-null. Geometry columns get NHibernate.Spatial's type.
    /// </summary>
    public class MappingGenerator
    {
        private const string MappingNamespace = "urn:nhibernate-mapping-2.2";

        protected readonly ApplicationPreferences applicationPreferences;

        /// <summary>
        /// This stub maps the table as a dynamic-map entity named through entity-name. NMG's
        /// MappingGenerator instead maps the domain class it generates alongside the mapping, by
        /// that class's name.
        /// </summary>
        public MappingGenerator(ApplicationPreferences applicationPreferences, Table table)
        {
            this.applicationPreferences = applicationPreferences ?? throw new ArgumentNullException(nameof(applicationPreferences));
            Table = table ?? throw new ArgumentNullException(nameof(table));
            Formatter = TextFormatterFactory.GetTextFormatter(applicationPreferences);
        }

        public ITextFormatter Formatter { get; }

        public Table Table { get; }

        /// <summary>The entity name of the mapped class (class-name prefix + singular PascalCase table name).</summary>
        public virtual string ClassName => (applicationPreferences.ClassNamePrefix ?? string.Empty) + Formatter.FormatSingular(Table.Name);

        /// <summary>The mapping text; also written to FolderPath\&lt;ClassName&gt;.hbm.xml when <paramref name="writeToFile"/>.</summary>
        public virtual string Generate(bool writeToFile)
        {
            var document = XDocument.Parse(CreateMappingDocument().OuterXml);
            // elements that AddIdGenerator overrides create without a namespace belong to the mapping too
            XNamespace mapping = MappingNamespace;
            foreach (var element in document.Descendants().Where(e => e.Name.Namespace == XNamespace.None).ToList())
            {
                element.Attributes().Where(a => a.IsNamespaceDeclaration && a.Value.Length == 0).Remove();
                element.Name = mapping + element.Name.LocalName;
            }
            var builder = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (var writer = XmlWriter.Create(builder, settings))
            {
                document.Save(writer);
            }
            var text = CleanupGeneratedFile(builder.ToString());
            if (writeToFile)
            {
                var folder = applicationPreferences.FolderPath ?? string.Empty;
                if (folder.Length > 0)
                {
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllText(Path.Combine(folder, ClassName + ".hbm.xml"), text, new UTF8Encoding(false));
            }
            return text;
        }

        public XmlDocument CreateMappingDocument()
        {
            if (string.IsNullOrEmpty(Table.Name))
            {
                throw new InvalidOperationException("The table has no name.");
            }
            var keyColumns = Table.PrimaryKey?.Columns ?? new List<Column>();
            if (keyColumns.Count == 0)
            {
                throw new InvalidOperationException("Table " + Table.Name + " has no primary key to map as id.");
            }

            var xmldoc = new XmlDocument();
            var root = xmldoc.CreateElement("hibernate-mapping", MappingNamespace);
            if (!string.IsNullOrEmpty(applicationPreferences.AssemblyName))
            {
                root.SetAttribute("assembly", applicationPreferences.AssemblyName);
            }
            if (!string.IsNullOrEmpty(applicationPreferences.NameSpace))
            {
                root.SetAttribute("namespace", applicationPreferences.NameSpace);
            }
            xmldoc.AppendChild(root);

            var classElement = xmldoc.CreateElement("class", MappingNamespace);
            classElement.SetAttribute("entity-name", ClassName);
            classElement.SetAttribute("table", "`" + Table.Name + "`");
            if (!string.IsNullOrEmpty(Table.Owner))
            {
                classElement.SetAttribute("schema", "`" + Table.Owner + "`");
            }
            classElement.SetAttribute("lazy", applicationPreferences.UseLazy ? "true" : "false");
            root.AppendChild(classElement);

            if (keyColumns.Count == 1)
            {
                var key = keyColumns[0];
                var idElement = xmldoc.CreateElement("id", MappingNamespace);
                idElement.SetAttribute("name", key.Name);
                idElement.SetAttribute("type", NHibernateType(key.DataType));
                idElement.AppendChild(CreateColumnElement(xmldoc, key, false));
                AddIdGenerator(xmldoc, idElement);
                classElement.AppendChild(idElement);
            }
            else
            {
                var compositeElement = xmldoc.CreateElement("composite-id", MappingNamespace);
                foreach (var key in keyColumns)
                {
                    var keyProperty = xmldoc.CreateElement("key-property", MappingNamespace);
                    keyProperty.SetAttribute("name", key.Name);
                    keyProperty.SetAttribute("type", NHibernateType(key.DataType));
                    keyProperty.AppendChild(CreateColumnElement(xmldoc, key, false));
                    compositeElement.AppendChild(keyProperty);
                }
                classElement.AppendChild(compositeElement);
            }

            var keyNames = new HashSet<string>(keyColumns.Select(k => k.Name), StringComparer.OrdinalIgnoreCase);
            foreach (var column in (Table.Columns ?? new List<Column>()).Where(c => !c.IsPrimaryKey && !keyNames.Contains(c.Name)))
            {
                var property = xmldoc.CreateElement("property", MappingNamespace);
                property.SetAttribute("name", column.Name);
                property.SetAttribute("type", NHibernateType(column.DataType));
                property.AppendChild(CreateColumnElement(xmldoc, column, column.IsNullable));
                classElement.AppendChild(property);
            }
            return xmldoc;
        }

        /// <summary>Adds the id generator: a sequence when the preferences name one, else the database's native one.</summary>
        protected virtual void AddIdGenerator(XmlDocument xmldoc, XmlElement idElement)
        {
            var generatorElement = xmldoc.CreateElement("generator", MappingNamespace);
            if (!string.IsNullOrEmpty(applicationPreferences.Sequence))
            {
                generatorElement.SetAttribute("class", "sequence");
                var param = xmldoc.CreateElement("param", MappingNamespace);
                param.SetAttribute("name", "sequence");
                param.InnerText = applicationPreferences.Sequence;
                generatorElement.AppendChild(param);
            }
            else
            {
                generatorElement.SetAttribute("class", "native");
            }
            idElement.AppendChild(generatorElement);
        }

        /// <summary>Last edit of the generated text before it is returned.</summary>
        protected virtual string CleanupGeneratedFile(string generatedContent)
        {
            return generatedContent;
        }

        private XmlElement CreateColumnElement(XmlDocument xmldoc, Column column, bool nullable)
        {
            var columnElement = xmldoc.CreateElement("column", MappingNamespace);
            columnElement.SetAttribute("name", QuoteIfNeeded(column.Name));
            columnElement.SetAttribute("sql-type", SqlType(column));
            columnElement.SetAttribute("not-null", nullable ? "false" : "true");
            return columnElement;
        }

        /// <summary>Plain identifiers stay unquoted (so they fold like the server folds them); others are quoted.</summary>
        private static string QuoteIfNeeded(string name)
        {
            var plain = !string.IsNullOrEmpty(name) && (char.IsLetter(name[0]) || name[0] == '_')
                        && name.All(c => c < 128 && (char.IsLetterOrDigit(c) || c == '_'));
            return plain ? name : "`" + name + "`";
        }

        private static string BaseType(string dataType)
        {
            var type = (dataType ?? string.Empty).Trim().ToLowerInvariant();
            var paren = type.IndexOf('(');
            return paren >= 0 ? type.Substring(0, paren).Trim() : type;
        }

        private static bool IsGeometry(string dataType)
        {
            var type = BaseType(dataType);
            return type == "geometry" || type == "geography";
        }

        private string NHibernateType(string dataType)
        {
            if (IsGeometry(dataType))
            {
                switch (applicationPreferences.ServerType)
                {
                    case ServerType.PostgreSQL: return "NHibernate.Spatial.Type.PostGisGeometryType, NHibernate.Spatial.PostGis";
                    case ServerType.MySQL: return "NHibernate.Spatial.Type.MySQLGeometryType, NHibernate.Spatial.MySQL";
                    default: return "NHibernate.Spatial.Type.MsSql2008GeometryType, NHibernate.Spatial.MsSql";
                }
            }
            switch (BaseType(dataType))
            {
                case "bigint": return "Int64";
                case "int":
                case "integer": return "Int32";
                case "smallint": return "Int16";
                case "tinyint": return "Byte";
                case "bit": return "Boolean";
                case "decimal":
                case "numeric":
                case "money":
                case "smallmoney": return "Decimal";
                case "float": return "Double";
                case "real": return "Single";
                case "date": return "Date";
                case "datetime":
                case "datetime2":
                case "smalldatetime": return "DateTime";
                case "datetimeoffset": return "DateTimeOffset";
                case "time": return "TimeAsTimeSpan";
                case "uniqueidentifier": return "Guid";
                case "binary":
                case "varbinary":
                case "timestamp":
                case "rowversion": return "Binary";
                case "image": return "BinaryBlob";
                default: return "String";
            }
        }

        /// <summary>The column's type in the DDL of the server the mapping is for.</summary>
        private string SqlType(Column column)
        {
            var declared = (column.DataType ?? "nvarchar").Trim();
            var type = BaseType(declared);
            var isMax = column.DataLength == -1 || declared.ToLowerInvariant().Contains("(max)");
            var withLength = applicationPreferences.IncludeLengthAndScale && column.DataLength > 0;
            switch (applicationPreferences.ServerType)
            {
                case ServerType.PostgreSQL:
                    switch (type)
                    {
                        case "bigint": return "bigint";
                        case "int":
                        case "integer": return "int";
                        case "smallint":
                        case "tinyint": return "smallint";
                        case "bit": return "boolean";
                        case "decimal":
                        case "numeric":
                        case "money":
                        case "smallmoney":
                            return applicationPreferences.IncludeLengthAndScale && column.DataPrecision > 0
                                ? string.Format(CultureInfo.InvariantCulture, "decimal({0},{1})", column.DataPrecision, column.DataScale ?? 0)
                                : "decimal";
                        case "float": return "float";
                        case "real": return "real";
                        case "date": return "date";
                        case "datetime":
                        case "datetime2":
                        case "smalldatetime": return "timestamp";
                        case "datetimeoffset": return "timestamptz";
                        case "time": return "time";
                        case "char":
                        case "nchar":
                            return withLength ? "char(" + column.DataLength.Value.ToString(CultureInfo.InvariantCulture) + ")" : "varchar";
                        case "varchar":
                        case "nvarchar":
                            if (isMax)
                            {
                                return "text";
                            }
                            return withLength ? "varchar(" + column.DataLength.Value.ToString(CultureInfo.InvariantCulture) + ")" : "varchar";
                        case "text":
                        case "ntext": return "text";
                        case "xml": return "xml";
                        case "uniqueidentifier": return "uuid";
                        case "binary":
                        case "varbinary":
                        case "image":
                        case "timestamp":
                        case "rowversion": return "bytea";
                        case "geometry":
                        case "geography": return "geometry";
                        default: return declared;
                    }
                case ServerType.SqlServer:
                    if (type == "nvarchar" || type == "varchar" || type == "varbinary")
                    {
                        if (declared.Contains("("))
                        {
                            return declared;
                        }
                        return withLength
                            ? type + "(" + column.DataLength.Value.ToString(CultureInfo.InvariantCulture) + ")"
                            : type + "(max)";
                    }
                    return declared;
                default:
                    return declared;
            }
        }
    }
}
