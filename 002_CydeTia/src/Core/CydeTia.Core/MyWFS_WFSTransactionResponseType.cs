namespace CydeTia.WFS
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.opengis.net/ows")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.opengis.net/ows", IsNullable=false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class ExceptionReport {
		
		private ExceptionType[] exceptionField;
		
		private string versionField;
		
		private string languageField;
		
		[System.Xml.Serialization.XmlElementAttribute("Exception")]
		public ExceptionType[] Exception {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.exceptionField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.exceptionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string version {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.versionField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.versionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="language")]
		public string language {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.languageField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.languageField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ExceptionReport() {
			System.ComponentModel.LicenseManager.Validate(typeof(ExceptionReport));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/ows")]
	[System.Xml.Serialization.XmlRootAttribute("Exception", Namespace="http://www.opengis.net/ows", IsNullable=false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class ExceptionType {
		
		private string exceptionTextField;
		
		private string exceptionCodeField;
		
		private string locatorField;
		
		[System.Xml.Serialization.XmlElementAttribute("ExceptionText")]
		public string ExceptionText {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.exceptionTextField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.exceptionTextField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string exceptionCode {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.exceptionCodeField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.exceptionCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string locator {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.locatorField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.locatorField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ExceptionType() {
			System.ComponentModel.LicenseManager.Validate(typeof(ExceptionType));
		}
	}
}
