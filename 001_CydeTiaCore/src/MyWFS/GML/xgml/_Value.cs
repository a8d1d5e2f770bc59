using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace CydeTia.MyWFS
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.opengis.net/gml")]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(QuantityPropertyType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(CountPropertyType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(CategoryPropertyType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(ScalarValuePropertyType))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(BooleanPropertyType))]
	[System.ComponentModel.LicenseProviderAttribute(typeof(LicensingSupport.GmlLicenseProvider))]
	[DesignerCategoryAttribute("code")]
	[DebuggerStepThroughAttribute()]
	public class ValuePropertyType
	{

		private bool booleanField;

		private CodeType1 categoryField;

		private MeasureType quantityField;

		private string countField;

		private string booleanListField;

		private CodeOrNullListType categoryListField;

		private MeasureOrNullListType quantityListField;

		private string countListField;

		private CategoryExtentType categoryExtentField;

		private QuantityExtentType quantityExtentField;

		private string countExtentField;

		private CompositeValueType compositeValueField;

		private object objectField;

		private string nullField;

		private string remoteSchemaField;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ValuePropertyType()
		{
			this.compositeValueField = new CompositeValueType();
			this.quantityExtentField = new QuantityExtentType();
			this.categoryExtentField = new CategoryExtentType();
			this.quantityListField = new MeasureOrNullListType();
			this.categoryListField = new CodeOrNullListType();
			this.quantityField = new MeasureType();
			this.categoryField = new CodeType1();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static ValuePropertyType()
		{
			LicenseManager.Validate(typeof(ValuePropertyType));
		}
		public bool Boolean
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.booleanField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.booleanField = value;
			}
		}

		public CodeType1 Category
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.categoryField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.categoryField = value;
			}
		}

		public MeasureType Quantity
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.quantityField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.quantityField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
		public string Count
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.countField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.countField = value;
			}
		}

		public string BooleanList
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.booleanListField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.booleanListField = value;
			}
		}

		public CodeOrNullListType CategoryList
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.categoryListField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.categoryListField = value;
			}
		}

		public MeasureOrNullListType QuantityList
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.quantityListField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.quantityListField = value;
			}
		}

		public string CountList
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.countListField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.countListField = value;
			}
		}

		public CategoryExtentType CategoryExtent
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.categoryExtentField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.categoryExtentField = value;
			}
		}

		public QuantityExtentType QuantityExtent
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.quantityExtentField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.quantityExtentField = value;
			}
		}

		public string CountExtent
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.countExtentField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.countExtentField = value;
			}
		}

		public CompositeValueType CompositeValue
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.compositeValueField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.compositeValueField = value;
			}
		}

		public object _Object
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.objectField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.objectField = value;
			}
		}

		public string Null
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
			{
				return this.nullField;
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
			{
				this.nullField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "anyURI", Form = System.Xml.Schema.XmlSchemaForm.Qualified)]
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
	}
}
