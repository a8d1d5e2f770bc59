/*
 * Styles a line by extending the base symbolizer with a stroke, a geometry selection and a
 * perpendicular offset, each paired with a Specified flag that decides whether it is serialized.
 * The Stroke and Geometry getters create an empty object on first read when none is set, so merely
 * reading them both allocates and marks them specified. A one-time license check runs before first
 * use.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace StyleSymbolizers
{
    [Serializable]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "LineSymbolizer")]
    internal class LineSymbolizer : SymbolizerModel.BaseSymbolizer
    {
        [XmlIgnore]
        internal bool GeometrySpecified;

        private OgcGeometry.OgcGeometryFilter geometry;

        /// <summary>
        /// The property behind this field is serialized as the PerpendicularOffset element, while
        /// its flag is PrependicularOffsetSpecified to match the property name, as the Specified
        /// convention requires.
        /// </summary>
        private Double prependicularOffset;

        private StrokeModel.Stroke stroke;

        [XmlIgnore]
        internal bool PrependicularOffsetSpecified;

        [XmlIgnore]
        internal bool StrokeSpecified;

        [XmlElement(ElementName = "Stroke", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false, Type = typeof(StrokeModel.Stroke))]
        internal StrokeModel.Stroke Stroke
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // On a fresh instance a get returns a new default Stroke and raises
                // StrokeSpecified. A later serialization then writes a Stroke element even if the
                // caller only inspected it.
                if (stroke == null)
                {
                    stroke = new global::StrokeModel.Stroke();
                    StrokeSpecified = true;
                }
                return stroke;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Setting null raises the flag, but the next get replaces null with a new Stroke,
                // so a null assignment never reads back as null.
                stroke = value;
                StrokeSpecified = true;
            }
        }

        [XmlElement(ElementName = "Geometry", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false, Type = typeof(OgcGeometry.OgcGeometryFilter))]
        internal OgcGeometry.OgcGeometryFilter Geometry
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Geometry follows the same lazy pattern as Stroke: the first read creates an
                // empty filter and raises GeometrySpecified.
                if (geometry == null)
                {
                    geometry = new global::OgcGeometry.OgcGeometryFilter();
                    GeometrySpecified = true;
                }
                return geometry;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                geometry = value;
                GeometrySpecified = true;
            }
        }

        [XmlElement(ElementName = "PerpendicularOffset", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
        internal Double PrependicularOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return prependicularOffset;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                prependicularOffset = value;
                PrependicularOffsetSpecified = true;
            }
        }

        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LineSymbolizer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LineSymbolizer()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(LineSymbolizer));
        }
    }


}
