namespace CydeTia.MyWFS
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.Xml.Serialization.XmlRootAttribute("GetFeature", Namespace="http://www.opengis.net/wfs", IsNullable=false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class GetFeatureType : BaseRequestType {
		
		private System.Collections.Generic.List<QueryType> queryField;
		
		private ResultTypeType resultTypeField;
		
		private string outputFormatField;
		
		private string maxFeaturesField;
		
		private string traverseXlinkDepthField;
		
		private string traverseXlinkExpiryField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GetFeatureType() {
            this.queryField = new System.Collections.Generic.List<QueryType>();
            this.resultTypeField = ResultTypeType.results;
            this.outputFormatField = Localization.StringResources.GetString2(40066);
        }
		
		[System.Xml.Serialization.XmlElementAttribute("Query")]
		public System.Collections.Generic.List<QueryType> Query {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.queryField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.queryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(ResultTypeType.results)]
		public ResultTypeType resultType {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.resultTypeField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.resultTypeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute("text/xml; subtype=gml/3.1.1")]
		public string outputFormat {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.outputFormatField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.outputFormatField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
		public string maxFeatures {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.maxFeaturesField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.maxFeaturesField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string traverseXlinkDepth {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.traverseXlinkDepthField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.traverseXlinkDepthField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="positiveInteger")]
		public string traverseXlinkExpiry {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.traverseXlinkExpiryField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.traverseXlinkExpiryField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static GetFeatureType() {
			System.ComponentModel.LicenseManager.Validate(typeof(GetFeatureType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.Xml.Serialization.XmlRootAttribute("LockFeatureResponse", Namespace="http://www.opengis.net/wfs", IsNullable=false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class LockFeatureResponseType {
		
		private string lockIdField;
		
		private FeaturesLockedType featuresLockedField;
		
		private FeaturesNotLockedType featuresNotLockedField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LockFeatureResponseType() {
            this.featuresNotLockedField = new FeaturesNotLockedType();
            this.featuresLockedField = new FeaturesLockedType();
        }
		
		public string LockId {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.lockIdField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.lockIdField = value;
			}
		}
		
		public FeaturesLockedType FeaturesLocked {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.featuresLockedField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.featuresLockedField = value;
			}
		}
		
		public FeaturesNotLockedType FeaturesNotLocked {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.featuresNotLockedField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.featuresNotLockedField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static LockFeatureResponseType() {
			System.ComponentModel.LicenseManager.Validate(typeof(LockFeatureResponseType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class FeaturesLockedType {
		
		private System.Collections.Generic.List<FeatureIdType> featureIdField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FeaturesLockedType() {
            this.featureIdField = new System.Collections.Generic.List<FeatureIdType>();
        }
		
		[System.Xml.Serialization.XmlElementAttribute("FeatureId", Namespace="http://www.opengis.net/ogc")]
		public System.Collections.Generic.List<FeatureIdType> FeatureId {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.featureIdField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.featureIdField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static FeaturesLockedType() {
			System.ComponentModel.LicenseManager.Validate(typeof(FeaturesLockedType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class FeaturesNotLockedType {
		
		private System.Collections.Generic.List<FeatureIdType> featureIdField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FeaturesNotLockedType() {
            this.featureIdField = new System.Collections.Generic.List<FeatureIdType>();
        }
		
		[System.Xml.Serialization.XmlElementAttribute("FeatureId", Namespace="http://www.opengis.net/ogc")]
		public System.Collections.Generic.List<FeatureIdType> FeatureId {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.featureIdField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.featureIdField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static FeaturesNotLockedType() {
			System.ComponentModel.LicenseManager.Validate(typeof(FeaturesNotLockedType));
		}
	}
}
