namespace CydeTia.MyWFS
{
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System;

    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [DebuggerStepThroughAttribute]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    [DesignerCategoryAttribute("code")]
    public class FileType
    {

        private RangeParametersType rangeParametersField;

        private string fileNameField;

        private FileValueModelType fileStructureField;

        private string mimeTypeField;

        private string compressionField;

        public FileType()
        {
            this.rangeParametersField = new RangeParametersType();
        }

        public RangeParametersType rangeParameters
        {
            get
            {
                return rangeParametersField;
            }
            set
            {
                rangeParametersField = value;
            }
        }

        [XmlElement(DataType = "anyURI")]
        public string fileName
        {
            get
            {
                return fileNameField;
            }
            set
            {
                fileNameField = value;
            }
        }

        public FileValueModelType fileStructure
        {
            get
            {
                return fileStructureField;
            }
            set
            {
                fileStructureField = value;
            }
        }

        [XmlElement(DataType = "anyURI")]
        public string mimeType
        {
            get
            {
                return mimeTypeField;
            }
            set
            {
                mimeTypeField = value;
            }
        }

        [XmlElement(DataType = "anyURI")]
        public string compression
        {
            get
            {
                return compressionField;
            }
            set
            {
                compressionField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    [XmlInclude(typeof(GridCoverageType))]
    [XmlInclude(typeof(RectifiedGridCoverageType))]
    [XmlInclude(typeof(MultiPointCoverageType))]
    [XmlInclude(typeof(MultiCurveCoverageType))]
    [XmlInclude(typeof(MultiSurfaceCoverageType))]
    [XmlInclude(typeof(MultiSolidCoverageType))]
    public abstract class AbstractDiscreteCoverageType : AbstractCoverageType
    {

        private CoverageFunctionType coverageFunctionField;

        public AbstractDiscreteCoverageType()
        {
            this.coverageFunctionField = new CoverageFunctionType();
        }

        public CoverageFunctionType coverageFunction
        {
            get
            {
                return coverageFunctionField;
            }
            set
            {
                coverageFunctionField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    [XmlInclude(typeof(IndexMapType))]
    public class GridFunctionType
    {

        private SequenceRuleType sequenceRuleField;

        private string startPointField;

        public GridFunctionType()
        {
            this.sequenceRuleField = new SequenceRuleType();
        }

        public SequenceRuleType sequenceRule
        {
            get
            {
                return sequenceRuleField;
            }
            set
            {
                sequenceRuleField = value;
            }
        }

        public string startPoint
        {
            get
            {
                return startPointField;
            }
            set
            {
                startPointField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class SequenceRuleType
    {

        private IncrementOrder orderField;

        private SequenceRuleNames valueField;

        [XmlAttribute()]
        public IncrementOrder order
        {
            get
            {
                return orderField;
            }
            set
            {
                orderField = value;
            }
        }

        [XmlText()]
        public SequenceRuleNames Value
        {
            get
            {
                return valueField;
            }
            set
            {
                valueField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class IndexMapType : GridFunctionType
    {

        private string lookUpTableField;

        public string lookUpTable
        {
            get
            {
                return lookUpTableField;
            }
            set
            {
                lookUpTableField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class RectifiedGridCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class GridCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class MultiPointCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class MultiCurveCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class MultiSurfaceCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class MultiSolidCoverageType : AbstractDiscreteCoverageType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public abstract class AbstractContinuousCoverageType : AbstractCoverageType
    {

        private CoverageFunctionType coverageFunctionField;

        public AbstractContinuousCoverageType()
        {
            this.coverageFunctionField = new CoverageFunctionType();
        }

        public CoverageFunctionType coverageFunction
        {
            get
            {
                return coverageFunctionField;
            }
            set
            {
                coverageFunctionField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    [XmlInclude(typeof(TrackType))]
    public class HistoryPropertyType
    {

        private System.Collections.Generic.List<AbstractTimeSliceType> timeSliceField;

        public HistoryPropertyType()
        {
            this.timeSliceField = new System.Collections.Generic.List<AbstractTimeSliceType>();
        }

        [XmlElement("_TimeSlice")]
        public System.Collections.Generic.List<AbstractTimeSliceType> _TimeSlice
        {
            get
            {
                return timeSliceField;
            }
            set
            {
                timeSliceField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class TrackType : HistoryPropertyType
    {
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class DynamicFeatureType : AbstractFeatureType
    {

        private TimePrimitivePropertyType validTimeField;

        private HistoryPropertyType historyField;

        private StringOrRefType dataSourceField;

        public DynamicFeatureType()
        {
            this.dataSourceField = new StringOrRefType();
            this.historyField = new HistoryPropertyType();
            this.validTimeField = new TimePrimitivePropertyType();
        }

        public TimePrimitivePropertyType validTime
        {
            get
            {
                return validTimeField;
            }
            set
            {
                validTimeField = value;
            }
        }

        public HistoryPropertyType history
        {
            get
            {
                return historyField;
            }
            set
            {
                historyField = value;
            }
        }

        public StringOrRefType dataSource
        {
            get
            {
                return dataSourceField;
            }
            set
            {
                dataSourceField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public abstract class BoundedFeatureType : AbstractFeatureType
    {
        protected BoundedFeatureType()
        {
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    [XmlInclude(typeof(FeatureCollectionType))]
    [XmlInclude(typeof(FeatureCollectionType1))]
    [XmlInclude(typeof(DynamicFeatureCollectionType))]
    public abstract class AbstractFeatureCollectionType : AbstractFeatureType
    {

        private System.Collections.Generic.List<FeaturePropertyType> featureMemberField;

        private System.Collections.Generic.List<AbstractFeatureType> featureMembersField;

        public AbstractFeatureCollectionType()
        {
            this.featureMembersField = new System.Collections.Generic.List<AbstractFeatureType>();
            this.featureMemberField = new System.Collections.Generic.List<FeaturePropertyType>();
        }

        [XmlElement("featureMember")]
        public System.Collections.Generic.List<FeaturePropertyType> featureMember
        {
            get
            {
                return featureMemberField;
            }
            set
            {
                featureMemberField = value;
            }
        }

        [XmlArrayItem("_Feature", IsNullable = false)]
        public System.Collections.Generic.List<AbstractFeatureType> featureMembers
        {
            get
            {
                return featureMembersField;
            }
            set
            {
                featureMembersField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [XmlType(Namespace = "http://www.opengis.net/gml")]
    public class CoverageFunctionType
    {

        private object itemField;

        [XmlElement("GridFunction", typeof(GridFunctionType))]
        [XmlElement("MappingRule", typeof(StringOrRefType))]
        public object Item
        {
            get
            {
                return itemField;
            }
            set
            {
                itemField = value;
            }
        }
    }
}
