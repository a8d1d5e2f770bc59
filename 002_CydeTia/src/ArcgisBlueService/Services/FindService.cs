/*
 * Searches the configured layers for features whose string fields equal or contain a given text,
 * and reports which field matched. Find first calls _validateAndParse, which narrows the layer
 * list and settles the search fields. For each layer it then opens a session, adds an OR of
 * per-field restrictions built by _createDisjunction, and turns the rows into identify results.
 * Once every layer has been queried, _generateFoundFieldName rewraps each result as a FindResult
 * and fills in its foundFieldName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NHibernate;
using CydeTia.Models;
using CydeTia.Configs;
using CydeTia.Adapters;
using System.Data;
using CydeTia.Models.AdminViewModels;
using NHibernate.Criterion;
using NHibernate.Spatial.Criterion;
using CydeTia.Helpers;

namespace CydeTia.Services
{
    class FindService
    {
        internal IdentifyResponse Find(FindParameters parameters, ServiceConfig serviceConfig)
        {
            string searchText;
            List<string> searchFields;
            var layers = serviceConfig.LayerConfigs;
            // layers starts as the configured list and is replaced by the subset named in
            // parameters.layers; the configuration's own list is left as it was.
            _validateAndParse(parameters, out searchText, ref layers, out searchFields);
            var response = new IdentifyResponse();

            foreach (var layer in layers)
            {
                var session = new DynamicSessionHelper();
                var session0 = session.Session(layer);
                var query = session.CreateCustomCriteria(layer, session0);

                var disjunction = Restrictions.Disjunction();
                _createDisjunction(parameters, searchText, searchFields, layer, disjunction);
                query.Add(disjunction);

                // Zero means no limit. The limit applies per layer, so two layers capped at 1000
                // can return up to 2000 results.
                if (serviceConfig.MaxRecordCount != 0)
                {
                    query = query.SetMaxResults(serviceConfig.MaxRecordCount);
                };

                IList results = query.List();
                
                // List() has already materialized the rows, so the session can be disposed before
                // they are converted.
                session.Dispose();

                foreach (var result in results)
                {
                    var identifyResult = App.Identify.IdentifyResultFactory.BuildIdentifyResult((Hashtable)result, layer, parameters.returnGeometry, parameters.ResponseFormat);

                    response.results.Add(identifyResult);
                }
            }

            _generateFoundFieldName(ref response, searchFields, searchText, parameters.contains);

            return response;
        }

        /// <summary>
        /// Builds a new response instead of editing the old one. foundFieldName is set to the first
        /// searched attribute, in the attributes' enumeration order, whose string value matches. It
        /// stays unset when only non-string values match.
        /// </summary>
        private void _generateFoundFieldName(ref IdentifyResponse response, List<string> searchFields, string searchText, Boolean isContain)
        {
            var finalResponse = new IdentifyResponse();

            foreach (var result in response.results)
            {
                var findResult = new FindResult
                {
                    attributes = result.attributes,
                    displayFieldName = result.displayFieldName,
                    geometry= result.geometry,
                    geometryType = result.geometryType,
                    layerId = result.layerId,
                    layerName = result.layerName,
                    value = result.value
                };

                foreach (var nkey in findResult.attributes.Keys)
                {
                    var key = (string)nkey;
                    if (searchFields.Contains(key))
                    {
                        var value = findResult.attributes[nkey];

                        if (value?.GetType() == typeof(string))
                        {
                            string stringValue = (string)value;
                            // Contains mode ignores case, but exact mode needs a case-sensitive
                            // match, so searchText "Main" finds "MAIN ST" only in contains mode.
                            if ((isContain && stringValue.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1) ||
                                (!isContain && searchText == stringValue))
                            {
                                findResult.foundFieldName = key;
                                break;
                            }
                        }
                    }
                }

                finalResponse.results.Add(findResult);
            }

            response = finalResponse;
        }

        /// <summary>
        /// Adds one restriction for each search field that this layer has with a string type: LIKE
        /// %text% in contains mode, equality otherwise. Other fields are skipped, because the field
        /// list may come from other layers.
        /// </summary>
        private void _createDisjunction(FindParameters parameters, string searchText, List<string> searchFields, LayerConfig layer, Disjunction disjunction)
        {
            foreach (var searchField in searchFields)
            {
                var field = layer.Fields.FirstOrDefault(f => f.Name == searchField);
                if (field != null && field.Type == Models.Field.FieldType.String)
                {
                    if (parameters.contains)
                    {
                        disjunction.Add(Restrictions.Like(searchField, string.Format("%{0}%", searchText)));
                    }
                    else
                    {
                        disjunction.Add(Restrictions.Eq(searchField, searchText));
                    }
                }
            }
        }
            
        private void _validateAndParse(FindParameters parameters, out string searchText, ref List<LayerConfig> layers, out List<string> searchFields)
        {
            if (string.IsNullOrEmpty(parameters.searchText))
            {
                throw new CustomException("Search text is required");
            }

            // Trimming comes after the empty check, so a text of only spaces passes and becomes
            // empty.
            searchText = parameters.searchText.Trim();

            // Each comma-separated id must parse as an integer, or Int32.Parse throws. Ids are
            // matched against UIId, and ids with no matching layer are dropped.
            var layerIds = parameters.layers.Split(',').Select(l => Int32.Parse(l.Trim())).ToList();
            layers = layers.Where(l => layerIds.Contains(l.UIId)).ToList();

            searchFields = new List<string>();
            if (string.IsNullOrEmpty(parameters.searchFields))
            {
                // With no fields given, every field name of the selected layers is searched;
                // _createDisjunction later skips the non-string ones.
                searchFields = layers.SelectMany(l => l.Fields).Select(f => f.Name).ToList();
            }
            else
            {
                searchFields = parameters.searchFields.Split(',').Select(f => f.Trim()).ToList();
            }
            
        }
    }
}
