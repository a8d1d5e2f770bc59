/*
 * Reads and edits per-layer field settings stored as Hashtable-based "Field" rows in the
 * per-request NHibernate session. Each read converts rows back to Field objects and decodes their
 * JSON domain text into a dynamic Domain value. UpdateField validates the display field rules,
 * writes the edited flags onto the stored rows and passes the included fields to the layer's
 * metadata config. When a field's inclusion changed, it also rebuilds the layer's table and
 * regenerates the service's SQL mapping.
 */
using CydeTia.Adapters;
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using NHibernate.Criterion;
using Transaction = NHibernate.Transaction;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System;
using System.Data;

namespace CydeTia.Services
{
    class FieldService
    {
        HashtableAdapter _hashtableAdapter = new HashtableAdapter();
        MappingGeneraterHelper _mappingGeneraterHelper = new MappingGeneraterHelper();
        Field fieldColumnName = new Field();
        /// <summary>
        /// With isOnlyInclued false, all active fields are returned; true limits them further to
        /// IsIncluded ones.
        /// </summary>
        internal List<Field> ListField(bool isOnlyInclued = false)
        {
            var criteria = ContextPerRequest.Session.CreateCriteria(nameof(Field)).Add(Restrictions.Eq(nameof(fieldColumnName.State), State.Active));
            if (isOnlyInclued)
            {
                criteria.Add(Restrictions.Eq(nameof(fieldColumnName.IsIncluded), true));
            }
            var hashtableCols = criteria.List<Hashtable>().ToList();
            return _hashtableFieldsToFields(hashtableCols);
        }

        /// <summary>
        /// A null JsonDomain yields an empty object instead of null, so each field read here has a
        /// Domain to serialize.
        /// </summary>
        private static void _decodeJsonDomain(Field field)
        {
            if (field.JsonDomain != null)
                field.Domain = System.Web.Helpers.Json.Decode(field.JsonDomain);
            else
                field.Domain = new { };
        }

        /// <summary>
        /// Each key is read right after its Save, and the single Flush comes after the loop. The
        /// passed list is returned with its Ids filled in.
        /// </summary>
        internal List<Field> InsertFields(List<Field> fields)
        {
            foreach (var field in fields)
            {
                var hashtableCol = _hashtableAdapter.ObjectToHashtable(field);
                ContextPerRequest.Session.Save(nameof(Field), hashtableCol);
                field.Id = (int)hashtableCol[nameof(fieldColumnName.Id)];
            }
            ContextPerRequest.Session.Flush();
            return fields;
        }

        internal List<Field> GetFields(int layerId)
        {
            var hashtableFields= ContextPerRequest.Session.CreateCriteria(nameof(Field)).Add(Restrictions.Eq(nameof(fieldColumnName.State), State.Active)).Add(Restrictions.Eq(nameof(fieldColumnName.LayerId), layerId)).List<Hashtable>().ToList();
            return _hashtableFieldsToFields(hashtableFields);
        }

        private List<Field> _hashtableFieldsToFields(List<Hashtable> hashtableFields)
        {
            var fields = new List<Field>();
            foreach (var hashtableField in hashtableFields)
            {
                var field = _hashtableAdapter.HashtableToObject<Field>(hashtableField);
                _decodeJsonDomain(field);
                fields.Add(field);
            }
            return fields;
        }

        /// <summary>
        /// Every stored active field of the layer must appear exactly once in the request, because
        /// Single throws if an id is missing or duplicated. Only Alia, IsIncluded, IsEditable,
        /// IsDisplay and JsonDomain are copied onto the row.
        /// </summary>
        internal List<Field> UpdateField(List<Field> fields, int layerId)
        {
            _validateDisplayField(fields);
            var isFieldsChanged = false;
            var hashtableFields = ContextPerRequest.Session.CreateCriteria(nameof(Field)).Add(Restrictions.Eq(nameof(fieldColumnName.LayerId), layerId)).Add(Restrictions.Eq(nameof(fieldColumnName.State), State.Active)).List();
            if (hashtableFields.Count == 0)
                throw new CustomException(String.Format("Not found fields config for layer {0} in database", layerId));

            var hashtableIncludedFields = new List<Hashtable>();
            foreach (Hashtable hashtableField in hashtableFields)
            {
                var oldIsIncluded = (bool)hashtableField[nameof(fieldColumnName.IsIncluded)];
                var oldIsDisplay = (bool)hashtableField[nameof(fieldColumnName.IsDisplay)];
                var id = (int)hashtableField[nameof(fieldColumnName.Id)];
                var field = fields.Single(f => f.Id == id);
                hashtableField[nameof(fieldColumnName.Alia)] = field.Alia;
                hashtableField[nameof(fieldColumnName.IsIncluded)] = field.IsIncluded;
                hashtableField[nameof(fieldColumnName.IsEditable)] = field.IsEditable;
                hashtableField[nameof(fieldColumnName.IsDisplay)] = field.IsDisplay;
                hashtableField[nameof(fieldColumnName.JsonDomain)] = field.JsonDomain;
                ContextPerRequest.Session.Save(nameof(Field), hashtableField);
                // Only a change in inclusion triggers the mapping rebuild below; edits to alias,
                // editability or domain do not.
                if (oldIsIncluded != field.IsIncluded)
                    isFieldsChanged = true;
                if (field.IsIncluded)
                    hashtableIncludedFields.Add(hashtableField);
            }
            ContextPerRequest.Session.Flush();
            var innerFields = _hashtableFieldsToFields(hashtableIncludedFields);

            // The metadata receives just the included fields, rebuilt from the saved rows.
            MetaDataConfigHelper.UpdateLayerFields(layerId, innerFields);
            if (isFieldsChanged)
            {
                var layerConfig = MetaDataConfigHelper.FindLayerById(layerId);
                var table = Publishing.ServiceMapper.BuildTable(layerConfig);
                var applicationPreferences = _mappingGeneraterHelper.CreateApplicationPreferences("", table);
                var sqlMappingGenerator = new CustomSqlMappingGenerator(applicationPreferences, table);
                string errorMappingMessage;
                bool isMappingSuccess = sqlMappingGenerator.GenerateMapping(layerConfig.ServiceId, out errorMappingMessage);
                // The per-request context is disposed before the result is checked, so it is
                // released whether mapping succeeded or not.
                ContextPerRequest.DisposeDbContextPerRequest();
                if (!isMappingSuccess)
                    throw new CustomException(errorMappingMessage);
            }

            // Returns the caller's list with domains decoded, not a fresh load from the database.
            foreach (Field field in fields)
            {
                _decodeJsonDomain(field);
            }
            return fields;
        }

        /// <summary>
        /// Requires exactly one IsDisplay field, and that field must be included. For example, two
        /// display fields fail with the "Only allow 1" message, and a single display field with
        /// IsIncluded false fails with the last message.
        /// </summary>
        private static void _validateDisplayField(List<Field> fields)
        {
            var displayFields = fields.Where(f => f.IsDisplay).ToList();
            if (displayFields.Count == 0)
                throw new CustomException("Must have display field in a table!");
            if (displayFields.Count > 1)
                throw new CustomException("Only allow 1 display field in a table!");
            if (displayFields[0].IsIncluded == false)
                throw new CustomException("Display field must be an included field!");
        }
    }
}
