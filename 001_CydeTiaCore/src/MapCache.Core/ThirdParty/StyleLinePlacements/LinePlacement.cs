/*
 * Describes line placement with a perpendicular offset, an initial gap, a gap and three integer
 * values (IsRepeated, IsAligned, GeneralizeLine). The three doubles each have a Specified flag
 * raised by their setter, so they are written only once assigned. The three integers have no flag
 * and are always written. A one-time license check runs before the type is first used.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace StyleLinePlacements
{
    [Serializable]
    [global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "LinePlacement")]
    internal class LinePlacement
    {

        // Fields
        [XmlIgnore]
        internal bool GapSpecified;

        /// <summary>
        /// Like GapSpecified and PerpendicularOffsetSpecified, this flag starts false and turns
        /// true only through its property's setter. Assigning 0 still raises it, so an explicit
        /// zero is written while an untouched value is omitted.
        /// </summary>
        [XmlIgnore]
        internal bool InitialGapSpecified;

        // Properties
        [XmlElement(ElementName = "PerpendicularOffset", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
        internal double PerpendicularOffset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return perpendicularOffset;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                perpendicularOffset = value;
                PerpendicularOffsetSpecified = true;
            }
        }

        /// <summary>
        /// DataType int ties these values to xs:int. They are plain ints rather than bools, so any
        /// integer, not just 0 or 1, is stored and written as given.
        /// </summary>
        [XmlElement(ElementName = "IsRepeated", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false, DataType = "int")]
        internal int IsRepeated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isRepeated;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isRepeated = value;
            }
        }

        [XmlElement(ElementName = "InitialGap", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
        internal double InitialGap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return initialGap;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                initialGap = value;
                InitialGapSpecified = true;
            }
        }

        [XmlElement(ElementName = "Gap", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false)]
        internal double Gap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return gap;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Example: a new instance with only Gap = 10 assigned has GapSpecified true and
                // InitialGapSpecified false. Under the Specified convention the output carries Gap
                // 10 and leaves InitialGap out, even though InitialGap still reads back as 0.
                gap = value;
                GapSpecified = true;
            }
        }

        [XmlElement(ElementName = "IsAligned", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false, DataType = "int")]
        internal int IsAligned
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isAligned;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isAligned = value;
            }
        }

        [XmlElement(ElementName = "GeneralizeLine", Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se", IsNullable = false, DataType = "int")]
        internal int GeneralizeLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return generalizeLine;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                generalizeLine = value;
            }
        }

        private double gap;

        private int generalizeLine;

        private double initialGap;

        private int isAligned;

        private int isRepeated;

        private double perpendicularOffset;

        /// <summary>
        /// This flag is declared apart from the other two but is raised the same way, by the
        /// PerpendicularOffset setter, and is never lowered here.
        /// </summary>
        [XmlIgnore]
        internal bool PerpendicularOffsetSpecified;
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LinePlacement()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LinePlacement()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(LinePlacement));
        }
    }

}
