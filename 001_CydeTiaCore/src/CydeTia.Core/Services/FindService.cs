/*
 * Runs a text search over chosen layers of a service and returns matching features.
 * ValidateAndParse first trims the text, keeps only the layers named in the request and settles
 * which fields to search. Find then opens a session for each layer and ORs one restriction per
 * string field, caps the rows at MaxRecordCount and converts each row to an identify result.
 * AddSearchFieldsToResult finally rebuilds those results as FindResult objects, each recording
 * which attribute held the match.
 */
using System;
using CydeTia.Configs;
using CydeTia.Core.resources;
using CydeTia.Models;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CydeTia.Models.AdminViewModels;
using DataAccess;
using Identify;
using NHibernate.Criterion;

namespace CydeTia.Services
{
    public class FindService
    {
        #region Public Methods
        public IdentifyResponse Find(FindParameters parameters, ServiceConfig serviceConfig)
        {
            var layerConfigs = serviceConfig.LayerConfigs;
            string searchText;
            List<string> searchFields;
            ValidateAndParse(parameters, out searchText, ref layerConfigs, out searchFields);

            var identifyResponse = new IdentifyResponse();
            foreach (var layerConfig in layerConfigs)
            {
                // A new session manager per layer, because each layer config may open its own
                // session; it is disposed once the rows are listed.
                var adapter = new SessionManager();
                var session = adapter.OpenSessionForLayer(layerConfig);
                var criteria = adapter.CreateLayerCriteria(layerConfig, session);

                var disjunctionOr = Restrictions.Disjunction();
                SetupDisjunction(parameters, searchText, searchFields, layerConfig, disjunctionOr);
                criteria.Add(disjunctionOr);

                // A MaxRecordCount of 0 means no cap; otherwise the limit applies to each layer
                // separately, not to the whole response.
                if (serviceConfig.MaxRecordCount != 0)
                {
                    criteria = criteria.SetMaxResults(serviceConfig.MaxRecordCount);
                }
                var results = criteria.List();
                adapter.Dispose();

                foreach (var result in results)
                {
                    var identifyResult = ResultConverter.BuildIdentifyResult(
                        (Hashtable)result,
                        layerConfig,
                        parameters.returnGeometry,//returnGeometry
                       parameters.f);//f
                    identifyResponse.results.Add(identifyResult);
                }
            }
            AddSearchFieldsToResult(ref identifyResponse, searchFields, searchText, parameters.contains);
            return identifyResponse;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Replaces the caller's response through ref with a new one whose results are FindResult
        /// copies.
        /// </summary>
        private void AddSearchFieldsToResult(ref IdentifyResponse response, List<string> searchFields, string searchText, bool contains)
        {
            IdentifyResponse newIdentifyResponse = new IdentifyResponse();
            foreach (var result in response.results)
            {
                var newResult = new FindResult
                {
                    attributes = result.attributes,
                    displayFieldName = result.displayFieldName,
                    geometry = result.geometry,
                    geometryType = result.geometryType,
                    layerId = result.layerId,
                    layerName = result.layerName,
                    value = result.value
                };
                //find a field that match search text and searchfield
                foreach (var key in newResult.attributes.Keys)
                {
                    var fieldName = (string)key;
                    if (searchFields.Contains(fieldName))
                    {
                        var value = newResult.attributes[key];
                        if (value?.GetType() == typeof(string))
                        {
                            var sValue = (string)value;
                            // Contains mode is a case-insensitive substring test, while exact mode
                            // compares with ==, which is case-sensitive; for example, "oak"
                            // matches "Red Oak" only with contains set.
                            if ((contains && sValue.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1)
                                || (!contains && searchText == sValue))
                            {
                                // Only the first matching attribute, in the dictionary's key
                                // order, is recorded; if none matches, foundFieldName stays unset.
                                newResult.foundFieldName = fieldName;
                                break;
                            }
                        }
                    }
                }
                newIdentifyResponse.results.Add(newResult);
            }
            response = newIdentifyResponse;
        }
        private void SetupDisjunction(FindParameters parameters, string searchText, List<string> searchFields,
            LayerConfig layerConfig, Disjunction disjunctionOr)
        {
            foreach (var searchField in searchFields)
            {
                // Names not present in the layer, and fields that are not of String type, add no
                // restriction for that layer.
                var field = layerConfig.Fields.FirstOrDefault(f => f.Name == searchField);
                if (field != null && field.Type == CydeTia.Models.Field.FieldType.String)
                {
                    // For searchText "oak" with contains set this gives LIKE '%oak%'; otherwise it
                    // is an equality test.
                    disjunctionOr.Add(parameters.contains
                        ? Restrictions.Like(searchField, "%" + searchText + "%")
                        : Restrictions.Eq(searchField, searchText));
                }
            }
        }
        private void ValidateAndParse(FindParameters parameters, out string searchText, ref List<LayerConfig> layerConfigs,
            out List<string> searchFields)
        {
            // The empty check comes before Trim, so text of only spaces passes and becomes an
            // empty string.
            if (String.IsNullOrEmpty(parameters.searchText))
            {
                throw new CustomException(Messages.FindService__validateAndParse_Search_text_is_required);
            }
            searchText = parameters.searchText.Trim();
            // For layers "1, 3" this gives [1, 3]; an entry that is not a number makes int.Parse
            // throw.
            var layerIds = parameters.layers.Split(',').Select(l => int.Parse(l.Trim())).ToList();
            layerConfigs = layerConfigs.Where(l => layerIds.Contains(l.UIId)).ToList();
            searchFields = new List<string>();
            // With no searchFields given, the names of all fields of the selected layers are used,
            // so a name shared by two layers appears twice.
            searchFields = String.IsNullOrEmpty(parameters.searchFields)
                ? layerConfigs.SelectMany(l => l.Fields)
                    .Select(f => f.Name).ToList()
                : parameters.searchFields.Split(',').Select(f => f.Trim()).ToList();
        }
        #endregion
    }
}
