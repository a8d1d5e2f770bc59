using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.ComponentModel;
namespace CydeTia.MyWFS
{
    [DebuggerStepThrough]
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://www.opengis.net/ogc")]
    [GeneratedCode("System.Xml", "4.6.1586.0")]
    public class UnaryLogicOpType : LogicOpsType
    {
        private object itemField;

        private ItemChoiceType4 itemElementNameField;

        [XmlElement("Or", typeof(BinaryLogicOpType))]
        [XmlElement("spatialOps", typeof(SpatialOpsType))]
        [XmlElement("PropertyIsGreaterThan", typeof(BinaryComparisonOpType))]
        [XmlElement("PropertyIsGreaterThanOrEqualTo", typeof(BinaryComparisonOpType))]
        [XmlElement("PropertyIsBetween", typeof(PropertyIsBetweenType))]
        [XmlElement("PropertyIsNull", typeof(PropertyIsNullType))]
        [XmlElement("Not", typeof(UnaryLogicOpType))]
        [XmlElement("Function", typeof(FunctionType))]
        [XmlElement("PropertyIsEqualTo", typeof(BinaryComparisonOpType))]
        [XmlElement("Beyond", typeof(DistanceBufferType))]
        [XmlElement("Crosses", typeof(BinarySpatialOpType))]
        [XmlElement("DWithin", typeof(DistanceBufferType))]
        [XmlElement("Within", typeof(BinarySpatialOpType))]
        [XmlElement("Touches", typeof(BinarySpatialOpType))]
        [XmlElement("BBOX", typeof(BBOXType))]
        [XmlElement("Disjoint", typeof(BinarySpatialOpType))]
        [XmlElement("Overlaps", typeof(BinarySpatialOpType))]
        [XmlElement("PropertyIsLessThan", typeof(BinaryComparisonOpType))]
        [XmlElement("Contains", typeof(BinarySpatialOpType))]
        [XmlElement("Intersects", typeof(BinarySpatialOpType))]
        [XmlElement("Equals", typeof(BinarySpatialOpType))]
        [XmlElement("comparisonOps", typeof(ComparisonOpsType))]
        [XmlElement("PropertyIsLessThanOrEqualTo", typeof(BinaryComparisonOpType))]
        [XmlElement("logicOps", typeof(LogicOpsType))]
        [XmlChoiceIdentifier("ItemElementName")]
        [XmlElement("And", typeof(BinaryLogicOpType))]
        [XmlElement("PropertyIsLike", typeof(PropertyIsLikeType))]
        [XmlElement("PropertyIsNotEqualTo", typeof(BinaryComparisonOpType))]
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

        [XmlIgnore]
        public ItemChoiceType4 ItemElementName
        {
            get
            {
                return itemElementNameField;
            }
            set
            {
                itemElementNameField = value;
            }
        }
    }
}
