/*
 * Runs a text search across selected layers of a service and returns the matching rows, each
 * marked with the field that matched. Identify first calls ParseSearchParameters, which narrows
 * the service's layers and fixes the list of field names. For each remaining layer it opens a
 * session, ORs together one condition per string field, caps the row count and converts each row
 * into a result. MarkFoundFields then rebuilds every result as a FindResult and records the first
 * attribute whose text matches the search text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using App.Errors;
using App.Identify;
using App.Startup2;
using CydeTia.Configs;
using CydeTia.Models;
using Licensing2;
using Localization;
using NHibernate;
using NHibernate.Criterion;

namespace IdentifySearch
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    internal class IdentifyService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSearchConditions(FindParameters parameters, string searchText, List<string> searchFields, LayerConfig layer, Disjunction conditions)
        {
            foreach (var searchField in searchFields)
            {
                CydeTia.Models.AdminViewModels.Field field = layer.Fields.FirstOrDefault(f => f.Name == searchField);
                if (field != null)
                {
                    switch (field.Type)
                    {
                        case Field.FieldType.String:
                            // Contains mode builds a LIKE pattern from a format string in the
                            // string resources; otherwise the value must equal the search text
                            // exactly.
                            if (parameters.contains)
                                conditions.Add(Restrictions.Like(searchField, string.Format(StringResources.GetString2(22728), searchText)));
                            else
                                conditions.Add(Restrictions.Eq(searchField, searchText));

                            break;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseSearchParameters(FindParameters parameters, out string searchText, ref List<LayerConfig> layers, out List<string> fieldNames)
        {
            // Null or empty text throws, but whitespace-only text passes this check and becomes ""
            // after trimming.
            if (string.IsNullOrEmpty(parameters.searchText))
            {
                throw new UnsupportedServerException(StringResources.GetString2(22742));
            }

            else
            {
                searchText = parameters.searchText.Trim();
                // layers must be a comma-separated list of integers: "1, 3" gives [1, 3], while an
                // empty entry, as in "1,,3", makes int.Parse throw FormatException. Ids that match
                // no layer UIId are dropped without error.
                List<int> layerIds = parameters.layers.Split(',').Select(l => int.Parse(l.Trim())).ToList();
                layers = layers.Where(l => layerIds.Contains(l.UIId)).ToList();
                fieldNames = new List<string>();
                // With no explicit fields, every field name of every selected layer is searched;
                // names shared by several layers appear more than once. Explicit names are
                // trimmed, so " NAME ,CODE" gives ["NAME", "CODE"].
                if (string.IsNullOrEmpty(parameters.searchFields))
                {
                    fieldNames = layers.SelectMany(l => l.Fields).Select(f => f.Name).ToList();
                }
                else
                {
                    fieldNames = parameters.searchFields.Split(',').Select(f => f.Trim()).ToList();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal IdentifyResponse Identify(FindParameters parameters, ServiceConfig service)
        {
            // A local copy of the reference is passed by ref, so the narrowed list replaces only
            // this local and service.LayerConfigs itself is not reassigned.
            List<LayerConfig> layerConfigs = service.LayerConfigs;
            ParseSearchParameters(parameters, out string searchText, ref layerConfigs, out List<string> fieldNames);
            IdentifyResponse response = new IdentifyResponse();
            foreach (LayerConfig layer in layerConfigs)
            {
                // A new session provider is used for each layer and is disposed once that layer's
                // rows have been read.
                DataSessions.SessionProvider sessionFactory = new DataSessions.SessionProvider();
                ISession session = sessionFactory.OpenCatalogSession(layer);
                ICriteria criteria = sessionFactory.CreateLayerCriteria(layer, session);
                Disjunction conditions = Restrictions.Disjunction();
                AddSearchConditions(parameters, searchText, fieldNames, layer, conditions);
                criteria.Add(conditions);
                // Zero means no cap. The cap applies to each layer separately, so three layers
                // with MaxRecordCount 100 can return up to 300 results.
                if (service.MaxRecordCount != 0)
                {
                    criteria = criteria.SetMaxResults(service.MaxRecordCount);
                }
                IList list = criteria.List();
                sessionFactory.Dispose();
                // Each row is expected to be a Hashtable; any other row type throws
                // InvalidCastException here.
                foreach (Hashtable row in list)
                {
                    IdentifyResult item = IdentifyResultFactory.BuildIdentifyResult(row, layer, parameters.returnGeometry, parameters.ResponseFormat);
                    response.results.Add(item);
                }
            }

            // Marking runs once, after all layers, using the same field list and the same contains
            // flag as the query.
            MarkFoundFields(ref response, fieldNames, searchText, parameters.contains);
            return response;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarkFoundFields(ref IdentifyResponse response, List<string> searchFields, string searchText, bool contains)
        {
            IdentifyResponse markedResponse = new IdentifyResponse();
            foreach (IdentifyResult result in response.results)
            {
                FindResult findResult = new FindResult {
                    attributes = result.attributes, displayFieldName = result.displayFieldName,
                    geometry = result.geometry, geometryType = result.geometryType,
                    layerId = result.layerId, layerName = result.layerName,
                    value = result.value
                };
                // Only the first matching attribute is recorded, and Hashtable key order is
                // unspecified. If nothing matches, foundFieldName stays unset.
                foreach (object key in findResult.attributes.Keys)
                {
                    string fieldName = (string)key;
                    if (searchFields.Contains(fieldName))
                    {
                        // Null values and non-string values are skipped.
                        if (findResult.attributes[key]?.GetType() == typeof(string))
                        {
                            string Value = (string)findResult.attributes[key];
                            // Contains mode matches case-insensitively with ordinal comparison,
                            // while exact mode uses case-sensitive ==, so "main" is found in "Main
                            // St" only in contains mode.
                            if (contains && Value.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) != -1 ||
                                !contains && searchText == Value)
                            {
                                findResult.foundFieldName = fieldName;
                                break;
                            }
                        }
                    }
                }
                markedResponse.results.Add(findResult);
            }
            // The caller's response is replaced with the new object; the FindResults share their
            // attribute tables with the original results.
            response = markedResponse;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IdentifyService()
        {
            NoOpHelper.Initialize();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static IdentifyService()
        {
            LicenseManager.Validate(typeof(IdentifyService));
        }
    }
}
