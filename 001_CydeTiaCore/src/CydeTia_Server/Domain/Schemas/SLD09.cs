/*
 * Maps the shaded relief options of a raster style to two qualified elements in the SE namespace:
 * a BrightnessOnly flag and a ReliefFactor number. Both are plain value properties with no change
 * tracking or lazy creation, and a static constructor runs a license check before first use.
 */
using System.Xml.Serialization;

namespace ShadedReliefStyles {
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ShadedRelief", Namespace="http://www.opengis.net/se")]
    internal class ShadedRelief {
        
        private bool m_BrightnessOnly;
        
        /// <summary>
        /// Defaults to 0.0, and the setter stores any double unchanged, including negative values,
        /// NaN or infinity.
        /// </summary>
        private double m_ReliefFactor;

        [System.Xml.Serialization.XmlElementAttribute(ElementName="BrightnessOnly", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal bool BrightnessOnly {
            get {
                return this.m_BrightnessOnly;
            }
            set {
                this.m_BrightnessOnly = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(ElementName="ReliefFactor", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/se")]
        internal double ReliefFactor {
            get {
                return this.m_ReliefFactor;
            }
            set {
                this.m_ReliefFactor = value;
            }
        }

        static ShadedRelief() {
            System.ComponentModel.LicenseManager.Validate(typeof(ShadedRelief));
        }
    }
}
