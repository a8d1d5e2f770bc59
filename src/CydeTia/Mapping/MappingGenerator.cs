using System.Xml;
using CydeTia.Helpers;
using NMG.Core;
using NMG.Core.Domain;

namespace CydeTia.Mapping
{
    // The layer mapping generator of the main line: CydeTia.Helpers.CustomMappingGenerator (the older layer's) under the
    // names its callers use, with an identity id. The text is what the layer keeps in XmlMapping and what SessionProvider
    // maps (OpenMappedSession with isUpdate creates the table from it); the entity name is the table name.
    internal class MappingGenerator : CustomMappingGenerator
    {
        internal MappingGenerator(ApplicationPreferences applicationPreferences, Table table)
            : base(applicationPreferences, table)
        {
        }

        /// <summary>The mapping of the table (entityName: the table name). isExisting: the layer is already in the catalog
        /// (else its name must be free); requiredGeometry: the table must have a geometry column; identityKeyColumnName: the
        /// column to map as id when it is not the table's primary key.</summary>
        internal new string GenerateMapping(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, null, identityKeyColumnName);
        }

        internal string GenerateXML(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, null, identityKeyColumnName);
        }

        internal string GenerateMappingXml(int serviceId, out string entityName, bool isGenerateFromTable = true, bool isExisting = false,
            bool requiredGeometry = true, string identityKeyColumnName = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, isExisting, requiredGeometry, null, identityKeyColumnName);
        }

        /// <summary>The mapping of a table already in the catalog (a layer's, or a related table of one: isSource false), with
        /// no name check; a related table's entity is named as QueryRelatedRecords reads it (its name formatted by NMG).</summary>
        internal string Generate(int serviceId, out string entityName, bool includeRelationships = true, bool isSource = true,
            bool requiredGeometry = false, object joinPredicates = null, bool isLayer = true)
        {
            return CreateMapping(out entityName, true, requiredGeometry, isSource ? null : Formatter.FormatText(Table.Name), null);
        }

        protected override void AddIdGenerator(XmlDocument xmldoc, XmlElement idElement)
        {
            XmlElement generatorElement = xmldoc.CreateElement("generator", "urn:nhibernate-mapping-2.2");
            generatorElement.SetAttribute("class", "identity");
            idElement.AppendChild(generatorElement);
        }
    }
}
