using System.Collections.Generic;
using System.Linq;
using System.Xml;
using App.Errors;
using CydeTia.Sessions;
using NHibernate.Criterion;
using NMG.Core;
using NMG.Core.Domain;

namespace CydeTia.Mapping
{
    // The layer mapping generator of the main line (the twin of the older CydeTia.Helpers.CustomSqlMappingGenerator): the
    // hbm.xml of a layer's table as a dynamic-map entity, written by NMG's generator, with an identity id and the table's own
    // name as entity name (a layer's Name is both its entity and its table name). The text is what the layer keeps in
    // XmlMapping and what SessionProvider maps (OpenMappedSession with isUpdate creates the table from it).
    internal class MappingGenerator : NMG.Core.Generator.MappingGenerator
    {
        private const string MappingNamespace = "urn:nhibernate-mapping-2.2";

        internal MappingGenerator(ApplicationPreferences applicationPreferences, Table table)
            : base(applicationPreferences, table)
        {
        }

        /// <summary>The mapping of the table (entityName: the table name). isExisting: the layer is already in the catalog
        /// (else its name must be free); requiredGeometry: the table must have a geometry column; identityKeyColumnName: the
        /// column to map as id when it is not the table's primary key.</summary>
        internal string GenerateMapping(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, identityKeyColumnName);
        }

        internal string GenerateXML(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, identityKeyColumnName);
        }

        internal string GenerateMappingXml(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, identityKeyColumnName);
        }

        /// <summary>The mapping of a table; the mapping of a related table (isSource false) gets no name check.</summary>
        internal string Generate(int serviceId, out string entityName, bool includeRelationships = true, bool isSource = true,
            bool requiredGeometry = false, object joinPredicates = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isSource, requiredGeometry, null);
        }

        private string CreateMapping(out string entityName, bool isExisting, bool requiredGeometry, string identityKeyColumnName)
        {
            entityName = Table.Name;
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

        protected override void AddIdGenerator(XmlDocument xmldoc, XmlElement idElement)
        {
            XmlElement generatorElement = xmldoc.CreateElement("generator", MappingNamespace);
            generatorElement.SetAttribute("class", "identity");
            idElement.AppendChild(generatorElement);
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
