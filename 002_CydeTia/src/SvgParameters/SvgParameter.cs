using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SvgParameters
{
	/// <summary>
	/// The SvgParameterType class describes an SVG parameter.
	/// </summary>
	[Serializable]
	[LicenseProvider(typeof(RuntimeLicenseProvider))]
	[XmlType(TypeName = "SvgParameter", Namespace = "http://www.opengis.net/se")]
	internal class SvgParameter
	{
		/// <summary>
		/// This is validated once, before the type is first used. A failed check makes every later
		/// use throw.
		/// </summary>
		static SvgParameter()
		{
			LicenseManager.Validate(typeof(SvgParameter));
		}

		/// <summary>
		/// default constructor
		/// </summary>
		internal SvgParameter()
		{
		}

		/// <summary>
		/// The fields are assigned directly. The name is written as an attribute and the value as
		/// the element's text.
		/// </summary>
		internal SvgParameter(string name, string val)
		{
			m_Name = name;
			m_Value = val;
		}

		#region PrivateMembers

		private string m_Name;
		private string m_Value;

		#endregion PrivateMembers

		#region Public_Properties

		/// <summary>
		/// Gets or sets the Name property.
		/// </summary>
		[XmlAttribute(AttributeName = "name", DataType = "string")]
		internal string Name { get { return this.m_Name; } set { this.m_Name = value; } }

		/// <summary>
		/// Gets or sets the Value property.
		/// </summary>
		[XmlText]
		internal string Value { get { return this.m_Value; } set { this.m_Value = value; } }

		#endregion Public_Properties
	}
}
