/*
 * Holds the watch setup as a tree of change-notifying objects: WatchConfig owns one WatchDevice,
 * which owns one PlcDeviceSettings end point, plus an entry list and a refresh interval. Each
 * parent subscribes to its child's PropertyChanged and re-raises it with the child's element name
 * prefixed, so listeners on the root see nested edits. FromXml and ToXml mirror each other level
 * by level, and Load and Save wrap them in an XDocument. CreateDevice turns the device settings
 * into a library device object, while TextChunker and the converters support display and editing.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;
using System.IO;
using System.Text;
using S7Watch;

/// <summary>
/// The device is replaced only through the private setter, so its event wiring always follows the
/// current instance.
/// </summary>
public sealed class WatchConfig : NotifyingObject
{
    /// <summary>
    /// Load accepts a document only when its root element has exactly this name, and ToXml writes
    /// the root under the same name.
    /// </summary>
    public static readonly string RootElementName = RuntimeInit.jo(398038246);
    private WatchDevice device;
    private EntryCollection entries;
    private int interval;

    public WatchConfig()
    {
        // Assigned through the property, not the field, so the new device's PropertyChanged is
        // hooked from the start.
        Device = new WatchDevice();
        entries = new EntryCollection();
        // Matches DefaultValue(500) on Interval, so the property grid treats a fresh config as
        // unchanged.
        interval = 500;
    }

    [Category("Target")]
    [DisplayName("Device")]
    [Description("The PLC device information.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public WatchDevice Device
    {
        get
        {
            return device;
        }
        private set
        {
            if (device != value)
            {
                // Unhooks the old device first so it stops forwarding changes into this config
                // after replacement.
                if (device != null)
                {
                    device.PropertyChanged -= new PropertyChangedEventHandler(DevicePropertyChanged);
                }

                device = value;

                if (device != null)
                {
                    device.PropertyChanged += new PropertyChangedEventHandler(DevicePropertyChanged);
                }

                // Raised under the same RuntimeInit.jo argument as WatchDevice.ElementName.
                RaisePropertyChanged(RuntimeInit.jo(398040597));
            }
        }
    }

    /// <summary>
    /// Exposes a read-only reference; callers change the collection in place, and FromXml fills it
    /// through the field.
    /// </summary>
    [Browsable(false)]
    public EntryCollection Entries
    {
        get
        {
            return entries;
        }
    }

    [Category("Watch")]
    [DisplayName("Interval")]
    [Description("The interval in milliseconds used to automatically read/write the latest data.")]
    [DefaultValue(500)]
    public int Interval
    {
        get
        {
            return interval;
        }
        set
        {
            // Negative intervals are clamped, not rejected: setting -200 stores 0.
            if (value < 0)
            {
                value = 0;
            }

            // No event fires when the clamped value equals the current one, for example setting -5
            // while it is already 0.
            if (interval != value)
            {
                interval = value;
                
                RaisePropertyChanged(RuntimeInit.jo(398040841));
            }
        }
    }

    /// <summary>
    /// Starts from constructor defaults, so a missing attribute or element leaves interval 500, a
    /// default device or an empty list.
    /// </summary>
    public static WatchConfig FromXml(XElement root)
    {
        WatchConfig result = new WatchConfig();
        XAttribute atr = root.Attribute(RuntimeInit.jo(398040841));

        if (atr != null)
        {
            // Goes through the setter, so a negative value in the file is clamped; non-numeric
            // text makes Convert.ToInt32 throw FormatException.
            result.Interval = Convert.ToInt32(atr.Value);
        }

        XElement device = root.Element(WatchDevice.ElementName);

        if (device != null)
        {
            // Replaces the default device through the private setter, which moves the change
            // subscription to the loaded device.
            result.Device = WatchDevice.FromXml(device);
        }

        XElement entries = root.Element(RuntimeInit.jo(398040858));

        if (entries != null)
        {
            // Every child element is read as an entry in document order, whatever its name.
            foreach (XElement entry in entries.Elements())
            {
                result.entries.Add(PlcWatchEntry.FromXml(entry));
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null when the file does not exist or its root element has another name; malformed
    /// XML still throws from XDocument.Load.
    /// </summary>
    public static WatchConfig Load(string filePath)
    {
        WatchConfig result = null;

        if (File.Exists(filePath))
        {
            XElement root = XDocument.Load(filePath).Element(RootElementName);

            if (root != null)
            {
                result = FromXml(root);
            }
        }

        return result;
    }

    public void Save(string filePath)
    {
        // Overwrites the file with a document whose only root is the ToXml result.
        new XDocument(ToXml()).Save(filePath);
    }

    public XElement ToXml()
    {
        XElement entries = new XElement(RuntimeInit.jo(398040858));

        foreach (PlcWatchEntry entry in this.entries)
        {
            entries.Add(entry.ToXml());
        }

        // Writes the interval under the same attribute name that FromXml reads, then the device
        // element and the entries container, so FromXml can read the output back.
        return new XElement(RootElementName, new XAttribute(RuntimeInit.jo(398040841), interval), device.ToXml(), entries);
    }

    /// <summary>
    /// An end-point change arrives here already prefixed by WatchDevice and gains a second prefix,
    /// giving a path two levels deep.
    /// </summary>
    private void DevicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        RaisePropertyChanged(WatchDevice.ElementName + RuntimeInit.jo(398038662) + e.PropertyName);
    }
}

/// <summary>
/// Groups characters from the right end, so only the leftmost group can be short and padded.
/// </summary>
public static class TextChunker
{
    public static string Chunk(string value)
    {
        return Chunk(value, 4);
    }

    public static string Chunk(string value, int group)
    {
        return Chunk(value, group, ' ');
    }

    /// <summary>
    /// An empty string yields zero iterations and returns an empty string; value must not be null,
    /// because its Length is read first.
    /// </summary>
    public static string Chunk(string value, int group, char fill)
    {
        // Capacity is the number of groups times (group + 1): for 6 characters in groups of 4 that
        // is 2 * 5 = 10.
        StringBuilder result = new StringBuilder(((int)Math.Ceiling(((double)(value.Length) / (double)(group)))) * (group + 1));
        int iterations = (int)Math.Ceiling(((double)value.Length / (double)group));
        int start = 0;

        for (int i = iterations; i > 0; i--)
        {
            // stop is the current group's end index counted from the right: for "123456" with
            // group 4, i=2 gives stop 2 (segment "12", padded with two fill characters) and i=1
            // gives stop 6 ("3456"), so the result is "  12 3456".
            int stop = value.Length - (i * group) + group;

            if (result.Length > 0)
            {
                // The separator is always a space, whatever fill is.
                result.Append(' ');
            }

            string segment = value.Substring(start, stop - start);

            result.Append(segment.PadLeft(group, fill));

            start = stop;
        }

        return result.ToString();
    }
}

/// <summary>
/// A non-enum T is rejected at construction, not at compile time, because the constraint only
/// requires new().
/// </summary>
public sealed class EnumBindingList<T> : BindingList<EnumOption<T>>
    where T : new()
{
    public EnumBindingList()
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException();
        }

        // Each option from EnumItemSource<T> is rebuilt as a new EnumOption from its GetField()
        // result before being added.
        foreach (EnumOption<T> value in new EnumItemSource<T>().ez())
        {
            Add(new EnumOption<T>(value.GetField()));
        }
    }
}

public sealed class IPAddressConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
        {
            return true;
        }

        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        string text = value as string;

        if (text == null)
        {
            return base.ConvertFrom(context, culture, value);
        }

        // IPAddress.Parse throws FormatException for text that is not an address, so invalid input
        // reaches the caller as an exception.
        return System.Net.IPAddress.Parse(text);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        System.Net.IPAddress address = value as System.Net.IPAddress;

        if (destinationType == typeof(string))
        {
            if (address == null)
            {
                // A null or non-address value converts to null, not to an empty string.
                return null;
            }

            return address.ToString();
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool IsValid(ITypeDescriptorContext context, object value)
    {
        System.Net.IPAddress address;

        // Only strings can pass; any other value reaches TryParse as null.
        return System.Net.IPAddress.TryParse(value as string, out address);
    }
}

public sealed class WatchDevice : NotifyingObject
{
    /// <summary>
    /// Uses the same RuntimeInit.jo argument that WatchConfig raises for a device replacement;
    /// WatchDevice.FromXml's caller also looks up the element by this name.
    /// </summary>
    public static readonly string ElementName = RuntimeInit.jo(398040597);

    private WatchConnectionType channel;
    private PlcDeviceSettings endPoint;
    private WatchDeviceProvider provider;
    private WatchDeviceType type;

    public WatchDevice()
    {
        // Set through the property so that end-point changes are forwarded from construction on.
        EndPoint = new PlcDeviceSettings();
        channel = WatchConnectionType.Other;
        provider = WatchDeviceProvider.Siemens;
        type = WatchDeviceType.S7300_400;
    }

    [NotifyParentProperty(true)]
    [Category("Device")]
    [DisplayName("Channel")]
    [Description("The channel of the PLC connection.")]
    [DefaultValue(WatchConnectionType.Other)]
    public WatchConnectionType Channel
    {
        get
        {
            return channel;
        }
        set
        {
            if (channel != value)
            {
                channel = value;

                RaisePropertyChanged(RuntimeInit.jo(398040672));
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category("Device")]
    [DisplayName("End Point")]
    [Description("The end point information of the PLC device.")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public PlcDeviceSettings EndPoint
    {
        get
        {
            return endPoint;
        }
        private set
        {
            if (endPoint != value)
            {
                if (endPoint != null)
                {
                    endPoint.PropertyChanged -= new PropertyChangedEventHandler(EndPointPropertyChanged);
                }

                endPoint = value;

                if (endPoint != null)
                {
                    endPoint.PropertyChanged += new PropertyChangedEventHandler(EndPointPropertyChanged);
                }

                RaisePropertyChanged(RuntimeInit.jo(398040690));
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category("Device")]
    [DisplayName("Provider")]
    [Description("The provider of the PLC device.")]
    [DefaultValue(WatchDeviceProvider.Siemens)]
    public WatchDeviceProvider Provider
    {
        get
        {
            return provider;
        }
        set
        {
            if (provider != value)
            {
                provider = value;

                RaisePropertyChanged(RuntimeInit.jo(398040643));
            }
        }
    }

    [NotifyParentProperty(true)]
    [Category("Device")]
    [DisplayName("Type")]
    [Description("The type of PLC device.")]
    [DefaultValue(WatchDeviceType.S7300_400)]
    public WatchDeviceType Type
    {
        get
        {
            return type;
        }
        set
        {
            if (type != value)
            {
                type = value;

                RaisePropertyChanged(RuntimeInit.jo(398038321));
            }
        }
    }

    public static WatchDevice FromXml(XElement root)
    {
        WatchDevice result = new WatchDevice();
        XAttribute atr = root.Attribute(RuntimeInit.jo(398040672));

        if (atr != null)
        {
            // Enum.Parse reads the member name that ToXml writes; an unknown name throws
            // ArgumentException, and a missing attribute keeps the constructor default.
            result.Channel = (WatchConnectionType)Enum.Parse(typeof(WatchConnectionType), atr.Value);
        }

        atr = root.Attribute(RuntimeInit.jo(398040643));

        if (atr != null)
        {
            result.Provider = (WatchDeviceProvider)Enum.Parse(typeof(WatchDeviceProvider), atr.Value);
        }

        atr = root.Attribute(RuntimeInit.jo(398038321));

        if (atr != null)
        {
            result.Type = (WatchDeviceType)Enum.Parse(typeof(WatchDeviceType), atr.Value);
        }

        XElement endPoint = root.Element(PlcDeviceSettings.ElementName);

        if (endPoint != null)
        {
            // Swapping in the loaded end point through the private setter moves the change
            // subscription to it.
            result.EndPoint = PlcDeviceSettings.FromXml(endPoint);
        }

        return result;
    }

    public IPS7Lnk.Advanced.IPlcDevice CreateDevice()
    {
        IPS7Lnk.Advanced.IPlcDevice result = null;
        // Created before the provider check, so it is built even when no device results.
        IPS7Lnk.Advanced.PlcDeviceEndPoint ep = endPoint.CreateEndPoint();

        switch (provider)
        {
            case WatchDeviceProvider.Siemens:
                // The cast maps WatchDeviceType to SimaticDeviceType by numeric value, so the two
                // enums must keep matching underlying values.
                result = new IPS7Lnk.Advanced.SimaticDevice(ep)
                {
                    Type = (IPS7Lnk.Advanced.SimaticDeviceType)type
                };
                break;
            case WatchDeviceProvider.Virtual:
                result = new IPS7Lnk.Advanced.VirtualDevice(ep);
                break;
        }

        // Null for any provider other than Siemens and Virtual.
        return result;
    }

    public override string ToString()
    {
        // Uses EnumOption display names, not raw enum identifiers.
        return string.Format(RuntimeInit.jo(398040652), EnumOption<WatchDeviceProvider>.FromEnumValue(provider).Name, EnumOption<WatchDeviceType>.FromEnumValue(type).Name, EnumOption<WatchConnectionType>.FromEnumValue(Channel).Name);
    }

    public XElement ToXml()
    {
        // XAttribute stores each enum by its member name, which FromXml parses back.
        return new XElement(ElementName, new XAttribute(RuntimeInit.jo(398040672), channel), new XAttribute(RuntimeInit.jo(398040643), provider), new XAttribute(RuntimeInit.jo(398038321), type), endPoint.ToXml());
    }

    private void EndPointPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Prefixes the end point's element name so that WatchConfig can add its own prefix on top.
        RaisePropertyChanged(PlcDeviceSettings.ElementName + RuntimeInit.jo(398038662) + e.PropertyName);
    }
}
