/*
 * Builds the settings object for the NMG mapping generator for one database table. Most options
 * are fixed defaults. The table name and connection string come from the caller, and the database
 * type is read from the shared ServerHelper.ServerType value.
 */
using NMG.Core;
using NMG.Core.Domain;
using System.Collections.Generic;
using System.Web;
using CydeTia.Core;

namespace CydeTia.Helpers
{
    public class MappingGeneraterHelper
    {
        /// <summary>
        /// Returns a new preferences object on every call. Only TableName, ConnectionString and
        /// ServerType vary between calls.
        /// </summary>
        public ApplicationPreferences CreateApplicationPreferences(string connectionString, Table table)
        {
            var domainPath = HttpRuntime.AppDomainAppPath;
            var path = "";

            // These defaults select C# output with PascalCase fields, lazy loading, inflections
            // and NHibernate-style validators. They switch off fluent, Entity Framework, Castle
            // and by-code mapping, as well as foreign keys and has-many collections.
            var preferences = new ApplicationPreferences
            {
                FolderPath = path,
                DomainFolderPath = path,
                TableName = table.Name,
                NameSpaceMap = "",
                NameSpace = "",
                AssemblyName = "",
                Sequence = "",
                Language = Language.CSharp,
                FieldNamingConvention = FieldNamingConvention.PascalCase,
                FieldGenerationConvention = FieldGenerationConvention.Field,
                Prefix = "",
                IsFluent = false,
                IsEntityFramework = false,
                IsCastle = false,
                GeneratePartialClasses = false,
                GenerateWcfDataContract = false,
                ConnectionString = connectionString,
                ForeignEntityCollectionType = Localization.StringTable.fCwWsYg3uJ(451584),
                InheritenceAndInterfaces = "",
                GenerateInFolders = false,
                ClassNamePrefix ="",
                EnableInflections = true,
                IsByCode = false,
                UseLazy = true,
                FieldPrefixRemovalList = new List<string>(),
                IncludeForeignKeys = false,
                NameFkAsForeignTable = false,
                IncludeHasMany = false,
                IncludeLengthAndScale = false,
                ValidatorStyle = ValidationStyle.Nhibernate
            };

            // The result depends on the static ServerHelper state, so that value must be set
            // before this call.
            var serverType = ServerHelper.ServerType;
            if (serverType == Localization.StringTable.fCwWsYg3uJ(16220))
            {
                preferences.ServerType = ServerType.PostgreSQL;
            }
            else if (serverType == Localization.StringTable.fCwWsYg3uJ(18404))
            {
                preferences.ServerType = ServerType.MySQL;
            }
            else
            {
                // Any other value, including null, falls back to SQL Server.
                preferences.ServerType = ServerType.SqlServer;
            }

            return preferences;
        }
    }
}
