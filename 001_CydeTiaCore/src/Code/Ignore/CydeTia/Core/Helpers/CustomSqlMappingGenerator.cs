/*
 * Tailors the mapping generator that CustomMappingGenerator provides. Each generated id element
 * gets a native generator, and the generated mapping text is returned without further cleanup.
 */
using NMG.Core;
using NMG.Core.Domain;

using System;
using System.ComponentModel;
using System.Xml;
using Licensing2;
using System.Web;
using CydeTia.Models.AccountViewModels;
using CydeTia.Core.Shared;
using CydeTia.Helpers.CustomNMG;


namespace CydeTia.Helpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class CustomSqlMappingGenerator : CustomMappingGenerator
    {
        static CustomSqlMappingGenerator()
        {
            LicenseManager.Validate(typeof(CustomSqlMappingGenerator));
        }

        public CustomSqlMappingGenerator(ApplicationPreferences applicationPreferences, Table table) : 
            base(applicationPreferences,table) { }

        protected override void AddIdGenerator(XmlDocument xmldoc, XmlElement idElement)
        {
            // Writes a generator element with class "native", which lets NHibernate pick identity,
            // sequence or hilo to suit the database dialect.
            XmlElement generatorElement = xmldoc.CreateElement("generator");
            generatorElement.SetAttribute("class", "native");
            idElement.AppendChild(generatorElement);
        }

        protected override String CleanupGeneratedFile(String generatedContent)
        {
            // Returns the text unchanged, so no post-processing is applied.
            return generatedContent;
        }
    }
}
