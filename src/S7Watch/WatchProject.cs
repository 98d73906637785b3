using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using S7Watch.ComponentModel;

namespace S7Watch {
    /// <summary>
    /// Represents a file-persistable project for managing the PLC nodes that
    /// are monitored.
    /// </summary>
    public class WatchProject : Observable {
        /// <summary>
        /// Gets the name of the element used when exported to XML.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="string"/> that contains the name of the element.
        /// </para>
        /// </value>
        public static readonly string ElementName = "Project";

        /// <summary>
        /// Returns a <see cref="WatchProject"/> object initialized with the
        /// specified XElement object.
        /// </summary>
        /// <param name="element">
        /// An <see cref="XElement"/> that contains the XML representation of
        /// the WatchProject object.
        /// </param>
        /// <returns>
        /// <para>
        /// A <see cref="WatchProject"/> initialized using the specified XML
        /// element.
        /// </para>
        /// </returns>
        public static WatchProject FromXElement(XElement element) {
            var project  = new WatchProject();
            var device   = element.Element(WatchDevice.ElementName);
            var interval = element.Attribute("Interval");

            // Interval goes through its setter, so negative stored values are clamped to 0.
            if (interval != null) project.Interval =
                Convert.ToInt32(interval.Value);
            if (device != null) project.Device =
                WatchDevice.FromXElement(device);

            var entries = element.Element("Entries");
            // Every child of Entries is read as an entry regardless of its element name; the list
            // is filled directly, raising no change events.
            if (entries != null) foreach (var entry in entries.Elements())
                project.entries.Add(WatchEntry.FromXElement(entry));

            return project;
        }

        /// <summary>
        /// Returns a <see cref="WatchProject"/> instance located at the
        /// specified path.
        /// </summary>
        /// <param name="filePath">
        /// A <see cref="string"/> that specifies the path to the project file.
        /// </param>
        /// <returns>
        /// <para>
        /// A <see cref="WatchProject"/> that corresponds to the file located at
        /// the specified path.
        /// </para>
        /// -or-
        /// <para>
        /// null if there is no file at the specified path.
        /// </para>
        /// </returns>
        public static WatchProject Load(string filePath) {
            WatchProject project = null;

            if (File.Exists(filePath)) {
                // XDocument.Load throws on malformed XML; only a missing file yields null.
                var document = XDocument.Load(filePath);
                var root     = document.Element(ElementName);

                // A document whose root is not Project also yields null.
                if (root != null) project = FromXElement(root);
            }

            return project;
        }

        /// <summary>
        /// Saves the current project to the specified file path.
        /// </summary>
        /// <param name="filePath">
        /// A <see cref="string"/> that contains the file path to save the
        /// project.
        /// </param>
        /// <exception cref = "ArgumentNullException">
        /// filePath is null.
        /// </exception>
        public void Save(string filePath) {
            var document = new XDocument(ToXElement());
            document.Save(filePath);
        }

        /// <summary>
        /// Returns an <see cref="XElement"/> that contains an XML representio
        /// of the object.
        /// </summary>
        /// <returns>
        /// <para>
        /// An <see cref="XElement"/> that contains an XML representation of
        /// the object.
        /// </para>
        /// </returns>
        public XElement ToXElement() {
            var entries = new XElement("Entries");
            foreach (var entry in this.entries)
                entries.Add(entry.ToXElement());

            return new XElement(ElementName,
                new XAttribute("Interval", interval),
                device.ToXElement(),
                entries
            );
        }

        #region Private Methods
        private void HandleDevicePropertyChanged(object sender,
                                                 PropertyChangedEventArgs e) {
            // Device changes are re-raised with a prefix, e.g. an endpoint rack change arrives as
            // "Device.EndPoint.Rack".
            RaisePropertyChanged(WatchDevice.ElementName
                + "." + e.PropertyName);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the device object containing the data of the connection
        /// settings of the PLC device and its connection channel.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchDevice"/> that contains the data of the connection
        /// settings of the PLC device and its connection channel.
        /// </para>
        /// </value>
        [Category("Target")]
        [DisplayName("Device")]
        [Description("The PLC device information.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public WatchDevice Device {
            get { return device; }
            private set {
                if (device != value) {
                    if (device != null)
                        device.PropertyChanged -= HandleDevicePropertyChanged;

                    device = value;

                    if (device != null)
                        device.PropertyChanged += HandleDevicePropertyChanged;

                    RaisePropertyChanged("Device");
                }
            }
        }

        /// <summary>
        /// Gets the collection of nodes that is to be monitored during the
        /// watch process.
        /// </summary>
        /// <value>
        /// <para>
        /// An <see cref="WatchEntryCollection"/>that contains the collection of
        /// nodes that is to be monitored during the watch process.
        /// </para>
        /// </value>
        [Browsable(false)]
        public WatchEntryCollection Entries {
            get { return entries; }
        }

        /// <summary>
        /// Gets or sets the interval at which the node values are to be
        /// read/written.
        /// </summary>
        /// <value>
        /// <para>
        /// An int that contains the interval at which the node values are to
        /// be read/written.
        /// </para>
        /// </value>
        [Category("Watch")]
        [DefaultValue(500)]
        [DisplayName("Interval")]
        [Description("The interval in milliseconds used to automatically read"
                   + "/write the latest data.")]
        public int Interval {
            get { return interval; }
            set {
                // Negative intervals are clamped to 0.
                if (value < 0) value = 0;

                if (interval != value) {
                    interval = value;
                    RaisePropertyChanged("Interval");
                }
            }
        }
        #endregion

        /// <undoc />
        public WatchProject() {
            // The setter is used so the device change handler is attached from the start.
            Device   = new WatchDevice();
            entries  = new WatchEntryCollection();
            interval = 500;
        }
        private WatchDevice          device;
        private WatchEntryCollection entries;
        private int             interval;
    }
}
