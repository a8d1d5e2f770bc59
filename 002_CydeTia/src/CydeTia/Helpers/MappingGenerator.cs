/*
 * Builds the fixed preferences the NHibernate mapping generator needs for one table: a PostgreSQL
 * source, C# output, XML rather than fluent or by-code mappings, PascalCase field names, lazy
 * loading, and no foreign keys, collections or validators. Only the connection string and table
 * name vary per call.
 */
using NMG.Core;
using NMG.Core.Domain;
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Helpers
{
    class MappingGeneraterHelper
    {
        internal ApplicationPreferences CreateApplicationPreferences(string connectionString, Table table)
        {
            var appDomainConfigDirectory = HttpRuntime.AppDomainAppPath;

            // All path, namespace and prefix settings are empty strings; none of them is taken
            // from the caller.
            var folderPath = "";
            // EnableInflections and UseLazy are the only switches turned on;
            // FieldPrefixRemovalList is an empty list rather than null.
            return new ApplicationPreferences
            {
                ServerType = ServerType.PostgreSQL,
                FolderPath = folderPath,
                DomainFolderPath = folderPath,
                TableName = table.Name,
                NameSpaceMap = "",
                NameSpace = "",
                AssemblyName = "",
                Sequence = "",
                Language = NMG.Core.Domain.Language.CSharp,
                FieldNamingConvention = FieldNamingConvention.PascalCase,
                FieldGenerationConvention = FieldGenerationConvention.Field,
                Prefix = "",
                IsFluent = false,
                IsEntityFramework = false,
                IsCastle = false,
                GeneratePartialClasses = false,
                GenerateWcfDataContract = false,
                ConnectionString = connectionString,
                ForeignEntityCollectionType = "IList",
                InheritenceAndInterfaces = "",
                GenerateInFolders = false,
                ClassNamePrefix = "",
                EnableInflections = true,
                IsByCode = false,
                UseLazy = true,
                FieldPrefixRemovalList = new List<string>(),
                IncludeForeignKeys = false,
                NameFkAsForeignTable = false,
                IncludeHasMany = false,
                IncludeLengthAndScale = false,
                ValidatorStyle = ValidationStyle.None,
            };
        }
    }
}
