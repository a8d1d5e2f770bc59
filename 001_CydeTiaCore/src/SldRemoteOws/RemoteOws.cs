/*
 * Pairs a service type with an online resource to describe a remote OWS source in SLD XML. Both
 * properties are plain pass-throughs with no lazy creation and no Specified flags.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace SldRemoteOws
{
	[Serializable()]
	[LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
	[XmlType(TypeName = "RemoteOWS", Namespace = "http://www.opengis.net/sld")]
	internal class RemoteOws
	{
	
		private XlinkTypes.OnlineResource2 onlineResource;
		
		private ServiceTypes.OwsService service;

		[System.Xml.Serialization.XmlElementAttribute(ElementName="Service", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
		internal ServiceTypes.OwsService Service
		{
			get
			{
				// Returns whatever was last assigned, and the field's default when nothing was.
				return this.service;
			}
			set
			{
				this.service = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(Type=typeof(XlinkTypes.OnlineResource2), ElementName="OnlineResource", IsNullable=false, Form=System.Xml.Schema.XmlSchemaForm.Qualified, Namespace="http://www.opengis.net/sld")]
		internal XlinkTypes.OnlineResource2 OnlineResource
		{
			get
			{
				// Unlike the lazily created members elsewhere, this getter returns null until a
				// resource is assigned.
				return this.onlineResource;
			}
			set
			{
				this.onlineResource = value;
			}
		}

		static RemoteOws()
		{
			LicenseManager.Validate(typeof(RemoteOws));
		}
    }
}
