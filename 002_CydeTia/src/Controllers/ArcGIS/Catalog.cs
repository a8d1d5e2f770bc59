/*
 * Catalog lists folder names and service entries and inherits a version string from
 * CurrentVersionBasecs, whose constructor runs first and fills that string from a localized
 * resource.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace CydeTia.Models {
    public class Catalog : CurrentVersionBasecs {
        private List<string> _folders;
        private List<ServiceJs> _services;
        public Catalog() {
            // Both lists start empty rather than null, so callers can add items at once and a new
            // catalog holds no entries.
            folders = new List<string>();
            services = new List<ServiceJs>();
        }

        public List<string> folders {
            get {
                return _folders;
            }
            set {
                _folders = value;
            }
        }

        public List<ServiceJs> services {
            get {
                return _services;
            }
            set {
                _services = value;
            }
        }
    }

    public class CurrentVersionBasecs {
        private string _currentVersion;

        public string currentVersion {
            get {
                return _currentVersion;
            }
            set {
                _currentVersion = value;
            }
        }

        public CurrentVersionBasecs() {
            // Callers can overwrite this default through the public setter after construction.
            _currentVersion = Localization.StringResources.GetString2(33302);
        }
    }
}
