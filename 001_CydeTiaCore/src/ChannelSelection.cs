/*
 * Describes which source channels feed the red, green, blue and gray outputs, each a
 * SelectedChannel serialized under its own SE element. Each channel has a backing field and a
 * flag, and the flag turns true whenever the channel is assigned or first read while empty, so
 * just reading a property marks that channel as present.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ChannelSelections
{
	[Serializable]
	[XmlType(TypeName = "ChannelSelection", Namespace = "http://www.opengis.net/se")]
    [LicenseProvider(typeof(Licensing2.LicenseKeyProvider))]
    class ChannelSelection
	{
		[XmlIgnore]
		internal bool blueSpecified;

        SldChannels.SelectedChannel blueChannel;

		[XmlElement(Type = typeof(SldChannels.SelectedChannel), ElementName = "RedChannel", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal SldChannels.SelectedChannel RedChannel
		{
			get
			{
				// Reading an empty channel creates a default SelectedChannel and sets its flag, so
				// a getter never returns null but does change state.
				if (redChannel == null)
				{
					redChannel = new SldChannels.SelectedChannel();
					redSpecified = true;
				}

				return redChannel;
			}
			// Assigning null still sets the flag, and the next read then replaces the null with a
			// new instance.
			set
			{
				redChannel = value;
				redSpecified = true;
			}
		}

		[XmlIgnore]
		internal bool graySpecified;

        SldChannels.SelectedChannel grayChannel;

		[XmlElement(Type = typeof(SldChannels.SelectedChannel), ElementName = "GrayChannel", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal SldChannels.SelectedChannel GrayChannel
		{
			get
			{
				if (grayChannel == null)
				{
					grayChannel = new SldChannels.SelectedChannel();
					graySpecified = true;
				}

				return grayChannel;
			}
			set
			{
				grayChannel = value;
				graySpecified = true;
			}
		}

		[XmlIgnore]
		internal bool greenSpecified;

        SldChannels.SelectedChannel greenChannel;

		[XmlElement(Type = typeof(SldChannels.SelectedChannel), ElementName = "GreenChannel", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal SldChannels.SelectedChannel GreenChannel
		{
			get
			{
				if (greenChannel == null)
				{
					greenChannel = new SldChannels.SelectedChannel();
					greenSpecified = true;
				}

				return greenChannel;
			}
			set
			{
				greenChannel = value;
				greenSpecified = true;
			}
		}

		/// <summary>
		/// Backing field for RedChannel; its flag, redSpecified, is declared at the end of the
		/// class.
		/// </summary>
		SldChannels.SelectedChannel redChannel;

		[XmlElement(Type = typeof(SldChannels.SelectedChannel), ElementName = "BlueChannel", Form = System.Xml.Schema.XmlSchemaForm.Qualified, IsNullable = false, Namespace = "http://www.opengis.net/se")]
		internal SldChannels.SelectedChannel BlueChannel
		{
			get
			{
				if (blueChannel == null)
				{
					blueChannel = new SldChannels.SelectedChannel();
					blueSpecified = true;
				}

				return blueChannel;
			}
			set
			{
				blueChannel = value;
				blueSpecified = true;
			}
		}

		[XmlIgnore]
		internal bool redSpecified;

		public ChannelSelection()
		{
		}

        /// <summary>
        /// Runs once before first access; if validation fails, every later use of the type throws.
        /// </summary>
        static ChannelSelection()
        {
            LicenseManager.Validate(typeof(ChannelSelection));
        }
	}
}
