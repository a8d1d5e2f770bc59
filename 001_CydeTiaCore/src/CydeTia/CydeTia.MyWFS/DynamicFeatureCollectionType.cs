namespace CydeTia.MyWFS
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Diagnostics;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DynamicFeatureCollectionType : FeatureCollectionType1 {
        
        private TimePrimitivePropertyType validTimeField;
        private HistoryPropertyType historyField;
        private StringOrRefType dataSourceField;

        #pragma warning disable 0169, 1591
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public DynamicFeatureCollectionType() {
            this.dataSourceField = new StringOrRefType();
            this.historyField = new HistoryPropertyType();
            this.validTimeField = new TimePrimitivePropertyType();
        }
        #pragma warning restore 0169, 1591
        
        public TimePrimitivePropertyType validTime {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.validTimeField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.validTimeField = value;
            }
        }
        
        public HistoryPropertyType history {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.historyField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.historyField = value;
            }
        }
        
        public StringOrRefType dataSource {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.dataSourceField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.dataSourceField = value;
            }
        }
    }
}
