using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using NetTopologySuite.Geometries;
using Microsoft.OData.Edm;
using NetTopologySuite.Geometries.Utilities;

namespace CydeTia.Models
{
    public class FeatureVM
    {
        /// <summary>
        /// geometry is a GeometryBase object, which can be deserialized from Json.
        /// GeometryBase is more an intermediate object between Json and NTS geometry object.
        /// It is easier to handle, then dealing with Json directly.
        /// </summary>
        public GeometryBase GeometryBase { get; set; }
        /// <summary>
        /// JsonRpcProperty object:
        /// http://james.newtonking.com/projects/json/help/?topic=html/P_Newtonsoft_Json_Linq_JProperty_Value.htm  
        /// Geometry in a feature is a Json Object. E.g. {  "geometry": {    "x": 102.99999999999997,    "y": 0.49999999999998579  },}.
        /// Geometry must be de-serialized to specific feature type:
        /// Point, Line, Polyline, Polygon, MultiPoint, MultiLine, MultiPolyline, MultiPolygon, GeometryCollection.
        /// De-serialization must not trigger additional schema validation. If user decided open a geodatabase,
        /// data vendor must respect the schema defined in the geodatabase.
        /// </summary>
        public JObject geometry { get; set; }     //this is a Property     
        /// <summary>
        /// Hashtable object ref:
        /// https://msdn.microsoft.com/en-us/library/system.collections.hashtable(v=vs.110).aspx. 
        /// An attribute in a feature is a Json Object. E.g. "attributes" : {"ID" : 1, "Name" :   "Ashton", "Age" : 101}
        /// Each attribute belongs to a specific feature type: ID: Int, Name: String, Age : Int.            
        /// </summary>
        public Hashtable attributes { get; set; }  //this is a Property
        /// <summary>
        /// This is a method that deserialize geometry from Json. 
        /// It does not validate GeometryBase, reporting error, or making any corrections.
        /// It only does basic json syntax validation. After a geometry is deserialized from Json, it live on 
        /// NetTopologySuite contains interface. A full geometry validation can be found in ValidateGeometry.cs.
        /// </summary>        
        public GeometryBase DeserializeGeometry()
        { 
            // An existing GeometryBase wins, so later changes to the geometry JSON are ignored.
            if (this.GeometryBase != null) //not need to rebuild the geometry
            {
                return this.GeometryBase;
            }
              
            if (geometry == null) //assuming the geomBase is always built first
            {
                return null;
            }


            GeometryBase gb;
            JToken rings = geometry["rings"];
            JToken paths = geometry["paths"];

            // The checks run in order: rings, then paths, then x/y. A JSON object holding both
            // rings and paths becomes a Polygon.
            if (rings != null)
            {
               // ToObject throws unless the value is nested number arrays. For example,
               // [[[0,0],[1,0],[1,1],[0,0]]] is one ring of four [x,y] pairs.
               gb = new Polygon() { rings =  rings.ToObject<List<List<List<Double>>>>() };
            }
            else if (paths != null)
            {
               gb = new Polyline() { paths = paths.ToObject<List<List<List<Double>>>>() };
            }
            else if ((Double?)geometry["x"] != null && (Double?)geometry["y"] != null)
            {
                 gb = new Point() { x = (Double)geometry["x"], y = (Double)geometry["y"] };
            }
            else
            {
                 // Any other shape also yields null, the same result as having no geometry at all.
                 gb = null;
            }
            // The result is not stored in GeometryBase, so each call builds a new object.
            return gb;
                
        }
    }
}
