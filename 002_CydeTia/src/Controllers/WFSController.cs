/*
 * Produces three kinds of XML output for a service's layers. The first is a document built from a
 * template file, with one entry per configured layer. The second is a feature collection filled
 * from an NHibernate criteria query and serialized into a memory stream. The third is an XmlSchema
 * describing one layer's fields plus a geometry element, whose type name comes from
 * GetGeometrySchemaType. The static constructor checks the class's license before any of this can
 * run.
 */
using CydeTia.Configs;
using CydeTia.MyWFS;
using DataSessions;
using Localization;
using NHibernate;
using ServiceLayerManagement;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FeatureData
{
    [System.ComponentModel.LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    internal class FeatureResponseBuilder
    {
        /// <summary>
        /// Runs once, before the type is first used. LicenseManager.Validate throws a
        /// LicenseException when the provider grants no license, so no member of the class can be
        /// reached without one.
        /// </summary>
        static FeatureResponseBuilder()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(FeatureResponseBuilder));
        }

        /// <summary>
        /// Reads a template file from a server-mapped folder and returns the filled text as UTF-8
        /// bytes. It relies on HttpContext.Current, so it can only run inside a web request.
        /// </summary>
        internal MemoryStream BuildLayerTemplateStream(string serviceUrl, ServiceConfig service)
        {
            // The suffix is appended before substitution, so every placeholder gets the extended
            // URL.
            serviceUrl += StringResources.GetString2(8772);
            FileStream templateFile = new FileStream(Path.Combine(HttpContext.Current.Server.MapPath(StringResources.GetString2(23362)), StringResources.GetString2(23386)), FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(templateFile);
            string content = reader.ReadToEnd();
            reader.Close();
            templateFile.Close();
            // String.Replace swaps every occurrence of the placeholder, not just the first.
            content = content.Replace(StringResources.GetString2(23428), serviceUrl);
            string layerTemplate = StringResources.GetString2(23446);
            string layers = "";
            foreach (LayerConfig layer in service.LayerConfigs)
            {
                // Each layer adds one copy of the layer template with its name substituted. With
                // no layers, the placeholder below is replaced by an empty string.
                layers += layerTemplate.Replace(StringResources.GetString2(25232), layer.Name);
            }
            content = content.Replace(StringResources.GetString2(25262), layers);
            // The stream wraps the byte array with its position at 0, ready to read.
            return ToStream(content);
        }

        internal MemoryStream WriteFeatureCollection(string baseUrl, string owner, LayerConfig layer, string serviceName, GetFeatureType request)
        {
            ServiceLayerHelpers.GetServiceConfig(owner, serviceName, StringResources.GetString2(12554));
            SessionProvider sessionProvider = new SessionProvider();
            ISession session = sessionProvider.OpenCatalogSession(layer);
            ICriteria criteria = sessionProvider.CreateLayerCriteria(layer, session);
            // Only the first query in the request restricts the criteria, and the same query later
            // shapes each feature.
            GetFeatureQuery.Restrict(criteria, request.Query[0], layer, session.SessionFactory);
            FeatureCollectionType collection = null;
            MemoryStream stream;
            // A hits request counts matching identifiers through a projection and loads no rows.
            // In that case schemaLocation stays unset and featureMember stays empty.
            if (request.resultType == ResultTypeType.hits)
            {
                int count = criteria.SetProjection(NHibernate.Criterion.Projections.Count(NHibernate.Criterion.Projections.Id())).UniqueResult<int>();
                collection = new FeatureCollectionType();
                collection.numberOfFeatures = count.ToString();
            }
            else
            {
                collection = new FeatureCollectionType();
                collection.schemaLocation = string.Format(StringResources.GetString2(25298), baseUrl, owner, serviceName);
                if (request.maxFeatures != null)
                {
                    // maxFeatures is text, and int.Parse throws FormatException on non-numeric
                    // input. The limit is applied before the count below, so with a limit of 10
                    // and 50 matches, numberOfFeatures reports 10.
                    criteria.SetMaxResults(int.Parse(request.maxFeatures));
                }
                IList results = criteria.List();
                collection.numberOfFeatures = results.Count.ToString();
                foreach (object result in results)
                {
                    // Each row is cast to Hashtable, so a row of any other type throws
                    // InvalidCastException.
                    collection.featureMember.Add(new FeaturePropertyType() { remoteSchema = layer.Name, Any = GetFeatureQuery.ToFeature((Hashtable)result, layer, request.Query[0]) });
                }
            }
            XmlSerializer serializer = new XmlSerializer(typeof(FeatureCollectionType), string.Empty);
            stream = new MemoryStream();
            serializer.Serialize(stream, collection);
            // After Serialize, the position sits at the end of the written data, unlike ToStream.
            // A reader must seek back to 0 first.
            return stream;
        }

        public CydeTia.Models.QueryParameters CreateQueryParameters(GetFeatureType request)
        {
            CydeTia.Models.QueryParameters parameters = new CydeTia.Models.QueryParameters();
            parameters.WhereClause = StringResources.GetString2(25472);
            return null;
        }

        private MemoryStream ToStream(string content)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(content));
        }

        /// <summary>
        /// Builds one global element named after the layer, typed by a complex type whose name is
        /// the layer name plus a resource suffix. That type extends a base type through complex
        /// content, and its sequence holds the field elements and then the geometry element.
        /// </summary>
        internal XmlSchema BuildFeatureSchema(LayerConfig layer)
        {
            XmlSchema schema = new XmlSchema();
            schema.Version = StringResources.GetString2(25482);
            schema.Namespaces.Add("", StringResources.GetString2(25496));
            schema.Namespaces.Add("", StringResources.GetString2(25558));
            schema.Namespaces.Add(StringResources.GetString2(25472), StringResources.GetString2(25620));
            schema.Namespaces.Add(StringResources.GetString2(25676), StringResources.GetString2(25690));
            schema.Namespaces.Add(StringResources.GetString2(25750), StringResources.GetString2(25764));
            schema.TargetNamespace = StringResources.GetString2(25558);
            schema.ElementFormDefault = XmlSchemaForm.Qualified;
            XmlSchemaImport schemaImport = new XmlSchemaImport();
            // The import is added before its properties are set. The collection holds the same
            // object, so the later assignments still take effect.
            schema.Includes.Add(schemaImport);
            schemaImport.Namespace = StringResources.GetString2(25620);
            schemaImport.SchemaLocation = StringResources.GetString2(25824);
            schemaImport = new XmlSchemaImport();
            schema.Includes.Add(schemaImport);
            schemaImport.Namespace = StringResources.GetString2(25690);
            schemaImport.SchemaLocation = StringResources.GetString2(25926);
            XmlSchemaElement element = null;
            XmlSchemaComplexType complexType = null;
            XmlSchemaComplexContent complexContent = null;
            XmlSchemaComplexContentExtension extension = null;
            XmlSchemaSequence sequence = null;
            string geometryTypeName = string.Empty;
            string typeName = string.Empty;
            element = new XmlSchemaElement();
            schema.Items.Add(element);
            element.Name = layer.Name;
            typeName = layer.Name + StringResources.GetString2(20536);
            element.SchemaTypeName = new XmlQualifiedName(typeName, StringResources.GetString2(25558));
            element.SubstitutionGroup = new XmlQualifiedName(StringResources.GetString2(26090), StringResources.GetString2(25620));
            complexType = new XmlSchemaComplexType();
            schema.Items.Add(complexType);
            complexType.Name = typeName;
            complexContent = new XmlSchemaComplexContent();
            complexType.ContentModel = complexContent;
            extension = new XmlSchemaComplexContentExtension();
            complexContent.Content = extension;
            extension.BaseTypeName = new XmlQualifiedName(StringResources.GetString2(26110), StringResources.GetString2(25620));
            sequence = new XmlSchemaSequence();
            extension.Particle = sequence;
            XmlSchemaSimpleType simpleType = null;
            foreach (CydeTia.Models.AdminViewModels.Field field in layer.Fields)
            {
                element = new XmlSchemaElement();
                sequence.Items.Add(element);
                element.Name = field.Name;
                // A nullable field may be omitted (MinOccurs 0); any other field must appear once.
                // MaxOccurs keeps its default of 1.
                element.MinOccurs = field.IsNullable ? 0 : 1;
                simpleType = new XmlSchemaSimpleType();
                element.SchemaType = simpleType;
                XmlSchemaSimpleTypeRestriction restriction = new XmlSchemaSimpleTypeRestriction();
                // Every field is declared as a restriction of xs:string, whatever the field's own
                // type.
                restriction.BaseTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
                simpleType.Content = restriction;
            }
            element = new XmlSchemaElement();
            sequence.Items.Add(element);
            element.Name = StringResources.GetString2(26152);
            geometryTypeName = GetGeometrySchemaType(layer.GeometryType);
            element.SchemaTypeName = new XmlQualifiedName(geometryTypeName, StringResources.GetString2(25620));
            // The geometry element is always optional and always placed after all field elements.
            element.MinOccurs = decimal.Zero;
            return schema;
        }

        /// <summary>
        /// Compares the input against three resource strings in order. Any other value, including
        /// null, which == compares without throwing, falls through to the default type name.
        /// </summary>
        public string GetGeometrySchemaType(string geometryType)
        {
            string schemaType;
            if (geometryType == StringResources.GetString2(26176))
            {
                schemaType = StringResources.GetString2(26300);
            }
            else if (geometryType == StringResources.GetString2(26214))
            {
                schemaType = StringResources.GetString2(26338);
            }
            else if (geometryType == StringResources.GetString2(26258))
            {
                schemaType = StringResources.GetString2(26376);
            }
            else
            {
                schemaType = StringResources.GetString2(26418);
            }
            return schemaType;
        }
    }
}
