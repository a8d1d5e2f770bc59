using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace CydeTia.MyWFS
{
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    [Serializable]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.opengis.net/ows")]
    [DebuggerStepThrough]
    public class TelephoneType
    {
        
        private System.Collections.Generic.List<string> voiceField;
        
        private System.Collections.Generic.List<string> facsimileField;

        public TelephoneType()
        {
            this.facsimileField = new System.Collections.Generic.List<string>();
            this.voiceField = new System.Collections.Generic.List<string>();
        }

        [System.Xml.Serialization.XmlElementAttribute("Voice")]
        public System.Collections.Generic.List<string> Voice
        {
            get
            {
                return this.voiceField;
            }
            set
            {
                this.voiceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Facsimile")]
        public System.Collections.Generic.List<string> Facsimile
        {
            get
            {
                return this.facsimileField;
            }
            set
            {
                this.facsimileField = value;
            }
        }

        static TelephoneType()
        {
            System.ComponentModel.LicenseManager.Validate(typeof(TelephoneType));
        }
    }
}
