using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace CydeTia.MyWFS {
  [Serializable]
  [DesignerCategory("code")]
  [DebuggerStepThrough]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  public class TopologyStyleType : BaseStyleDescriptorType
  {
    private object itemField;
    private LabelStylePropertyType labelStyleField;
    private string topologyPropertyField;
    private string topologyTypeField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TopologyStyleType()
    {
      this.labelStyleField = new LabelStylePropertyType();
    }

    [XmlElement("style", typeof (string))]
    [XmlElement("symbol", typeof (SymbolType))]

    public object Item
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.itemField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.itemField = value;
      }
    }

    public LabelStylePropertyType labelStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelStyleField = value;
      }
    }

        [XmlAttribute]
        public string topologyProperty
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.topologyPropertyField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.topologyPropertyField = value;
      }
    }

        [XmlAttribute]
        public string topologyType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.topologyTypeField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.topologyTypeField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopologyStyleType() {
      LicenseManager.Validate(typeof (TopologyStyleType));
        }
	}
  [Serializable]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [DebuggerStepThrough]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  public class SymbolType {
    private List<XmlElement> anyField;
    private SymbolTypeEnumeration symbolTypeField;
    private string transformField;
    private string aboutField;
    private string remoteSchemaField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SymbolType()
    {
      this.anyField = new List<XmlElement>();
    }

    [XmlAnyElement]
    public List<XmlElement> Any
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.anyField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.anyField = value;
      }
    }

        [XmlAttribute]
        public SymbolTypeEnumeration symbolType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.symbolTypeField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.symbolTypeField = value;
      }
    }

        [XmlAttribute(Form = XmlSchemaForm.Qualified)]
        public string transform
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.transformField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.transformField = value;
      }
    }

        [XmlAttribute(DataType = "anyURI")]
        public string about
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.aboutField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.aboutField = value;
      }
    }

        [XmlAttribute(DataType="anyURI", Form = XmlSchemaForm.Qualified)]
        public string remoteSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.remoteSchemaField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.remoteSchemaField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static SymbolType() {
      LicenseManager.Validate(typeof (SymbolType));
        }
	}
  [Serializable]
  [DesignerCategory("code")]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [DebuggerStepThrough]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  public class LabelStylePropertyType {
    private LabelStyleType labelStyleField;
    private string aboutField;
    private string remoteSchemaField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LabelStylePropertyType()
    {
      this.labelStyleField = new LabelStyleType();
    }

    public LabelStyleType LabelStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelStyleField = value;
      }
    }

        [XmlAttribute(DataType = "anyURI")]
        public string about
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.aboutField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.aboutField = value;
      }
    }

        [XmlAttribute(DataType="anyURI", Form = XmlSchemaForm.Qualified)]
        public string remoteSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.remoteSchemaField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.remoteSchemaField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LabelStylePropertyType() {
      LicenseManager.Validate(typeof (LabelStylePropertyType));
        }
	}
  [Serializable]
  [DebuggerStepThrough]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [DesignerCategory("code")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  public class LabelStyleType : BaseStyleDescriptorType
  {
    private string styleField;
    private LabelType labelField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LabelStyleType()
    {
      this.labelField = new LabelType();
    }

    public string style
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.styleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.styleField = value;
      }
    }

    public LabelType label
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LabelStyleType() {
      LicenseManager.Validate(typeof (LabelStyleType));
        }
	}
  [Serializable]
  [DesignerCategory("code")]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [DebuggerStepThrough]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  public class LabelType {
    private List<string> labelExpressionField;
    private List<string> textField;
    private string transformField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LabelType()
    {
      this.textField = new List<string>();
      this.labelExpressionField = new List<string>();
    }

    [XmlElement("LabelExpression")]
    public List<string> LabelExpression
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelExpressionField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelExpressionField = value;
      }
    }

    [XmlText]
    public List<string> Text
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.textField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.textField = value;
      }
    }

        [XmlAttribute(Form = XmlSchemaForm.Qualified)]
        public string transform
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.transformField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.transformField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static LabelType() {
      LicenseManager.Validate(typeof (LabelType));
        }
	}
  [Serializable]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [DebuggerStepThrough]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  public class GeometryStyleType : BaseStyleDescriptorType
  {
    private object itemField;
    private LabelStylePropertyType labelStyleField;
    private string geometryPropertyField;
    private string geometryTypeField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GeometryStyleType()
    {
      this.labelStyleField = new LabelStylePropertyType();
    }

    [XmlElement("style", typeof (string))]
    [XmlElement("symbol", typeof (SymbolType))]

    public object Item
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.itemField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.itemField = value;
      }
    }

    public LabelStylePropertyType labelStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelStyleField = value;
      }
    }

        [XmlAttribute]
        public string geometryProperty
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.geometryPropertyField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.geometryPropertyField = value;
      }
    }

        [XmlAttribute]
        public string geometryType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.geometryTypeField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.geometryTypeField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GeometryStyleType() {
      LicenseManager.Validate(typeof (GeometryStyleType));
        }
	}
  [Serializable]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [DebuggerStepThrough]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  public class FeatureStyleType : AbstractGMLType {
    private string featureConstraintField;
    private List<GeometryStylePropertyType> geometryStyleField;
    private List<TopologyStylePropertyType> topologyStyleField;
    private LabelStylePropertyType labelStyleField;
    private string featureTypeField;
    private string baseTypeField;
    private QueryGrammarEnumeration queryGrammarField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public FeatureStyleType()
    {
      this.labelStyleField = new LabelStylePropertyType();
      this.topologyStyleField = new List<TopologyStylePropertyType>();
      this.geometryStyleField = new List<GeometryStylePropertyType>();
    }

    public string featureConstraint
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.featureConstraintField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.featureConstraintField = value;
      }
    }

    [XmlElement("geometryStyle")]
    public List<GeometryStylePropertyType> geometryStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.geometryStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.geometryStyleField = value;
      }
    }

    [XmlElement("topologyStyle")]
    public List<TopologyStylePropertyType> topologyStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.topologyStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.topologyStyleField = value;
      }
    }

    public LabelStylePropertyType labelStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.labelStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.labelStyleField = value;
      }
    }

        [XmlAttribute]
        public string featureType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.featureTypeField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.featureTypeField = value;
      }
    }

        [XmlAttribute]
        public string baseType
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.baseTypeField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.baseTypeField = value;
      }
    }

        [XmlAttribute]
        public QueryGrammarEnumeration queryGrammar
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.queryGrammarField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.queryGrammarField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static FeatureStyleType() {
      LicenseManager.Validate(typeof (FeatureStyleType));
        }
	}
  [Serializable]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DebuggerStepThrough]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [DesignerCategory("code")]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  public class GeometryStylePropertyType {
    private GeometryStyleType geometryStyleField;
    private string aboutField;
    private string remoteSchemaField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GeometryStylePropertyType()
    {
      this.geometryStyleField = new GeometryStyleType();
    }

    public GeometryStyleType GeometryStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.geometryStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.geometryStyleField = value;
      }
    }

        [XmlAttribute(DataType = "anyURI")]
        public string about
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.aboutField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.aboutField = value;
      }
    }

        [XmlAttribute(DataType="anyURI", Form = XmlSchemaForm.Qualified)]
        public string remoteSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.remoteSchemaField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.remoteSchemaField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static GeometryStylePropertyType() {
      LicenseManager.Validate(typeof (GeometryStylePropertyType));
        }
	}
  [Serializable]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  public class TopologyStylePropertyType {
    private TopologyStyleType topologyStyleField;
    private string aboutField;
    private string remoteSchemaField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public TopologyStylePropertyType()
    {
      this.topologyStyleField = new TopologyStyleType();
    }

    public TopologyStyleType TopologyStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.topologyStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.topologyStyleField = value;
      }
    }

        [XmlAttribute(DataType = "anyURI")]
        public string about
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.aboutField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.aboutField = value;
      }
    }

        [XmlAttribute(DataType="anyURI", Form = XmlSchemaForm.Qualified)]
        public string remoteSchema
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.remoteSchemaField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.remoteSchemaField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static TopologyStylePropertyType() {
      LicenseManager.Validate(typeof (TopologyStylePropertyType));
        }
	}
  [Serializable]
  [DesignerCategory("code")]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  [DebuggerStepThrough]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [XmlInclude(typeof (StyleType))]
  public abstract class AbstractStyleType : AbstractGMLType {
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected AbstractStyleType()
    {
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    static AbstractStyleType() {
      LicenseManager.Validate(typeof (AbstractStyleType));
    }
  }
  [Serializable]
  [DebuggerStepThrough]
  [DesignerCategory("code")]
  [XmlType(Namespace = "http://www.opengis.net/gml")]
  [GeneratedCode("System.Xml", "4.6.1586.0")]
  [LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
  public class StyleType : AbstractStyleType
  {
    private List<FeatureStylePropertyType> featureStyleField;
    private GraphStylePropertyType graphStyleField;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StyleType()
    {
      this.graphStyleField = new GraphStylePropertyType();
      this.featureStyleField = new List<FeatureStylePropertyType>();
    }

    [XmlElement("featureStyle")]
    public List<FeatureStylePropertyType> featureStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.featureStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.featureStyleField = value;
      }
    }

    public GraphStylePropertyType graphStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.graphStyleField;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set
      {
        this.graphStyleField = value;
      }
    }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static StyleType() {
      LicenseManager.Validate(typeof (StyleType));
        }
	}
}
