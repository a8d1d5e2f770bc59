/*
 * Holds one map-context format entry as XML text content with an integer "current" attribute. The
 * parameterless constructor leaves both at their defaults (null and 0), while the two-argument
 * constructor fills them directly.
 */
using System.Xml.Serialization;

namespace MapContextFormat
{
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(TypeName = "Format", Namespace = "http://tempuri.org/mapcontext")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	internal class MapFormat
	{
		private int currentField;

		private string valueField;

		internal MapFormat() {
		}

		/// <summary>
		/// Stores both arguments exactly as given, with no checks, so a null value leaves Text
		/// null.
		/// </summary>
		internal MapFormat(string value, int current) {
			this.valueField = value;
			this.currentField = current;
		}

		[XmlText(DataType = "string")]
		internal string Text {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}

		[XmlAttribute(AttributeName = "current", DataType = "int")]
		internal int Current {
			get {
				return this.currentField;
			}
			set {
				this.currentField = value;
			}
		}

		/// <summary>
		/// Runs once, before the type is first used. If LicenseManager.Validate throws, the type
		/// fails to initialize and every later use of it throws TypeInitializationException.
		/// </summary>
		static MapFormat() {
			System.ComponentModel.LicenseManager.Validate(typeof(MapFormat));
		}
	}
}
