/*
 * Models two SLD elements, a user layer and a user style, with XML attributes declaring their
 * element names in the SLD and SE namespaces. Both track which parts were set through XML-ignored
 * changed flags that setters and lazy getters raise. A UserLayer holds its name, description,
 * remote OWS source and two lists, feature type constraints and user styles, reached only through
 * get and set methods. A UserStyle holds its name, description, default marker and feature type
 * styles. Each class validates its license in a static constructor before first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Licensing2;
using Sld.Styles;
using MapContext.Description;
using SldRemoteOws;
using Sld.FeatureTypes;

namespace Sld.Layers
{
    [XmlTypeAttribute(TypeName = "UserLayer", Namespace = "http://www.opengis.net/sld")]
    [System.SerializableAttribute()]
    [LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class UserLayer
    {
        /// <summary>
        /// The matching setters raise these flags, and so do the getters when they create a
        /// default; Name has no flag.
        /// </summary>
        [XmlIgnoreAttribute()]
        internal bool DescriptionChanged;

        [XmlIgnoreAttribute()]
        internal bool RemoteOwsChanged;

        private string m_Name;
        private Description2 m_Description;
        private RemoteOws m_RemoteOWS;
        private List<FeatureTypeConstraint> m_LayerStyles;
        private List<UserStyle> m_UserStyle;

        [XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/sld")]
        internal string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        [XmlElementAttribute(ElementName = "Description", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal Description2 LayerDescription
        {
            get
            {
                // A first read on a fresh layer creates an empty Description2 and sets
                // DescriptionChanged, so the flag turns true even if no caller assigned one.
                if (this.m_Description == null)
                {
                    this.m_Description = new Description2();
                    this.DescriptionChanged = true;
                }
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;
                this.DescriptionChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "RemoteOWS", Type = typeof(RemoteOws), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal RemoteOws OwsService
        {
            get
            {
                if (this.m_RemoteOWS == null)
                {
                    this.m_RemoteOWS = new RemoteOws();
                    this.RemoteOwsChanged = true;
                }
                return this.m_RemoteOWS;
            }
            set
            {
                this.m_RemoteOWS = value;
                this.RemoteOwsChanged = true;
            }
        }

        /// <summary>
        /// Unlike the properties, this returns the stored list as is: null until SetLayerStyles is
        /// called, with no default created and no flag.
        /// </summary>
        internal List<FeatureTypeConstraint> GetLayerStyles()
        {
            return this.m_LayerStyles;
        }

        internal void SetLayerStyles(List<FeatureTypeConstraint> layerStyles)
        {
            // The caller's list reference is kept, not copied, so later changes to that list show
            // through here.
            this.m_LayerStyles = layerStyles;
        }

        /// <summary>
        /// Follows the layer-style pattern: null until SetUserStyles stores a list, and the stored
        /// reference is returned directly.
        /// </summary>
        internal List<UserStyle> GetUserStyles()
        {
            return this.m_UserStyle;
        }

        internal void SetUserStyles(List<UserStyle> userStyles)
        {
            this.m_UserStyle = userStyles;
        }

        static UserLayer()
        {
            LicenseManager.Validate(typeof(UserLayer));
        }
    }
}

namespace Sld.Styles
{
    [XmlTypeAttribute(TypeName = "UserStyle", Namespace = "http://www.opengis.net/sld")]
    [System.SerializableAttribute()]
    [LicenseProviderAttribute(typeof(LicenseKeyProvider))]
    internal class UserStyle
    {
        [XmlIgnoreAttribute()]
        internal bool DescriptionChanged;

        [XmlIgnoreAttribute()]
        internal bool FeatureTypeStylesChanged;

        [XmlIgnoreAttribute()]
        internal bool IsDefaultChanged;

        [XmlIgnoreAttribute()]
        internal bool NameChanged;

        private Description2 m_Description;
        private List<Se.Styling.FeatureTypeStyle> m_FeatureTypeStyle;
        /// <summary>
        /// IsDefault is an int rather than a bool; it starts at 0, and a setter call marks
        /// IsDefaultChanged even when it writes 0.
        /// </summary>
        private int m_isDefault;
        private string m_Name;

        [XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/sld")]
        internal string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
                NameChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "Description", Type = typeof(Description2), IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal Description2 StyleDescription
        {
            get
            {
                if (this.m_Description == null)
                {
                    this.m_Description = new Description2();
                    this.DescriptionChanged = true;
                }
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;
                this.DescriptionChanged = true;
            }
        }

        [XmlElementAttribute(ElementName = "IsDefault", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal int IsDefault
        {
            get
            {
                return this.m_isDefault;
            }
            set
            {
                this.m_isDefault = value;
                this.IsDefaultChanged = true;
            }
        }

        /// <summary>
        /// This element is declared in the SE namespace while the other UserStyle elements use the
        /// SLD namespace.
        /// </summary>
        [XmlElementAttribute(ElementName = "FeatureTypeStyle", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/se")]
        internal List<Se.Styling.FeatureTypeStyle> FeatureTypeStyles
        {
            get
            {
                // A first read returns a new empty list and sets FeatureTypeStylesChanged, so
                // callers can add styles straight to the getter's result; the list's own Add never
                // touches the flag.
                if (this.m_FeatureTypeStyle == null)
                {
                    this.m_FeatureTypeStyle = new List<Se.Styling.FeatureTypeStyle>();
                    this.FeatureTypeStylesChanged = true;
                }
                return this.m_FeatureTypeStyle;
            }
            set
            {
                this.m_FeatureTypeStyle = value;
                this.FeatureTypeStylesChanged = true;
            }
        }

        /// <summary>
        /// Leaves all fields null or 0 and all four flags false.
        /// </summary>
        internal UserStyle()
        {
        }

        internal UserStyle(string name)
        {
            // Assigning through the property rather than the field sets NameChanged, so
            // UserStyle("roads") starts with that flag true while the parameterless constructor
            // leaves it false.
            this.Name = name;
        }

        static UserStyle()
        {
            // Runs once before the first UserStyle is used; a failed license check makes every
            // later use of the type throw.
            LicenseManager.Validate(typeof(UserStyle));
        }
    }
}
