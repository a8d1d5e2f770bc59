namespace CydeTia.MyWFS
{
    using System.Xml.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ComponentModel;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.opengis.net/gml")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TimeOrdinalEraType : DefinitionType {
        
        private List<RelatedTimeType> relatedTimeField;
        private TimeNodePropertyType startField;
        private TimeNodePropertyType endField;
        private TimePeriodPropertyType extentField;
        private List<TimeOrdinalEraPropertyType> memberField;
        private ReferenceType groupField;

        #pragma warning disable 0169, 1591
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] 
        public TimeOrdinalEraType() {
            this.groupField = new ReferenceType();
            this.memberField = new List<TimeOrdinalEraPropertyType>();
            this.extentField = new TimePeriodPropertyType();
            this.endField = new TimeNodePropertyType();
            this.startField = new TimeNodePropertyType();
            this.relatedTimeField = new List<RelatedTimeType>();
        }
        #pragma warning restore 0169, 1591
        
        [System.Xml.Serialization.XmlElementAttribute("relatedTime")]
        public List<RelatedTimeType> relatedTime {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.relatedTimeField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.relatedTimeField = value;
            }
        }
        
        public TimeNodePropertyType start {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.startField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.startField = value;
            }
        }
        
        public TimeNodePropertyType end {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.endField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.endField = value;
            }
        }
        
        public TimePeriodPropertyType extent {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.extentField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.extentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("member")]
        public List<TimeOrdinalEraPropertyType> member {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.memberField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.memberField = value;
            }
        }
        
        public ReferenceType group {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.groupField;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.groupField = value;
            }
        }
    }
}
