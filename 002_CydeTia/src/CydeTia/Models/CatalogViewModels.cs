/*
 * Data holders for the catalog views. They hold related features grouped under one objectId, and a
 * service or catalog paired with a ParentFolder string.
 */
using CydeTia.Configs;
using System.Collections.Generic;

namespace CydeTia.Models.CatalogViewModels
{
    public class RelatedRecordGroup
    {
        public int objectId { get; set; }
        public List<Feature> relatedRecords { get; set; }
    }

    public class ServiceViewModel
    {
        public ServiceBase ServiceBase { get; set; }
        public string ParentFolder { get; set; }
    }

    public class CatalogViewModel
    {
        public Catalog Catalog { get; set; }
        public string ParentFolder { get; set; }
        /// <summary>
        /// Service configurations carried with the catalog; this stays null unless a caller assigns
        /// it.
        /// </summary>
        public List<ServiceConfig> ServiceConfigs { get; set; }
    }
}
