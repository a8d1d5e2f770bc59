/*
 * NHibernate XML mapping generator for a table that gives ids an identity generator and returns
 * the generated content unchanged instead of running the base cleanup.
 */
using System.Data.SqlClient;
using System.Xml;
using NMG.Core;
using NMG.Core.Domain;
using NMG.Core.Generator;

namespace CydeTia.Helpers
{
    class CustomSqlMappingGenerator : CustomMappingGenerator
    {

        internal CustomSqlMappingGenerator(ApplicationPreferences applicationPreferences, Table table) : base(applicationPreferences, table)
        {
        }

        protected override void AddIdGenerator(XmlDocument xmldoc, XmlElement idElement)
        {
            // Emits a generator element with class "identity" inside the id element, so the
            // database assigns key values on insert.
            XmlElement genElement = xmldoc.CreateElement("generator");
            genElement.SetAttribute("class", "identity");

            idElement.AppendChild(genElement);
        }

        protected override string CleanupGeneratedFile(string generatedContent)
        {
            return generatedContent;
        }
    }
}
