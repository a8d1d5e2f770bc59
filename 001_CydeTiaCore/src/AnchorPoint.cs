/*
 * Holds an anchor point as two doubles that XmlSerializer maps to AnchorPointX and AnchorPointY
 * elements in the SE namespace, with one flag per coordinate that turns true when that coordinate
 * is assigned through its property.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace AnchorPointModel
{
	[Serializable]
	[XmlType(TypeName = "AnchorPoint", Namespace = "http://www.opengis.net/se")]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	class AnchorPoint
	{
		[XmlIgnore]
		internal bool anchorXSpecified;

        double anchorX;

		[XmlElement(ElementName = "AnchorPointX", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal double AnchorPointX
		{
			get
			{
				return anchorX;
			}
			set
			{
				anchorX = value;
				anchorXSpecified = true;
			}
		}

		[XmlIgnore]
		internal bool anchorYSpecified;

        double anchorY;

		[XmlElement(ElementName = "AnchorPointY", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal double AnchorPointY
		{
			get
			{
				return anchorY;
			}
			set
			{
				anchorY = value;
				anchorYSpecified = true;
			}
		}

		internal AnchorPoint()
		{
		}

		/// <summary>
		/// Writes the fields directly, so both Specified flags stay false until the properties are
		/// assigned.
		/// </summary>
		internal AnchorPoint(double x, double y)
		{
            anchorX = x;
			anchorY = y;
		}

        /// <summary>
        /// Validation runs once, before the type is first used; a failure surfaces as a
        /// TypeInitializationException.
        /// </summary>
        static AnchorPoint()
        {
            LicenseManager.Validate(typeof(AnchorPoint));
        }
	}
}
