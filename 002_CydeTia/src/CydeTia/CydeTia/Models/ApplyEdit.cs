using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Web;

namespace CydeTia.Models
{
    public class ApplyEdits
    {
        /// <summary>
        /// A JSON object with the adds/updates/deletes command.
        /// If the value of the returnEditMoment property is set to true and the service supports the capability, the response to applyEdits also includes an editMoment timestamp ((when the edits were applied) on the server. 
        /// </summary>
        public string edits { get; set; }
    }

    public class SynchronizeReplicaRequest
    {
        /// <summary>
        /// An array of edits.
        /// </summary>
        public string edits { get; set; }
    }

    /// <summary>
    /// Only deletes is typed, inherited as List&lt;int&gt;. adds and updates stay raw JSON text
    /// until FeatureVMDeserialize turns them into FeatureVM lists.
    /// </summary>
    public class ApplyEdit : ApplyEditObject
    {
        /// <summary>
        /// A Json Array of Features
        /// E.g.[{"attributes":{"ID":"A1_1","VALUE1":1,"Shape_Length":10,"Shape_Area":4.7586816758699924}, "geometry":{"paths":[[[120,0],[110,2],[105,5],[105,10],..]]}},
        ///[{"attributes":{"ID":"A1_2","VALUE1":2,"Shape_Length":8,"Shape_Area":3.5689944258712336}, "geometry":{"paths":[[[120,0],[110,2],[105,5],[105,10],..]]}}]
        /// </summary>
        public string adds { get; set; }

        /// <summary>
        /// A Json Array of Features
        /// E.g.[{"attributes":{"ID":"A1_1","VALUE1":1,"Shape_Length":10,"Shape_Area":4.7586816758699924}, "geometry":{"paths":[[[120,0],[110,2],[105,5],[105,10],..]]}},
        ///[{"attributes":{"ID":"A1_2","VALUE1":2,"Shape_Length":8,"Shape_Area":3.5689944258712336}, "geometry":{"paths":[[[120,0],[110,2],[105,5],[105,10],..]]}}]
        /// </summary>
        public string updates { get; set; }
    }

    public class ApplyEditObject
    {
        /// <summary>
        /// This is a list of Object ids for features to be deleted.
        /// </summary>
        public List<int> deletes { get; set; }
    }

    /// <summary>
    /// Typed counterpart of ApplyEdit: adds and updates arrive already deserialized as FeatureVM
    /// lists, and deletes is inherited.
    /// </summary>
    public class ApplyEditFeatureServer : ApplyEditObject
    {
        public int id { get; set; }
        public List<FeatureVM> adds { get; set; }
        public List<FeatureVM> updates { get; set; }
    }

    public class ApplyEditReplica
    {
        public int id { get; set; }
        public Features features { get; set; }
    }

    /// <summary>
    /// The delete list is named deleteIds rather than deletes, so this class does not derive from
    /// ApplyEditObject and binds a different JSON key.
    /// </summary>
    public class Features
    {
        public List<FeatureVM> adds { get; set; }
        public List<FeatureVM> updates { get; set; }
        public List<int> deleteIds { get; set; }
    }

    public static class FeatureVMDeserialize
    {
        /// <summary>
        /// Malformed JSON throws, and so does a null argument. The literal text null returns null,
        /// not an empty list.
        /// </summary>
        public static List<FeatureVM> DeserializeFeatureModel(string jsonText)
        {
            return JsonConvert.DeserializeObject<List<FeatureVM>>(jsonText);
        }
    }
}
