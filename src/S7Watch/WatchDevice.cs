using System;
using System.ComponentModel;
using System.Xml.Linq;
using IPS7Lnk.Advanced;
using S7Watch.ComponentModel;

namespace S7Watch {
    /// <summary>
    /// Represents a connectable PLC device and channel.
    /// </summary>
    public class WatchDevice : Observable {
        /// <summary>
        /// Gets the name of the element used when exported to XML.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="string"/> that contains the name of the element.
        /// </para>
        /// </value>
        public static readonly string ElementName = "Device";

        /// <summary>
        /// Returns a <see cref="WatchDevice"/> object initialized with the
        /// specified XElement object.
        /// </summary>
        /// <param name="element">
        /// An <see cref="XElement"/> that contains the XML representation of
        /// the WatchDevice object.
        /// </param>
        /// <returns>
        /// <para>
        /// A <see cref="WatchDevice"/> initialized using the specified XML
        /// element.
        /// </para>
        /// </returns>
        public static WatchDevice FromXElement(XElement element) {
            var device   = new WatchDevice();
            var channel  = element.Attribute("Channel");
            var provider = element.Attribute("Provider");
            var type     = element.Attribute("Type");

            // Enum.Parse throws for a name that is not a member, so an invalid attribute aborts
            // loading the whole device.
            if (channel  != null) device.Channel  = (WatchConnectionType)
                Enum.Parse(typeof(WatchConnectionType), channel.Value);

            if (provider != null) device.Provider = (WatchDeviceProvider)
                Enum.Parse(typeof(WatchDeviceProvider), provider.Value);

            if (type     != null) device.Type     = (WatchDeviceType)
                Enum.Parse(typeof(WatchDeviceType), type.Value);

            // Without an EndPoint element the default endpoint from the constructor is kept.
            var endPoint = element.Element(WatchDeviceEndPoint.ElementName);
            if (endPoint != null)
                device.EndPoint = WatchDeviceEndPoint.FromXElement(endPoint);

            return device;
        }

        /// <summary>
        /// Returns an <see cref="IPlcDevice"/> initialized with the connection
        /// settings of the WatchDevice.
        /// </summary>
        /// <returns>
        /// <para>
        /// An <see cref="IPlcDevice"/> initialized with the connection
        /// settings of the WatchDevice.
        /// </para>
        /// -or-
        /// <para>
        /// null if the PlcDevice could not be instantiated.
        /// </para>
        /// </returns>
        public IPlcDevice CreateDevice() {
            IPlcDevice device = null;
            // The endpoint is built before the provider is checked, so it is created even when no
            // device results.
            var deviceEndPoint = endPoint.CreateEndPoint();

            // Only the Siemens device receives the device type; the virtual device ignores it.
            if (provider == WatchDeviceProvider.Siemens)
                 device = new SimaticDevice(deviceEndPoint) { Type = (SimaticDeviceType)type };
            else if (provider == WatchDeviceProvider.Virtual)
                 device = new VirtualDevice(deviceEndPoint);

            // Null is returned for any provider other than Siemens or Virtual.
            return device;
        }

        /// <undoc />
        public override string ToString() {
            return string.Format("{0} {1} ({2})",
                EnumMember<WatchDeviceProvider>.Of(provider).Name,
                EnumMember<WatchDeviceType>    .Of(type)    .Name,
                EnumMember<WatchConnectionType>.Of(Channel) .Name);
        }

        /// <summary>
        /// Returns an <see cref="XElement"/> that contains an XML
        /// representation of the object.
        /// </summary>
        /// <returns>
        /// <para>
        /// An <see cref="XElement"/> that contains an XML representation of
        /// the object.
        /// </para>
        /// </returns>
        public XElement ToXElement() {
            // Enums are written by member name, matching the Enum.Parse calls in FromXElement so a
            // saved device reloads unchanged.
            return new XElement(ElementName,
                new XAttribute("Channel",   channel),
                new XAttribute("Provider",  provider),
                new XAttribute("Type",      type),
                endPoint.ToXElement()
            );
        }

        #region Properties
        /// <summary>
        /// Gets or sets the connection channel that is to be used to connect
        /// with the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchConnectionType"/> that indicates the connection
        /// channel that is to be used to connect with the PLC device.
        /// </para>
        /// </value>
        [Category("Device")]
        [DefaultValue(WatchConnectionType.Other)]
        [DisplayName("Channel")]
        [Description("The channel of the PLC connection.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(EnumConverter<WatchConnectionType>))]
        public WatchConnectionType Channel {
            get { return channel; }
            set {
                if (channel != value) {
                    channel = value;
                    RaisePropertyChanged("Channel");
                }
            }
        }

        /// <summary>
        /// Gets the endpoint used to access the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchDeviceEndPoint"/> that represents the endpoint
        /// used to access the PLC device.
        /// </para>
        /// </value>
        [Category("Device")]
        [DisplayName("End Point")]
        [Description("The end point information of the PLC device.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public WatchDeviceEndPoint EndPoint {
            get { return endPoint; }
            private set {
                // Moving the handler from the old endpoint to the new one keeps a replaced
                // endpoint from still raising events through this device.
                if (endPoint != value) {
                    if (endPoint != null)
                        endPoint.PropertyChanged -=
                            HandleEndPointPropertyChanged;

                    endPoint = value;

                    if (endPoint != null)
                        endPoint.PropertyChanged +=
                            HandleEndPointPropertyChanged;

                    RaisePropertyChanged("EndPoint");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the provider that is to be used to connect with the
        /// PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchDeviceProvider"/> that indicates the provider
        /// that is to be used to connect with the PLC device.
        /// </para>
        /// </value>
        [Category("Device")]
        [DefaultValue(WatchDeviceProvider.Siemens)]
        [DisplayName("Provider")]
        [Description("The provider of the PLC device.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(EnumConverter<WatchDeviceProvider>))]
        public WatchDeviceProvider Provider {
            get { return provider; }
            set {
                if (provider != value) {
                    provider = value;
                    RaisePropertyChanged("Provider");
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchDeviceType"/> that indicates the type of the PLC
        /// device.
        /// </para>
        /// </value>
        [Category("Device")]
        [DefaultValue(WatchDeviceType.S7300_400)]
        [DisplayName("Type")]
        [Description("The type of PLC device.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(EnumConverter<WatchDeviceType>))]
        public WatchDeviceType Type {
            get { return type; }
            set {
                if (type != value) {
                    type = value;
                    RaisePropertyChanged("Type");
                }
            }
        }


        #endregion

        /// <undoc />
        public WatchDevice() {
            // The setter is used here, not the field, so the endpoint change handler gets
            // attached.
            this.EndPoint = new WatchDeviceEndPoint();
            channel       = WatchConnectionType.Other;
            provider      = WatchDeviceProvider.Siemens;
            type          = WatchDeviceType.S7300_400;
        }
        private void HandleEndPointPropertyChanged(object sender,
                                                   PropertyChangedEventArgs e) {
            // Endpoint changes are re-raised with a prefix, e.g. a Rack change arrives as
            // "EndPoint.Rack", so listeners can tell nested changes apart.
            RaisePropertyChanged(WatchDeviceEndPoint.ElementName +
                                 "." + e.PropertyName);
        }
        private WatchConnectionType    channel;
        private WatchDeviceEndPoint    endPoint;
        private WatchDeviceProvider    provider;
        private WatchDeviceType        type;
    }
}
