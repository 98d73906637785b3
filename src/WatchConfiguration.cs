/*
 * Holds a watch session's settings: the target device, the watch entries and a polling interval.
 * Load and FromXml start from a default configuration and overwrite only the parts present in an
 * XML root named "Watch". ToXml and Save write every part back. Change notifications from the
 * nested device are raised again here with a "Device." prefix, so a listener on the configuration
 * sees edits made inside the device.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

using S7Watch;

public sealed class WatchConfiguration : Observable {
    private WatchDevice device;
    private EntryList entries;
    private int interval;

    /// <summary>
    /// Device is assigned through its setter so that change forwarding is subscribed from the
    /// start.
    /// </summary>
    public WatchConfiguration() {
        Device = new WatchDevice();
        entries = new EntryList();
        interval = 500;
    }

    public static readonly string RootName = "Watch";

    [Category(@"Target")]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DisplayName(@"Device")]
    [Description(@"The PLC device information.")]
    public WatchDevice Device {
        get => device;
        // Private, so only FromXml can swap the device. The old instance is unsubscribed first so
        // it stops forwarding its events here.
        private set {
            if (!ReferenceEquals(device, value)) {
                if (device != null) { device.PropertyChanged -= OnDevicePropertyChanged; }
                device = value;
                if (device != null) { device.PropertyChanged += OnDevicePropertyChanged; }
                RaisePropertyChanged(@"Device");
            }
        }
    }

    [Browsable(false)]
    public EntryList Entries => entries;

    [Category(@"Watch")]
    [DefaultValue(500)]
    [DisplayName(@"Interval")]
    [Description(@"The interval in milliseconds used to automatically read/write the latest data.")]
    public int Interval {
        get => interval;
        set {
            // Negative intervals are clamped to zero, so -10 is stored as 0.
            if (value < 0) { value = 0; }
            if (interval != value) {
                interval = value;
                RaisePropertyChanged(@"Interval");
            }
        }
    }

    public static WatchConfiguration FromXml(XElement element) {
        WatchConfiguration configuration = new WatchConfiguration();
        
        XAttribute intervalAttribute = element.Attribute(@"Interval");
        if (intervalAttribute != null) {
            // Convert.ToInt32 throws on non-numeric text. A parsed value still passes through the
            // setter's clamp.
            configuration.Interval = Convert.ToInt32(intervalAttribute.Value);
        }
        
        XElement deviceElement = element.Element(WatchDevice.ElementName);
        if (deviceElement != null) {
            configuration.Device = WatchDevice.FromXml(deviceElement);
        }

        XElement entriesElement = element.Element(@"Entries");
        if (entriesElement != null) {
            // Every child of Entries is parsed as an entry, whatever its element name.
            foreach (XElement entryElement in entriesElement.Elements()) {
                configuration.entries.Add(PlcWatchEntry.FromXml(entryElement));
            }
        }

        return configuration;
    }

    public static WatchConfiguration Load(string file) {
        WatchConfiguration configuration = null;

        // Returns null when the file is missing or its root element is not named Watch, so callers
        // must check the result.
        if (System.IO.File.Exists(file)) {
            XElement root = XDocument.Load(file).Element(RootName);
            if (root != null) {
                configuration = FromXml(root);
            }
        }

        return configuration;
    }

    public void Save(string file) {
        new XDocument(ToXml()).Save(file);
    }

    public XElement ToXml() {
        XElement entriesElement = new XElement(@"Entries");
        foreach (PlcWatchEntry entry in entries) {
            entriesElement.Add(entry.ToXml());
        }

        return new XElement(RootName,
            new XAttribute(@"Interval", interval),
            device.ToXml(),
            entriesElement
        );
    }

    private void OnDevicePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
        RaisePropertyChanged(WatchDevice.ElementName + @"." + e.PropertyName);
    }
}
