/*
 * Stores and edits the field settings of map layers as NHibernate dynamic-map rows: each row is a
 * Hashtable saved under the Field entity name and turned into a Field object through
 * HashtableAdapter. UpdateField is the central path. It checks the display-field rule first, then
 * copies each client setting onto its stored row. It then pushes the included fields into the
 * layer metadata and regenerates the layer's XML mapping from that metadata. All work runs on the
 * per-request session from ContextPerRequest, and each write path ends with a Flush.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Core.resources;
using CydeTia.Helpers;
using CydeTia.Models.AdminViewModels;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Helpers;

namespace CydeTia.Services
{
    public class FieldService
    {
        private readonly HashtableAdapter _hashtableAdapter = new HashtableAdapter();
        private readonly MappingGeneraterHelper _mappingGeneraterHelper = new MappingGeneraterHelper();

        private Field _field = new Field();
        private Layer _layer = new Layer();

        #region Public methods
        /// <summary>
        /// Saves every field and writes the generated key back into the passed objects, so the
        /// caller gets the same list with Ids filled in; only one Flush runs, after all saves.
        /// </summary>
        public List<Field> InsertFields(List<Field> fields)
        {
            foreach (var field in fields)
            {
                var fieldHashtable = _hashtableAdapter.ObjectToHashtable(field);
                (ContextPerRequest.GetCurrentSession()).Save(Constants.TablesNames.Field, fieldHashtable);
                // Save fills the "ID" entry of the Hashtable with the new key; the cast expects
                // that key to be an int.
                field.Id = (int)fieldHashtable["ID"];
            }
            (ContextPerRequest.GetCurrentSession()).Flush();
            return fields;
        }

        /// <summary>
        /// Returns only rows of the given layer whose deleted flag is 0, with their domains
        /// decoded.
        /// </summary>
        public List<Field> GetFields(int layerId)
        {
            var list = (ContextPerRequest.GetCurrentSession()).CreateCriteria(Constants.TablesNames.Field)
                                                                 .Add(Restrictions.Eq("deleted", 0))
                                                                 .Add(Restrictions.Eq("layerId", layerId))
                                                                 .List<Hashtable>()
                                                                 .ToList();
            return TableToFieldExtended(list);
        }

        /// <summary>
        /// With includedOnly true, only fields marked isIncluded are returned, across all layers.
        /// </summary>
        internal List<Field> LoadFields(bool includedOnly = false)
        {
            var criteria = (ContextPerRequest.GetCurrentSession()).CreateCriteria(Constants.TablesNames.Field)
                                                                    .Add(Restrictions.Eq("deleted", 0));
            if (includedOnly)
            {
                criteria.Add(Restrictions.Eq("isIncluded", true));
            }
            var list = criteria.List<Hashtable>().ToList();
            return TableToFieldExtended(list);
        }

        /// <summary>
        /// Every stored, not-deleted row of the layer must match exactly one entry in fields by Id,
        /// or Single throws; entries with no stored row are ignored.
        /// </summary>
        public List<Field> UpdateField(List<Field> fields, int layerId)
        {
            // Runs before any row is touched, so a failed display-field rule leaves the database
            // unchanged.
            ValidateDisplayField(fields);

            IList list = (ContextPerRequest.GetCurrentSession()).CreateCriteria(Constants.TablesNames.Field)
                                                                            .Add(Restrictions.Eq("layerId", layerId))
                                                                            .Add(Restrictions.Eq("deleted", 0))
                                                                            .List();
            if (list.Count == 0)
            {
                throw new CustomException(string.Format(Messages.FieldService_UpdateField_Not_found_fields_config_for_layer__0__in_database, layerId));
            }
            var includedFields = new List<Hashtable>();
            foreach (Hashtable currField in list)
            {
                var isIncluded = (bool)currField["isIncluded"];
                var isDisplay = (bool)currField["isDisplay"];

                var id = (int)currField["ID"];
                var fieldConfig = fields.Single(f => f.Id == id);
                currField["ctx"] = fieldConfig.Alias;
                currField["isIncluded"] = fieldConfig.IsIncluded;
                currField["isEditable"] = fieldConfig.IsEditable;
                currField["isDisplay"] = fieldConfig.IsDisplay;
                currField["json_domain"] = fieldConfig.JsonDomain;

                (ContextPerRequest.GetCurrentSession()).Save(Constants.TablesNames.Field, currField);

                if (fieldConfig.IsIncluded)
                {
                    includedFields.Add(currField);
                }
            }
            (ContextPerRequest.GetCurrentSession()).Flush();
            // Only the included rows go into the layer metadata, so excluded fields drop out of
            // the regenerated mapping.
            var confFields = TableToFieldExtended(includedFields);

            //Save Config in Database
            MetaDataConfigHelper.UpdateLayerFields(layerId, confFields);

            //Generate xml mapping
            var layerConfig = MetaDataConfigHelper.FindLayerById(layerId, false);
            // Reads the layer config that UpdateLayerFields has just written, so the mapping
            // reflects the new field settings.
            UpdateLayerMapping(layerId, layerConfig);
            ContextPerRequest.DisposeDbContextPerRequest();

            // The passed fields carry only JsonDomain, so Domain is rebuilt here before they are
            // returned to the caller.
            foreach (Field field in fields)
            {
                DeserializeJsonDomain(field);
            }

            return fields;
        }
        /// <summary>
        /// Removes every row for the layer, including rows already flagged as deleted, then flushes
        /// once.
        /// </summary>
        public void DeleteField(int layerId)
        {
            var fields = (ContextPerRequest.GetCurrentSession()).CreateCriteria(Constants.TablesNames.Field)
                .Add(Restrictions.Eq("layerId", layerId)).List();

            foreach (var field in fields)
            {
                (ContextPerRequest.GetCurrentSession()).Delete(Constants.TablesNames.Field, field);
            }
            (ContextPerRequest.GetCurrentSession()).Flush();
        }

        #endregion
        #region Private methods

        private List<Field> TableToFieldExtended(List<Hashtable> listTableFields)
        {
            var fields = new List<Field>();
            foreach (Hashtable h in listTableFields)
            {
                var field = _hashtableAdapter.HashtableToObject<Field>(h);
                DeserializeJsonDomain(field);
                fields.Add(field);
            }
            return fields;
        }

        private static void DeserializeJsonDomain(Field field)
        {
            // A null JsonDomain becomes an EmptyDomainValue placeholder; otherwise Json.Decode
            // turns the JSON text into a dynamic object.
            field.Domain = field.JsonDomain == null ? new EmptyDomainValue() : (object)Json.Decode(field.JsonDomain);
        }

        /// <summary>
        /// Stores the generated mapping both in the layer row's xml_mapping column and on the
        /// in-memory layerConfig, so the caller's config matches the database.
        /// </summary>
        private void UpdateLayerMapping(int layerId, LayerConfig layerConfig)
        {
            var table = Adapter.ConvertLayerConfigToTable(layerConfig);
            var mapping = new CustomSqlMappingGenerator(_mappingGeneraterHelper.CreateApplicationPreferences(string.Empty, table), table);
            string dependentTablesMapping;
            var kml = mapping.GenerateMapping(layerConfig.ServiceId, out dependentTablesMapping, true, true, false, null, true);

            // Expects a not-deleted layer row with this ID; if there is none, indexing the empty
            // list throws.
            var hashtableLayer = (Hashtable)(ContextPerRequest.GetCurrentSession()).CreateCriteria(Constants.TablesNames.Layer)
                .Add(Restrictions.Eq("ID", layerId))
                .Add(Restrictions.Eq("deleted", 0)).List()[0];
            hashtableLayer["xml_mapping"] = kml;
            (ContextPerRequest.GetCurrentSession()).Save(Constants.TablesNames.Layer, hashtableLayer);
            (ContextPerRequest.GetCurrentSession()).Flush();

            layerConfig.XmlMapping = kml;
        }
        /// <summary>
        /// Exactly one field must have IsDisplay set, and it must also be included; for example,
        /// two display fields raise the "only 1" message, and one display field that is not
        /// included raises the last one.
        /// </summary>
        private static void ValidateDisplayField(List<Field> fields)
        {
            var displayFields = fields.Where(f => f.IsDisplay).ToList();
            if (displayFields.Count == 0)
            {
                throw new CustomException(Messages.FieldService__validateDisplayField_Must_have_display_field_in_a_table_);
            }
            if (displayFields.Count > 1)
            {
                throw new CustomException(Messages.FieldService__validateDisplayField_Only_allow_1_display_field_in_a_table_);
            }
            if (!displayFields[0].IsIncluded)
            {
                throw new CustomException(Messages.FieldService__validateDisplayField_Display_field_must_be_an_included_field_);
            }
        }

        #endregion
    }
}
