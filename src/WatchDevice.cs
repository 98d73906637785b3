/*
 * Describes the PLC to watch: connection channel, provider, device type and end point. It is an
 * observable object that can be edited in a property grid and saved as XML. FromXml starts from
 * defaults and overrides each attribute that is present, and ToXml writes all of them back along
 * with the end point's element. CreateDevice turns the description into a live IPlcDevice. Edits
 * to the end point are raised again with its element name as a prefix, and WatchConfiguration then
 * adds "Device." in front of that.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;

using IPS7Lnk.Advanced;
using S7Watch;

public sealed class WatchDevice : Observable {
    private WatchConnectionType channel;
    private DeviceEndPoint endPoint;
    private WatchDeviceProvider provider;
    private WatchDeviceType deviceType;

    public WatchDevice() {
        // Assigned through the setter so OnEndPointPropertyChanged is subscribed to the default
        // end point.
        EndPoint = new DeviceEndPoint();
        channel = WatchConnectionType.Other;
        provider = WatchDeviceProvider.Siemens;
        deviceType = WatchDeviceType.S7300_400;
    }

    public static readonly string ElementName = "Device";

    /// <summary>
    /// NotifyParentProperty makes a property grid refresh the parent Device entry when this value
    /// changes.
    /// </summary>
    [NotifyParentProperty(true)]
    [Category(@"Device")]
    [DefaultValue(WatchConnectionType.Other)]
    [DisplayName(@"Channel")]
    [Description(@"The channel of the PLC connection.")]
    public WatchConnectionType Channel {
        get => channel;
        set {
            if (channel != value) {
                channel = value;
                RaisePropertyChanged(@"Channel");
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category(@"Device")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DisplayName(@"End Point")]
    [Description(@"The end point information of the PLC device.")]
    public DeviceEndPoint EndPoint {
        get => endPoint;
        // The old end point is unsubscribed before it is replaced, so a discarded instance cannot
        // keep raising changes here.
        private set {
            if (!ReferenceEquals(endPoint, value)) {
                if (endPoint != null) { endPoint.PropertyChanged -= OnEndPointPropertyChanged; }
                endPoint = value;
                if (endPoint != null) { endPoint.PropertyChanged += OnEndPointPropertyChanged; }
                RaisePropertyChanged(@"EndPoint");
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category(@"Device")]
    [DefaultValue(WatchDeviceProvider.Siemens)]
    [DisplayName(@"Provider")]
    [Description(@"The provider of the PLC device.")]
    public WatchDeviceProvider Provider {
        get => provider;
        set {
            if (provider != value) {
                provider = value;
                RaisePropertyChanged(@"Provider");
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category(@"Device")]
    [DefaultValue(WatchDeviceType.S7300_400)]
    [DisplayName(@"Type")]
    [Description(@"The type of PLC device.")]
    public WatchDeviceType Type {
        get => deviceType;
        set {
            if (deviceType != value) {
                deviceType = value;
                RaisePropertyChanged(@"Type");
            }
        }
    }

    public static WatchDevice FromXml(XElement element) {
        WatchDevice device = new WatchDevice();

        XAttribute channelAttribute = element.Attribute(@"Channel");
        if (channelAttribute != null) {
            // Enum.Parse is case-sensitive here and throws on a name that is not a member of the
            // enum.
            device.Channel = (WatchConnectionType)Enum.Parse(typeof(WatchConnectionType), channelAttribute.Value);
        }
        
        XAttribute providerAttribute = element.Attribute(@"Provider");
        if (providerAttribute != null) {
            device.Provider = (WatchDeviceProvider)Enum.Parse(typeof(WatchDeviceProvider), providerAttribute.Value);
        }
        
        XAttribute typeAttribute = element.Attribute(@"Type");
        if (typeAttribute != null) {
            device.Type = (WatchDeviceType)Enum.Parse(typeof(WatchDeviceType), typeAttribute.Value);
        }

        XElement endPointElement = element.Element(DeviceEndPoint.ElementName);
        if (endPointElement != null) {
            device.EndPoint = DeviceEndPoint.FromXml(endPointElement);
        }

        return device;
    }

    public IPlcDevice CreateDevice() {
        IPlcDevice plcDevice = null;
        // The end point is built before the provider check, so it is created even when no device
        // is returned.
        PlcDeviceEndPoint plcEndPoint = endPoint.CreateEndPoint();

        if (provider == WatchDeviceProvider.Siemens) {
            // The cast keeps the numeric value, so WatchDeviceType members must line up with
            // SimaticDeviceType values.
            plcDevice = new SimaticDevice(plcEndPoint) { Type = (SimaticDeviceType)deviceType };
        }
        else if (provider == WatchDeviceProvider.Virtual) {
            plcDevice = new VirtualDevice(plcEndPoint);
        }

        // Any provider other than Siemens or Virtual leaves this null.
        return plcDevice;
    }

    public override string ToString() {
        string format = @"Provider = {0}, Type = {1}, Channel = {2}";
        // Shows each enum item's Name rather than the raw enum identifier.
        return string.Format(format, EnumItem<WatchDeviceProvider>.FromValue(provider).Name, EnumItem<WatchDeviceType>.FromValue(deviceType).Name, EnumItem<WatchConnectionType>.FromValue(Channel).Name);
    }

    /// <summary>
    /// The attribute names match the ones FromXml reads.
    /// </summary>
    public XElement ToXml() => new XElement(ElementName,
        new XAttribute(@"Channel", channel),
        new XAttribute(@"Provider", provider),
        new XAttribute(@"Type", deviceType),
        endPoint.ToXml()
    );

    private void OnEndPointPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
        RaisePropertyChanged(DeviceEndPoint.ElementName + @"." + e.PropertyName);
    }
}
