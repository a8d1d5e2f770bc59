#region Using Directives

using System.IO;
using System.Web;
using CydeTia.Configs;
using CydeTia.MyWFS;
using System.Text;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using CydeTia.Helpers;
using CydeTia.Models;
using DataAccess;
using NHibernate;
using NHibernate.Criterion;
using System.Xml.Serialization;
using System.Collections;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;

#endregion

namespace CydeTia.Services
{
    /// <summary>
    /// WFS service layer that handles all the wfs requests
    /// </summary>
    [System.ComponentModel.LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    public class WfsService
    {
        /// <summary>
        /// Gets the WFS capabilities document
        /// </summary>
        /// <param name="currentUrl">The current url that is hitting the wfs service</param>
        /// <param name="serviceConfig">The serviceConfig that is having the WFS call made</param>
        public MemoryStream GetCapabilities(string currentUrl, ServiceConfig serviceConfig)
        {
            // Gets the text for the WFS capabilities doc
            // The text file contains the top and bottom of the capabilities doc, where top is all the listed operations,
            // and the bottom is the format of the polygons. This is a very static document and everything dynamic is put into the 
            // text file
            currentUrl += "?";
            var fileStream = new FileStream(Path.Combine(HttpContext.Current.Server.MapPath(@"~\Content"), @"wfsCapsHeader.txt"), FileMode.Open, FileAccess.Read);
            var streamReader = new StreamReader(fileStream);
            string wfsCapabilities = streamReader.ReadToEnd();
            streamReader.Close();
            fileStream.Close();

            wfsCapabilities = wfsCapabilities.Replace("{redirectUrl}", currentUrl);

            string addString = @"<wfs:FeatureType><wfs:Name>{0}</wfs:Name><wfs:Title>{0}</wfs:Title><wfs:DefaultSRS>urn:x-ogc:def:crs:EPSG:4269</wfs:DefaultSRS><ows:WGS84BoundingBox><ows:LowerCorner>-180 -90</ows:LowerCorner><ows:UpperCorner>180 90</ows:UpperCorner></ows:WGS84BoundingBox></wfs:FeatureType>";
            string ftList = string.Empty;

            foreach (LayerConfig layer in serviceConfig.LayerConfigs)
            {
                ftList += addString.Replace("{0}", layer.Name);
            }

            wfsCapabilities = wfsCapabilities.Replace("{featureTypes}", ftList);

            return GetClientXMLResponse(wfsCapabilities);
        }

        /// <summary>
        /// Gets the features for the given request params
        /// </summary>
        /// <param name="url">The url that the service is being accessed with</param>
        /// <param name="folder">The folder/workspace that the service is in</param>
        /// <param name="layerConfig">The layer configuration of the layer that is being accessed</param>
        /// <param name="serviceName">The name of the service that is being accessed</param>
        /// <param name="request">The GetFeatureType parameters from the request</param>
        public MemoryStream GetFeatures(string url, string folder, LayerConfig layerConfig, string serviceName, GetFeatureType request)
        {
            SessionManager sessionManager = new SessionManager();
            ISession session = sessionManager.OpenSessionForLayer(layerConfig);
            var defaultQueryCriteria = sessionManager.CreateLayerCriteria(layerConfig, session);
            FeatureCollectionType fct;
            if (request.resultType == ResultTypeType.hits)
            {
                // request for count
                int count = defaultQueryCriteria
                    .SetProjection(Projections.Count(Projections.Id())).UniqueResult<int>();

                fct = new FeatureCollectionType() { numberOfFeatures = count.ToString() };
            }
            else
            {
                fct = new FeatureCollectionType()
                {
                    schemaLocation = url + @"\" + folder + @"\" + serviceName + @"?" + "REQUEST=DescribeFeatureType"
                };

                if (request.maxFeatures != null)
                {
                    defaultQueryCriteria.SetMaxResults(int.Parse(request.maxFeatures));
                }

                IList features = defaultQueryCriteria.List();

                fct.numberOfFeatures = features.Count.ToString();

                foreach (var featureItem in features)
                {
                    fct.featureMember.Add(new FeaturePropertyType() { remoteSchema = layerConfig.Name, Any = FeatureData.GetFeatureQuery.ToFeature((Hashtable)featureItem, layerConfig, request.Query[0]) });
                }
            }

            XmlSerializer serializer =
                new XmlSerializer(typeof(FeatureCollectionType), string.Empty);
            MemoryStream stream = new MemoryStream();
            serializer.Serialize(stream, fct);
            return stream;
        }

        /// <summary>
        /// Translates a WFS query into a standard service query for doing attribute search
        /// </summary>
        /// <param name="wfsQuery">The WFS query request</param>
        /// <returns>Returns a QueryParameters object for the query</returns>
        public QueryParameters TranslateWfsQuery(GetFeatureType wfsQuery)
        {
            QueryParameters query = new QueryParameters();
            query.f = "wfs";

            return null;
        }

        /// <summary>
        /// Gets the client XML response
        /// </summary>
        /// <param name="filterXml">The filter XML.</param>
        /// <returns>Returns a stream reader object</returns>
        private MemoryStream GetClientXMLResponse(string filterXml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(filterXml));
        }

        /// <summary>
        /// Gets the feature schema for the corresponding layer configuration (table)
        /// </summary>
        /// <param name="layerConfig">The layer configuration</param>
        public XmlSchema GetFeatureSchema(LayerConfig layerConfig)
        {
            XmlSchema schema = new XmlSchema() { Version = "1.0.0" };
            schema.Namespaces.Add("", "http://www.w3.org/2001/XMLSchema");
            schema.Namespaces.Add("", "http://mycompany.com/mynamespace");
            schema.Namespaces.Add("wfs", Namespaces.WFS_NAMESPACE);
            schema.Namespaces.Add("gml", Namespaces.GML_NAMESPACE);
            schema.Namespaces.Add("ogc", Namespaces.OGC_NAMESPACE);
            schema.TargetNamespace = "http://mycompany.com/mynamespace";
            schema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaImport import = new XmlSchemaImport();
            schema.Includes.Add(import);
            import.Namespace = Namespaces.WFS_NAMESPACE;
            import.SchemaLocation = "http://schemas.opengis.net/wfs/1.0.0/wfs.xsd";

            import = new XmlSchemaImport();
            schema.Includes.Add(import);
            import.Namespace = Namespaces.GML_NAMESPACE;
            import.SchemaLocation = "http://schemas.opengis.net/gml/2.1.2/feature.xsd";

            XmlSchemaComplexContent complexContent = null;
            XmlSchemaComplexContentExtension complexContentExtension = null;
            XmlSchemaSequence complexContentExtensionSequence = null;

            XmlSchemaElement element = new XmlSchemaElement();
            schema.Items.Add(element);
            element.Name = layerConfig.Name;
            string complexTypeName = layerConfig.Name + "_Type";
            element.SchemaTypeName = new XmlQualifiedName(complexTypeName,
                "http://mycompany.com/mynamespace");
            element.SubstitutionGroup = new XmlQualifiedName("_Feature",
                Namespaces.GML_NAMESPACE);
            {

                // Create the complex type.
                XmlSchemaComplexType complexType = new XmlSchemaComplexType();
                schema.Items.Add(complexType);
                complexType.Name = complexTypeName;
                {

                    // Create complexContent.
                    complexContent = new XmlSchemaComplexContent();
                    complexType.ContentModel = complexContent;
                    {

                        // Create complexContent extension.
                        complexContentExtension = new XmlSchemaComplexContentExtension();
                        complexContent.Content = complexContentExtension;
                        complexContentExtension.BaseTypeName = new XmlQualifiedName("AbstractFeatureType",
                            Namespaces.GML_NAMESPACE);
                        {

                            // Create sequence.
                            complexContentExtensionSequence = new XmlSchemaSequence();
                            complexContentExtension.Particle = complexContentExtensionSequence;
                            {
                                for (int index = 0; index < layerConfig.Fields.Count; index++)
                                {

                                    Field fieldConfig = layerConfig.Fields[index];
                                    // attributes

                                    element = new XmlSchemaElement();
                                    complexContentExtensionSequence.Items.Add(element);
                                    element.Name = fieldConfig.Name;
                                    element.MinOccurs = fieldConfig.IsNullable ? 0 : 1;
                                    {
                                        XmlSchemaSimpleType stringSimpleType = new XmlSchemaSimpleType();

                                        element.SchemaType = stringSimpleType;
                                        {
                                            var simpleTypeRestriction = new XmlSchemaSimpleTypeRestriction();
                                            simpleTypeRestriction.BaseTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");

                                            stringSimpleType.Content = simpleTypeRestriction;
                                        }
                                    }
                                }
                                // add shape field
                                element = new XmlSchemaElement();
                                complexContentExtensionSequence.Items.Add(element);
                                element.Name = "shape";
                                string geomType = GetGmlSfGeometricPropertyType(layerConfig.GeometryType);
                                element.SchemaTypeName = new XmlQualifiedName(geomType,
                                    Namespaces.GML_NAMESPACE);
                                element.MinOccurs = 0;
                            }
                        }
                    }
                }
            }

            return schema;
        }

        public string GetGmlSfGeometricPropertyType(string geomType)
        {
            string propType;

            switch (geomType)
            {
                case "polygon":
                    propType = GmlSfSchemas.PolygonPropertyType;
                    break;
                case "multipolygon":
                    propType = GmlSfSchemas.MultiPolygonPropertyType;
                    break;
                case "linestring":
                    propType = GmlSfSchemas.LineStringPropertyType;
                    break;
                default:
                    propType = GmlSfSchemas.PointPropertyType;
                    break;
            }

            return propType;
        }

        static WfsService()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(WfsService));
        }
    }
}
