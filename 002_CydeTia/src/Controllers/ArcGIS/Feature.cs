/*
 * A feature pairs an optional geometry with an untyped Hashtable of attribute values.
 */
using Newtonsoft.Json;
using System.Collections;


namespace CydeTia.Models {

    public class Feature {
        private ReturnGeometry _geometry;
        private Hashtable _attributes;
        /// <summary>
        /// NullValueHandling.Ignore makes Newtonsoft.Json leave out the geometry key when the value
        /// is null, instead of writing null.
        /// </summary>
        [JsonPropertyAttribute(NullValueHandling = NullValueHandling.Ignore)]
        public ReturnGeometry geometry {
            get {
                return _geometry;
            }
            set {
                _geometry = value;
            }
        }

        public Hashtable attributes {
            get {
                return _attributes;
            }
            set {
                _attributes = value;
            }
        }
    }
}
