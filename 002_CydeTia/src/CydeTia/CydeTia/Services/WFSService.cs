/*
 * Builds WFS responses for the configured layers: a capabilities document filled in from a
 * template file, feature collections read through NHibernate and serialized as XML, and an XML
 * Schema describing one layer's fields and geometry. GetCapabilities reads
 * App_Data/WFSCapabilities.xml and adds one FeatureType block per layer. GetFeatures opens a
 * session for the layer through DynamicSessionHelper. For a hits request it only counts rows;
 * otherwise it lists the rows and converts each one with ToFeature. GetFeatureSchema builds a gml
 * feature type and uses GetGmlSfGeometricPropertyType to choose its geometry property. The class
 * has no fields, so no state is kept between calls.
 */
using CydeTia.Configs;
using CydeTia.Helpers;
using CydeTia.Models;
using CydeTia.Models.AdminViewModels;
using Field = CydeTia.Models.AdminViewModels.Field;
using CydeTia.MyWFS;
using GeospatialServices.Ogc.Wms.GmlSf;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections; // for IList
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

using SurfaceProperty = GeospatialServices.Ogc.Wms.GmlSf.SurfaceProperty;
using AbstractRingProperty = GeospatialServices.Ogc.Wms.GmlSf.AbstractRingProperty;
using MultiSurface = GeospatialServices.Ogc.Wms.GmlSf.MultiSurface;
using Polygon = GeospatialServices.Ogc.Wms.GmlSf.Polygon;
using Geometry = NetTopologySuite.Geometries.Geometry;
namespace CydeTia.Services
{
internal class WFSService
{
    internal MemoryStream GetCapabilities(string currentUrl, ServiceConfig serviceConfig)
    {
        currentUrl += "?";
        string capabilities;
        // The path is resolved through HttpContext.Current, so this only works during an ASP.NET
        // request. FileMode.Open throws if the template file is absent.
        string s = Path.Combine(HttpContext.Current.Server.MapPath("~/App_Data"), "WFSCapabilities.xml");
        using (FileStream fs = new FileStream(s, FileMode.Open, FileAccess.Read))
        {
            using (StreamReader sr = new StreamReader(fs))
            {
                capabilities = sr.ReadToEnd();
                sr.Close();
            }

            fs.Close();
        }
         // string.Replace substitutes every occurrence of the placeholder, not just the first.
         capabilities = capabilities.Replace("{{url}}", currentUrl);

        // Each layer's name fills Name (prefixed "opengeo:"), Title, Abstract and Keyword. The SRS
        // and bounding box are the same fixed values for every layer, whatever its data.
        string templateFT = @"<FeatureType xmlns:opengeo='http://opengeo.org'>
                                  <Name>opengeo:{{layerName}}</Name>
                                  <Title>{{layerName}}</Title>
                                  <Abstract>{{layerName}}</Abstract>
                                  <ows:Keywords>
                                    <ows:Keyword>{{layerName}}</ows:Keyword>
                                  </ows:Keywords>
                                  <DefaultSRS>urn:x-ogc:def:crs:EPSG:4326</DefaultSRS>
                                  <ows:WGS84BoundingBox>
                                    <ows:LowerCorner>-180.0 -89.99892578124998</ows:LowerCorner>
                                    <ows:UpperCorner>180.00000000000003 83.59960937500006</ows:UpperCorner>
                                  </ows:WGS84BoundingBox>
                                </FeatureType>";
        string featureTypes = "";

        // Blocks are concatenated in configuration order; e.g. layers Roads and Parcels give two
        // FeatureType blocks. With no layers, {{featureTypes}} is replaced by an empty string.
        foreach (LayerConfig layerConfig in serviceConfig.LayerConfigs)
        {
            featureTypes += templateFT.Replace("{{layerName}}", layerConfig.Name);
        }
            capabilities = capabilities.Replace("{{featureTypes}}", featureTypes);
        // A MemoryStream built from a byte array starts at position 0, so callers can read it
        // directly.
        return _stringToStream(capabilities);
    }

    internal MemoryStream GetFeatures(string url, string folder, LayerConfig layerConfig, string serviceName,
        GetFeatureType request)
    {
        const string serverType = "FeatureServer";
        var mdServerConfig = MetaDataConfigHelper.GetServerCongfig(folder , serviceName, serverType);

        DynamicSessionHelper dynamicSessionHelper = new DynamicSessionHelper();
        ISession session = dynamicSessionHelper.Session(layerConfig);
        ICriteria criteria = dynamicSessionHelper.CreateCustomCriteria(layerConfig, session);
        FeatureCollectionType featureCollection = null;
        // A hits request returns only numberOfFeatures, computed as a count of ids over the same
        // criteria. No schemaLocation or feature members are set.
        if (request.resultType == ResultTypeType.hits)
        {
            int count =
                criteria.SetProjection(Projections.Count(Projections.Id()))
                    .UniqueResult<int>();
            featureCollection = new FeatureCollectionType();
            featureCollection.numberOfFeatures = (count).ToString();
        }
        else
        {
            featureCollection = new FeatureCollectionType();
            featureCollection.schemaLocation = string.Format("{0}/{1}/{2} request=describefeaturetype", url, folder, serviceName);
            if (request.maxFeatures != null)
            {
                // maxFeatures arrives as a string; int.Parse throws FormatException if it is not
                // numeric.
                criteria.SetMaxResults(int.Parse(request.maxFeatures));
            }
            // Each row is cast to Hashtable below, so the criteria must yield Hashtable rows or
            // the loop throws InvalidCastException.
            IList list = criteria.List();
            featureCollection.numberOfFeatures = (list.Count).ToString();

            foreach (Object o in list)
            {

                MultiSurface ms = new MultiSurface();
                ms.srsName = "http://www.opengis.net/gml/srs/epsg.xml#4326";

                ms.SurfaceMemberList = new List<SurfaceProperty>();

                var surfaceProperty = new SurfaceProperty();
                var polygon = new Polygon();
                polygon.Exterior = new AbstractRingProperty();
                surfaceProperty.Item = polygon;

                ms.SurfaceMemberList.Add(surfaceProperty);
                XmlSchema xs = new XmlSchema();

                // Every row is converted using only the first Query of the request, so
                // request.Query must contain at least one element.
                featureCollection.featureMember.Add(new FeaturePropertyType()
                {
                    remoteSchema = layerConfig.Name,
                    Any = FeatureData.GetFeatureQuery.ToFeature((Hashtable)o, layerConfig, request.Query[0])
                });
            }
        }
        // The empty default namespace is passed so that the serializer does not impose one of its
        // own.
        XmlSerializer deptSerializer = new XmlSerializer(typeof(FeatureCollectionType), String.Empty);


        MemoryStream outStream = new MemoryStream();

        deptSerializer.Serialize(outStream, featureCollection);


        // Serialize leaves the stream positioned at its end. Callers must reset Position or use
        // ToArray before reading it.
        return outStream;
    }

    public QueryParameters TranslateWFSQuery(GetFeatureType wfsQuery)
    {
        QueryParameters queryParams = new QueryParameters();
        queryParams.f = "gml";
        return null;
    }
    /// <summary>
    /// Encoding.UTF8.GetBytes emits no byte-order mark, only the encoded characters.
    /// </summary>
    private MemoryStream _stringToStream(string contents)
    {
        return new MemoryStream(Encoding.UTF8.GetBytes(contents));
    }
    /// <summary>
    /// Describes a single layer as a schema whose feature element extends gml:AbstractFeatureType.
    /// Its content is one element per configured field, followed by an optional geometry element.
    /// </summary>
    internal XmlSchema GetFeatureSchema(LayerConfig layerConfig)
    {
        XmlSchema xsd = new XmlSchema();

        xsd.Version = "1.0.0";

        xsd.Namespaces.Add("", "http://www.opengis.net/wfs100");
        xsd.Namespaces.Add("", "http://tempuri.org/mapcontext");
        xsd.Namespaces.Add("gml", "http://www.opengis.net/gml");
        xsd.Namespaces.Add("gmlsf", "http://www.opengis.net/gmlsf");
        xsd.Namespaces.Add("xlink", "http://www.w3.org/1999/xlink");
        xsd.TargetNamespace = "http://tempuri.org/mapcontext";
        xsd.ElementFormDefault = XmlSchemaForm.Qualified;
        XmlSchemaImport importelemnt = null;
       
        // The gml and gmlsf schemas are imported so that the AbstractFeatureType, _Feature and
        // geometry property types referenced below can be resolved.
        importelemnt = new XmlSchemaImport();
        xsd.Includes.Add(importelemnt);
        importelemnt.Namespace = "http://www.opengis.net/gml";
        importelemnt.SchemaLocation = "http://schemas.opengis.net/gml/3.1.1/base/gml.xsd";

        importelemnt = new XmlSchemaImport();
        xsd.Includes.Add(importelemnt);
        importelemnt.Namespace = "http://www.opengis.net/gmlsf";
        importelemnt.SchemaLocation = "http://schemas.opengis.net/gml/3.1.1/profiles/gmlsfProfile/1.0.0/gmlsfLevels.xsd";

        XmlSchemaElement elementTypeElem = null;
        XmlSchemaComplexType complexType = null;
        XmlSchemaComplexContent complexContent = null;
        XmlSchemaComplexContentExtension complexContenExt = null;
        XmlSchemaSequence sequence = null;
        string gmlSfGeometricPropertyType = String.Empty;
        string lyrType = String.Empty;

        // The layer's element is named after the layer and typed "<name>Type" in the target
        // namespace; e.g. layer Roads gives element Roads of type RoadsType. Its substitution
        // group lets it appear wherever gml:_Feature is allowed.
        elementTypeElem = new XmlSchemaElement();
        xsd.Items.Add(elementTypeElem);

        elementTypeElem.Name = layerConfig.Name;
        lyrType = layerConfig.Name + "Type";
        elementTypeElem.SchemaTypeName = new XmlQualifiedName(lyrType, "http://tempuri.org/mapcontext");
        elementTypeElem.SubstitutionGroup = new XmlQualifiedName("_Feature", "http://www.opengis.net/gml");

        complexType = new XmlSchemaComplexType();
        xsd.Items.Add(complexType);

        complexType.Name = lyrType;

        complexContent = new XmlSchemaComplexContent();
        complexType.ContentModel = complexContent;

        complexContenExt = new XmlSchemaComplexContentExtension();
        complexContent.Content = complexContenExt;

        complexContenExt.BaseTypeName = new XmlQualifiedName("AbstractFeatureType", "http://www.opengis.net/gml");

        sequence = new XmlSchemaSequence();
        complexContenExt.Particle = sequence;

        XmlSchemaSimpleType dataTypeSimpleType = null;

        // Each field gets an anonymous simple type restricting xs:string, so every attribute is
        // declared as a string regardless of its source type. Nullable fields get MinOccurs 0; all
        // others require exactly one occurrence.
        foreach (Field field in layerConfig.Fields)
        {
            elementTypeElem = new XmlSchemaElement();
            sequence.Items.Add(elementTypeElem);
            elementTypeElem.Name = field.Name;
            elementTypeElem.MinOccurs = field.IsNullable ? 0 : 1;
            dataTypeSimpleType = new XmlSchemaSimpleType();



            elementTypeElem.SchemaType = dataTypeSimpleType;
            XmlSchemaSimpleTypeRestriction xmlSchemaSimpleTypeRestriction = new XmlSchemaSimpleTypeRestriction(); ;
            xmlSchemaSimpleTypeRestriction.BaseTypeName = new XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
            dataTypeSimpleType.Content = xmlSchemaSimpleTypeRestriction;
        }

        // The geometry element is appended after all fields and is optional. Its type name is
        // placed in the gml namespace.
        elementTypeElem = new XmlSchemaElement();
        sequence.Items.Add(elementTypeElem);
        elementTypeElem.Name = "SfGeometry";
        gmlSfGeometricPropertyType = GetGmlSfGeometricPropertyType(layerConfig.GeometryType);
        elementTypeElem.SchemaTypeName = new XmlQualifiedName(gmlSfGeometricPropertyType, "http://www.opengis.net/gml");
        elementTypeElem.MinOccurs = 0;

        return xsd;
    }

    /// <summary>
    /// Maps the Esri geometry names to gml property type names. Any other value, including null,
    /// falls to the default case and yields "Unknown".
    /// </summary>
    public string GetGmlSfGeometricPropertyType(string geomType)
    {
        string propertyType;

        switch (geomType)
        {
            case "esriGeometryPoint": propertyType = "PointPropertyType"; break;
            case "esriGeometryPolyline": propertyType = "CurvePropertyType"; break;
            case "esriGeometryPolygon": propertyType = "SurfacePropertyType"; break;
            default: propertyType = "Unknown"; break;
        }

        return propertyType;

    }
}


}
