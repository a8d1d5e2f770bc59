using LocalizedText = DescriptionModel.Description;
using NamedFeatureType = FeatureTypeConstraints.FeatureTypeConstraint;
using RemoteOwsService = SldRemoteOws.RemoteOws;
using UserStyle = UserStyleModel.UserStyle;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace UserLayers
{
	/// <summary>
	/// A User-defined Layer (UL) shall be a layer of geographic information built by a portrayal service from a specification that is provided by an external agent to the service.
	/// </summary>
	[Serializable]
	[LicenseProvider(typeof(RuntimeLicenseProvider))]
	[XmlType(TypeName = "UserLayer", Namespace = "http://www.opengis.net/sld")]
	internal class StyledUserLayer
	{
		#region PrivateMembers

		private string m_Name;

		/// <summary>
		/// These flags mark Description and RemoteOws as assigned or created on read. Name has no
		/// flag, so a null name is simply absent.
		/// </summary>
		[XmlIgnore]
		internal bool DescriptionSet;

		[XmlIgnore]
		internal bool RemoteOwsSet;
		private List<UserStyle> m_UserStyles;
		private List<NamedFeatureType> m_FeatureTypes;

		#endregion PrivateMembers

		static StyledUserLayer()
		{
			// This runs once, before first use of the type. If validation throws, the type cannot
			// be initialized afterwards.
			LicenseManager.Validate(typeof(StyledUserLayer));
		}

		#region Public_Properties

		/// <summary>
		/// Name of the UL.
		/// </summary>
		[XmlElement(ElementName = "Name", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, DataType = "string", Namespace = "http://www.opengis.net/sld")]
		internal string Name { get { return this.m_Name; } set { this.m_Name = value; } }

		/// <summary>
		/// Human-readable description of UL.
		/// </summary>
		[XmlElement(ElementName = "Description", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
		internal LocalizedText Description
		{
			get
			{
				// Reading Description creates an empty one and sets DescriptionSet, so a read
				// alone makes it look supplied.
				if (this.m_Description == null)
				{
					this.m_Description = new LocalizedText();
					this.DescriptionSet = true;
				}
				return this.m_Description;
			}
			set
			{
				this.m_Description = value;
				this.DescriptionSet = true;
			}
		}

		private LocalizedText m_Description;

		/// <summary>
		/// Defines remote OWS resource.
		/// </summary>
		[XmlElement(Type = typeof(RemoteOwsService), ElementName = "RemoteOWS", IsNullable = false, Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.opengis.net/sld")]
		internal RemoteOwsService RemoteOws
		{
			get
			{
				// As with Description, a read creates an empty RemoteOws and sets RemoteOwsSet.
				if (this.m_RemoteOws == null)
				{
					this.m_RemoteOws = new RemoteOwsService();
					this.RemoteOwsSet = true;
				}
				return this.m_RemoteOws;
			}
			set
			{
				this.m_RemoteOws = value;
				this.RemoteOwsSet = true;
			}
		}

		private RemoteOwsService m_RemoteOws;

		#endregion Public_Properties

		#region Internal_Properties

		/// <summary>
		/// User styles of the UL.
		/// </summary>
		internal List<UserStyle> GetUserStyles()
		{
			return this.m_UserStyles;
		}

		/// <summary>
		/// The caller's list is stored as given, and null is accepted.
		/// </summary>
		internal void SetUserStyles(List<UserStyle> value)
		{
			this.m_UserStyles = value;
		}

		/// <summary>
		/// Feature types of the UL.
		/// </summary>
		internal List<NamedFeatureType> GetFeatureTypes()
		{
			return this.m_FeatureTypes;
		}

		internal void SetFeatureTypes(List<NamedFeatureType> value)
		{
			this.m_FeatureTypes = value;
		}

		#endregion Internal_Properties
	}
}
