using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace CydeTia.MyWFS
{
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlInclude(typeof(LineStringType))]
	[XmlInclude(typeof(CurveType))]
	[DebuggerStepThrough]
	[Serializable]
	[XmlInclude(typeof(OrientableCurveType))]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[XmlInclude(typeof(CompositeCurveType))]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[DesignerCategory("code")]
	public abstract class AbstractCurveType : AbstractGeometricPrimitiveType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AbstractCurveType()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AbstractCurveType()
		{
			LicenseManager.Validate(typeof(AbstractCurveType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[XmlInclude(typeof(ArcStringByBulgeType))]
	[XmlInclude(typeof(ArcType))]
	[XmlInclude(typeof(ArcStringType))]
	[XmlInclude(typeof(ArcByBulgeType))]
	[XmlInclude(typeof(GeodesicStringType))]
	[XmlInclude(typeof(ClothoidType))]
	[XmlInclude(typeof(OffsetCurveType))]
	[XmlInclude(typeof(BSplineType))]
	[XmlInclude(typeof(GeodesicType))]
	[XmlInclude(typeof(BezierType))]
	[XmlInclude(typeof(CubicSplineType))]
	[XmlInclude(typeof(ArcByCenterPointType))]
	[XmlInclude(typeof(CircleByCenterPointType))]
	[XmlInclude(typeof(CircleType))]
	[XmlInclude(typeof(LineStringSegmentType))]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[DesignerCategory("code")]
	public abstract class AbstractCurveSegmentType
	{
		private string numDerivativesAtStartField;

		private string numDerivativesAtEndField;

		private string numDerivativeInteriorField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AbstractCurveSegmentType()
		{
			numDerivativesAtStartField = Localization.StringTable.GetString(455988);
			numDerivativesAtEndField = Localization.StringTable.GetString(455988);
			numDerivativeInteriorField = Localization.StringTable.GetString(455988);
		}

		[DefaultValue("0")]
		[XmlAttribute(DataType = "integer")]
		public string numDerivativesAtStart
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return numDerivativesAtStartField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				numDerivativesAtStartField = value;
			}
		}

		[XmlAttribute(DataType = "integer")]
		[DefaultValue("0")]
		public string numDerivativesAtEnd
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return numDerivativesAtEndField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				numDerivativesAtEndField = value;
			}
		}

		[XmlAttribute(DataType = "integer")]
		[DefaultValue("0")]
		public string numDerivativeInterior
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return numDerivativeInteriorField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				numDerivativeInteriorField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AbstractCurveSegmentType()
		{
			LicenseManager.Validate(typeof(AbstractCurveSegmentType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlInclude(typeof(RingType))]
	[XmlInclude(typeof(LinearRingType))]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	public abstract class AbstractRingType : AbstractGeometryType
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected AbstractRingType()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AbstractRingType()
		{
			LicenseManager.Validate(typeof(AbstractRingType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[XmlType(AnonymousType = true, Namespace = "http://www.opengis.net/gml")]
	public class AbstractGriddedSurfaceTypeRow
	{
		private DirectPositionListType posListField;

		private List<DirectPositionType> posField;

		private List<PointPropertyType> pointPropertyField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AbstractGriddedSurfaceTypeRow()
		{
			pointPropertyField = new List<PointPropertyType>();
			posField = new List<DirectPositionType>();
			posListField = new DirectPositionListType();
		}

		public DirectPositionListType posList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return posListField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				posListField = value;
			}
		}

		[XmlElement("pos")]
		public List<DirectPositionType> pos
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return posField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				posField = value;
			}
		}

		[XmlElement("pointProperty")]
		public List<PointPropertyType> pointProperty
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return pointPropertyField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				pointPropertyField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AbstractGriddedSurfaceTypeRow()
		{
			LicenseManager.Validate(typeof(AbstractGriddedSurfaceTypeRow));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	public class DirectPositionListType
	{
		private string srsNameField;

		private string srsDimensionField;

		private string countField;

		private List<double> textField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DirectPositionListType()
		{
			textField = new List<double>();
		}

		[XmlAttribute(DataType = "anyURI")]
		public string srsName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return srsNameField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				srsNameField = value;
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string srsDimension
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return srsDimensionField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				srsDimensionField = value;
			}
		}

		[XmlAttribute(DataType = "positiveInteger")]
		public string count
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return countField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				countField = value;
			}
		}

		[XmlIgnore]
		public List<double> Text
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return textField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				textField = value;
			}
		}

		[XmlText]
		public string TextValue
		{
			get
			{
				return textField == null ? null : string.Join(" ", textField.ConvertAll<string>(XmlConvert.ToString));
			}
			set
			{
				textField = new List<double>(Array.ConvertAll<string, double>((value ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries), XmlConvert.ToDouble));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static DirectPositionListType()
		{
			LicenseManager.Validate(typeof(DirectPositionListType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	public class SphereType : AbstractGriddedSurfaceType
	{
		private CurveInterpolationType horizontalCurveTypeField;

		private CurveInterpolationType verticalCurveTypeField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SphereType()
		{
			horizontalCurveTypeField = CurveInterpolationType.circularArc3Points;
			verticalCurveTypeField = CurveInterpolationType.circularArc3Points;
		}

		[XmlAttribute]
		public CurveInterpolationType horizontalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return horizontalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				horizontalCurveTypeField = value;
			}
		}

		[XmlAttribute]
		public CurveInterpolationType verticalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return verticalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				verticalCurveTypeField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static SphereType()
		{
			LicenseManager.Validate(typeof(SphereType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	public class CylinderType : AbstractGriddedSurfaceType
	{
		private CurveInterpolationType horizontalCurveTypeField;

		private CurveInterpolationType verticalCurveTypeField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CylinderType()
		{
			horizontalCurveTypeField = CurveInterpolationType.circularArc3Points;
			verticalCurveTypeField = CurveInterpolationType.linear;
		}

		[XmlAttribute]
		public CurveInterpolationType horizontalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return horizontalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				horizontalCurveTypeField = value;
			}
		}

		[XmlAttribute]
		public CurveInterpolationType verticalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return verticalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				verticalCurveTypeField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CylinderType()
		{
			LicenseManager.Validate(typeof(CylinderType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[DebuggerStepThrough]
	public class ConeType : AbstractGriddedSurfaceType
	{
		private CurveInterpolationType horizontalCurveTypeField;

		private CurveInterpolationType verticalCurveTypeField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ConeType()
		{
			horizontalCurveTypeField = CurveInterpolationType.circularArc3Points;
			verticalCurveTypeField = CurveInterpolationType.linear;
		}

		[XmlAttribute]
		public CurveInterpolationType horizontalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return horizontalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				horizontalCurveTypeField = value;
			}
		}

		[XmlAttribute]
		public CurveInterpolationType verticalCurveType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return verticalCurveTypeField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				verticalCurveTypeField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ConeType()
		{
			LicenseManager.Validate(typeof(ConeType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[Serializable]
	[DesignerCategory("code")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	public class RectangleType : AbstractSurfacePatchType
	{
		private AbstractRingPropertyType exteriorField;

		private SurfaceInterpolationType interpolationField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RectangleType()
		{
			exteriorField = new AbstractRingPropertyType();
			interpolationField = SurfaceInterpolationType.planar;
		}

		public AbstractRingPropertyType exterior
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return exteriorField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				exteriorField = value;
			}
		}

		[XmlAttribute]
		public SurfaceInterpolationType interpolation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return interpolationField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				interpolationField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RectangleType()
		{
			LicenseManager.Validate(typeof(RectangleType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[DebuggerStepThrough]
	[Serializable]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[DesignerCategory("code")]
	public class AbstractRingPropertyType
	{
		private AbstractRingType ringField;

		public AbstractRingType _Ring
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ringField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ringField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public AbstractRingPropertyType()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static AbstractRingPropertyType()
		{
			LicenseManager.Validate(typeof(AbstractRingPropertyType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[Serializable]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	public class RingType : AbstractRingType
	{
		private List<CurvePropertyType> curveMemberField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RingType()
		{
			curveMemberField = new List<CurvePropertyType>();
		}

		[XmlElement("curveMember")]
		public List<CurvePropertyType> curveMember
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return curveMemberField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				curveMemberField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RingType()
		{
			LicenseManager.Validate(typeof(RingType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[Serializable]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	public class CurvePropertyType
	{
		private AbstractCurveType curveField;

		private string remoteSchemaField;

		public AbstractCurveType _Curve
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return curveField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				curveField = value;
			}
		}

		[XmlAttribute(DataType = "anyURI", Form = XmlSchemaForm.Qualified)]
		public string remoteSchema
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return remoteSchemaField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				remoteSchemaField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurvePropertyType()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CurvePropertyType()
		{
			LicenseManager.Validate(typeof(CurvePropertyType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[Serializable]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	public class OrientableCurveType : AbstractCurveType
	{
		private CurvePropertyType baseCurveField;

		private SignType orientationField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public OrientableCurveType()
		{
			baseCurveField = new CurvePropertyType();
			orientationField = SignType.Item1;
		}

		public CurvePropertyType baseCurve
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return baseCurveField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				baseCurveField = value;
			}
		}

		[XmlAttribute]
		[DefaultValue(SignType.Item1)]
		public SignType orientation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return orientationField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				orientationField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static OrientableCurveType()
		{
			LicenseManager.Validate(typeof(OrientableCurveType));
		}
	}
	[GeneratedCode("System.Xml", "4.6.1586.0")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[LicenseProvider(typeof(LicensingSupport.GmlLicenseProvider))]
	[XmlType(Namespace = "http://www.opengis.net/gml")]
	public class CurveType : AbstractCurveType
	{
		private List<AbstractCurveSegmentType> segmentsField;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public CurveType()
		{
			segmentsField = new List<AbstractCurveSegmentType>();
		}

		[XmlArrayItem("_CurveSegment", IsNullable = false)]
		public List<AbstractCurveSegmentType> segments
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return segmentsField;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				segmentsField = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static CurveType()
		{
			LicenseManager.Validate(typeof(CurveType));
		}
	}
}
