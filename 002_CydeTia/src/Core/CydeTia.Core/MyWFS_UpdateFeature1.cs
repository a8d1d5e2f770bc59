namespace CydeTia.MyWFS
{
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.Xml.Serialization.XmlRootAttribute("TransactionResponse", Namespace="http://www.opengis.net/wfs", IsNullable=false)]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class TransactionResponseType {
		
		private TransactionSummaryType transactionSummaryField;
		
		private System.Collections.Generic.List<ActionType> transactionResultsField;
		
		private System.Collections.Generic.List<InsertedFeatureType> insertResultsField;
		
		private string versionField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TransactionResponseType() {
            this.insertResultsField = new System.Collections.Generic.List<InsertedFeatureType>();
            this.transactionResultsField = new System.Collections.Generic.List<ActionType>();
            this.transactionSummaryField = new TransactionSummaryType();
            this.versionField = Localization.StringResources.GetString2(10796);
        }
		
		public TransactionSummaryType TransactionSummary {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.transactionSummaryField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.transactionSummaryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Action", IsNullable=false)]
		public System.Collections.Generic.List<ActionType> TransactionResults {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.transactionResultsField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.transactionResultsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute("Feature", IsNullable=false)]
		public System.Collections.Generic.List<InsertedFeatureType> InsertResults {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.insertResultsField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.insertResultsField = value;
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
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static TransactionResponseType() {
			System.ComponentModel.LicenseManager.Validate(typeof(TransactionResponseType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class TransactionSummaryType {
		
		private string totalInsertedField;
		
		private string totalUpdatedField;
		
		private string totalDeletedField;
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string totalInserted {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.totalInsertedField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.totalInsertedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string totalUpdated {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.totalUpdatedField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.totalUpdatedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string totalDeleted {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.totalDeletedField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.totalDeletedField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static TransactionSummaryType() {
			System.ComponentModel.LicenseManager.Validate(typeof(TransactionSummaryType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class ActionType {
		
		private string messageField;
		
		private string locatorField;
		
		private string codeField;
		
		public string Message {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.messageField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.messageField = value;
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
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string code {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.codeField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.codeField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static ActionType() {
			System.ComponentModel.LicenseManager.Validate(typeof(ActionType));
		}
	}
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/wfs")]
	[System.ComponentModel.LicenseProviderAttribute(typeof(Licensing2.LicenseKeyProvider))]
	public class InsertedFeatureType {
		
		private System.Collections.Generic.List<FeatureIdType> featureIdField;
		
		private string handleField;
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public InsertedFeatureType() {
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
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string handle {
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				return this.handleField;
			}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set {
				this.handleField = value;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static InsertedFeatureType() {
			System.ComponentModel.LicenseManager.Validate(typeof(InsertedFeatureType));
		}
	}
}
