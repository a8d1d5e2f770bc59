/*
 * Plain data holders for the result of an edit request. ApplyEditResponse carries three lists of
 * SuccessModel entries, one each for updates, adds and deletes. ApplyEditFeatureServerResponse
 * adds an integer id on top of them. The lowercase property names are the keys a name-based
 * serializer such as Newtonsoft.Json writes and reads.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace CydeTia.Models {
    public class ApplyEditResponse {
        /// <summary>
        /// All three lists start as null because no constructor creates them, so callers must
        /// assign a list before adding entries or check for null before reading.
        /// </summary>
        private List<SuccessModel> _updateResults;
        private List<SuccessModel> _addResults;
        private List<SuccessModel> _deleteResults;
        public List<SuccessModel> updateResults {
            get {
                return _updateResults;
            }
            set {
                _updateResults = value;
            }
        }
        public List<SuccessModel> addResults {
            get {
                return _addResults;
            }
            set {
                _addResults = value;
            }
        }
        public List<SuccessModel> deleteResults {
            get {
                return _deleteResults;
            }
            set {
                _deleteResults = value;
            }
        }
        public ApplyEditResponse() {
        }
    }
    public class ApplyEditFeatureServerResponse :
    ApplyEditResponse {
        private int _id;
        public int id {
            get {
                return _id;
            }
            set {
                _id = value;
            }
        }
        public ApplyEditFeatureServerResponse() {
        }
    }
}
