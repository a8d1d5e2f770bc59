/*
 * Holds a point placement and a line placement for a label. Each is paired with a Specified flag
 * that its setter raises, so serialization writes only the placements that were assigned. A
 * one-time license check runs before first use.
 */
using System;
using System.ComponentModel;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace StyleLabels
{
    [Serializable]
    [XmlType(Namespace = "http://www.opengis.net/se", TypeName = "LabelPlacement"), global::System.ComponentModel.LicenseProviderAttribute(typeof(global::Licensing2.LicenseKeyProvider))]
    internal class LabelPlacement
    {
        /// <summary>
        /// These flags follow the XmlSerializer convention where a bool named after a member plus
        /// Specified decides whether that member is written. Only the setters raise them and
        /// nothing here lowers them, so clear a flag directly to drop its element.
        /// </summary>
        [XmlIgnore]
        internal bool LinePlacementSpecified;

        private StyleLinePlacements.LinePlacement linePlacement;

        private SePlacementTypes.PointPlacement pointPlacement;

        [XmlIgnore]
        internal bool PointPlacementSpecified;

        [XmlElement(ElementName = "PointPlacement", Type = typeof(SePlacementTypes.PointPlacement), IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal SePlacementTypes.PointPlacement PointPlacement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.pointPlacement;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Assigning null still marks the placement as specified, and setting both
                // placements marks both, since nothing here keeps them exclusive.
                this.pointPlacement = value;
                this.PointPlacementSpecified = true;
            }
        }

        [XmlElement(ElementName = "LinePlacement", Type = typeof(StyleLinePlacements.LinePlacement), IsNullable = false, Form = XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal StyleLinePlacements.LinePlacement LinePlacement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.linePlacement;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Same rule as PointPlacement: the flag follows any assignment, including null.
                this.linePlacement = value;
                this.LinePlacementSpecified = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LabelPlacement()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static LabelPlacement()
        {
            global::System.ComponentModel.LicenseManager.Validate(typeof(LabelPlacement));
        }
    }

}
