using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using App.Errors;
using CydeTia.Sessions;
using NHibernate.Criterion;
using NMG.Core;
using NMG.Core.Domain;

namespace CydeTia.Helpers
{
    // The layer mapping generator of the older service layer (base of CustomSqlMappingGenerator; the main line's
    // CydeTia.Mapping.MappingGenerator builds on it): the hbm.xml of a layer's table as a dynamic-map entity, written by
    // NMG's generator, entity name = the table name unless another layer name is given.
    public class CustomMappingGenerator : NMG.Core.Generator.MappingGenerator
    {
        private const string MappingNamespace = "urn:nhibernate-mapping-2.2";

        public CustomMappingGenerator(ApplicationPreferences applicationPreferences, Table table)
            : base(applicationPreferences, table)
        {
        }

        /// <summary>The mapping of the table. isExisting: the layer is already in the catalog (else its name must be free);
        /// requiredGeometry: the table must have a geometry column; layerName: the entity name when not the table's.</summary>
        public string GenerateMapping(int serviceId, out string entityName, bool isGenerateFromTable, bool isExisting = false,
            bool requiredGeometry = true, string layerName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, layerName, null);
        }

        /// <summary>Checks that the mapping of an existing layer's table can be written; message: why not.</summary>
        public bool GenerateMapping(int serviceId, out string message)
        {
            try
            {
                GenerateMapping(serviceId, out string _, true, true, false);
                message = null;
                return true;
            }
            catch (Exception e)
            {
                message = e.Message;
                return false;
            }
        }

        protected string CreateMapping(out string entityName, bool isExisting, bool requiredGeometry, string layerName,
            string identityKeyColumnName)
        {
            entityName = string.IsNullOrEmpty(layerName) ? Table.Name : layerName;
            Column identityKey = (Table.Columns ?? new Column[0]).FirstOrDefault(c => c.Name == identityKeyColumnName);
            if (identityKey != null)
            {
                identityKey.IsIdentity = true;
                Table.PrimaryKey = new PrimaryKey { Columns = new List<Column> { identityKey } };
            }
            if (requiredGeometry && !(Table.Columns ?? new Column[0]).Any(c => IsGeometry(c.DataType)))
                throw new UnsupportedServerException("The table you are adding does not contain a geometry column.");
            if (!isExisting && LayerExists(entityName))
                throw new UnsupportedServerException(string.Format("The layer \"{0}\" already exists.", entityName));

            var document = new XmlDocument();
            document.LoadXml(Generate(false));
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("m", MappingNamespace);
            var classElement = (XmlElement)document.SelectSingleNode("/m:hibernate-mapping/m:class", namespaces);
            classElement.SetAttribute("entity-name", entityName);
            return document.OuterXml;
        }

        private static bool LayerExists(string name)
        {
            return SessionHelper.CurrentSession().CreateCriteria("Layer")
                .Add(Restrictions.Eq("Name", name)).Add(Restrictions.Eq("IsDeleted", 0)).List().Count > 0;
        }

        private static bool IsGeometry(string dataType)
        {
            string type = (dataType ?? "").Trim().ToLowerInvariant();
            return type.StartsWith("geometry") || type.StartsWith("geography");
        }
    }
}
