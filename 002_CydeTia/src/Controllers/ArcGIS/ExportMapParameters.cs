/*
 * Holds the settings of a map export request as plain properties whose lowercase names serve as
 * the parameter names a name-based binder or serializer matches. Nothing here parses or checks the
 * values. Bounding box, size, spatial references, layer lists and time settings are kept as raw
 * text for the code that consumes them.
 */
namespace CydeTia.Models {

    public class ExportMapParameters {
        /// <summary>
        /// Every string field stays null when a request leaves it out, so consumers must treat null
        /// as not supplied.
        /// </summary>
        private string _f;
        /// <summary>
        /// bbox is held as one string, so this class never splits it into separate coordinates.
        /// </summary>
        private string _bbox;
        private string _size;
        /// <summary>
        /// Because dpi is an int, it reads 0 when unset, and that cannot be told apart from an
        /// explicit zero.
        /// </summary>
        private int _dpi;
        private string _imageSR;
        private string _bboxSR;
        private string _format;
        private string _layerDefs;
        private string _layers;
        /// <summary>
        /// Because transparent is a bool, it is false when not supplied, so an absent value and an
        /// explicit false look the same.
        /// </summary>
        private bool _transparent;
        private string _time;
        private string _layerTimeOptions;
        private string _dynamicLayers;
        private string _gdbVersion;
        /// <summary>
        /// mapScale is text, not a number, so any arithmetic on it needs the caller to parse it
        /// first.
        /// </summary>
        private string _mapScale;
        public string f {
            get {
                return _f;
            }
            set {
                _f = value;
            }
        }

        public string bbox {
            get {
                return _bbox;
            }
            set {
                _bbox = value;
            }
        }

        public string size {
            get {
                return _size;
            }
            set {
                _size = value;
            }
        }

        public int dpi {
            get {
                return _dpi;
            }
            set {
                _dpi = value;
            }
        }

        public string imageSR {
            get {
                return _imageSR;
            }
            set {
                _imageSR = value;
            }
        }

        public string bboxSR {
            get {
                return _bboxSR;
            }
            set {
                _bboxSR = value;
            }
        }

        public string format {
            get {
                return _format;
            }
            set {
                _format = value;
            }
        }

        public string layerDefs {
            get {
                return _layerDefs;
            }
            set {
                _layerDefs = value;
            }
        }

        public string layers {
            get {
                return _layers;
            }
            set {
                _layers = value;
            }
        }

        public bool transparent {
            get {
                return _transparent;
            }
            set {
                _transparent = value;
            }
        }

        public string time {
            get {
                return _time;
            }
            set {
                _time = value;
            }
        }

        public string layerTimeOptions {
            get {
                return _layerTimeOptions;
            }
            set {
                _layerTimeOptions = value;
            }
        }

        public string dynamicLayers {
            get {
                return _dynamicLayers;
            }
            set {
                _dynamicLayers = value;
            }
        }

        public string gdbVersion {
            get {
                return _gdbVersion;
            }
            set {
                _gdbVersion = value;
            }
        }

        public string mapScale {
            get {
                return _mapScale;
            }
            set {
                _mapScale = value;
            }
        }
    }
}
