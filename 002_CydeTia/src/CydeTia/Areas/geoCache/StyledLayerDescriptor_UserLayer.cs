/*
 * Models the SLD UserLayer element as a mutable object laid out for XML serialization. Description
 * and RemoteOws are created on first read, and any read or write of them raises the matching
 * Specified flag, which stays out of the XML. Style and feature-constraint lists sit in fields
 * reached only through get/set method pairs. Initializing the type runs a license check first.
 */
using FeatureConstraint = FeatureTypeConstraints.FeatureTypeConstraint;
using LocalizedText = DescriptionModel.Description;
using RemoteOwsService = SldRemoteOws.RemoteOws;
using UserStyle = UserStyleModel.UserStyle;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace StyledLayerDescriptor
{
    [System.SerializableAttribute()]
    [System.ComponentModel.LicenseProviderAttribute(typeof(LicenseProviderType))]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "UserLayer", Namespace = "http://www.opengis.net/sld")]
    internal class UserLayer
    {

        private string nameField;

        /// <summary>
        /// Set by every write of Description and by any read that finds it null; nothing here
        /// clears it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool DescriptionSpecified;

        private LocalizedText descriptionField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        internal bool RemoteOwsSpecified;

        private RemoteOwsService remoteOwsField;

        private System.Collections.Generic.List<UserStyle> userStylesField;

        private System.Collections.Generic.List<FeatureConstraint> layerFeaturesField;

        static UserLayer()
        {
            // Validate throws when no license is granted. Because this runs in the static
            // constructor, every later use of the type then fails with a
            // TypeInitializationException.
            System.ComponentModel.LicenseManager.Validate(typeof(UserLayer));
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/sld")]
        internal string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(ElementName = "Description", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal LocalizedText Description
        {
            get
            {
                // A read never returns null. It substitutes an empty description and marks it
                // specified, so just inspecting the property changes the flag.
                if ((this.descriptionField == null))
                {
                    this.descriptionField = new LocalizedText();
                    this.DescriptionSpecified = true;
                }
                return this.descriptionField;
            }
            set
            {
                // Assigning null still sets the flag, and the next read replaces the null with an
                // empty description.
                this.descriptionField = value;
                this.DescriptionSpecified = true;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Type = typeof(RemoteOwsService), ElementName = "RemoteOWS", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
        internal RemoteOwsService RemoteOws
        {
            get
            {
                // Same lazy pattern as Description: reading a missing RemoteOws creates an empty
                // one and sets RemoteOwsSpecified.
                if ((this.remoteOwsField == null))
                {
                    this.remoteOwsField = new RemoteOwsService();
                    this.RemoteOwsSpecified = true;
                }
                return this.remoteOwsField;
            }
            set
            {
                this.remoteOwsField = value;
                this.RemoteOwsSpecified = true;
            }
        }

        internal System.Collections.Generic.List<UserStyle> GetUserStyles()
        {
            // Returns the stored list itself, which is null until SetUserStyles has been called.
            return this.userStylesField;
        }

        internal void SetUserStyles(System.Collections.Generic.List<UserStyle> value)
        {
            // Stores the caller's list by reference, so later changes to it show through
            // GetUserStyles.
            this.userStylesField = value;
        }

        internal System.Collections.Generic.List<FeatureConstraint> GetLayerFeatures()
        {
            // Like GetUserStyles, this returns null until SetLayerFeatures has been called.
            return this.layerFeaturesField;
        }

        internal void SetLayerFeatures(System.Collections.Generic.List<FeatureConstraint> value)
        {
            this.layerFeaturesField = value;
        }
    }
}
