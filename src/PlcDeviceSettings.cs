/*
 * Holds the IP address, rack and slot that locate a PLC device, and raises a change notification
 * whenever one of them actually changes. FromXml and ToXml move the three values to and from
 * attributes of a single element. CreateEndPoint turns them into an endpoint for a connection.
 * Loading goes through the property setters, so values read from XML get the same range checks as
 * values edited in a property grid.
 */
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;

using IPS7Lnk.Advanced;

/// <summary>
/// Represents the management information about the address of a network device.
/// </summary>
public sealed class PlcDeviceSettings : NotifyingObject {
  #region Variables

  /// <summary>
  /// Represents the XML element name.
  /// </summary>
  public static readonly string ElementName = "addr";

  /// <summary>Holds the value of the <see cref="P:Address" /> property.</summary>
  private IPAddress address;

  /// <summary>Holds the value of the <see cref="P:Rack" /> property.</summary>
  private int rack;

  /// <summary>Holds the value of the <see cref="P:Slot" /> property.</summary>
  private int slot;

  #endregion

  #region Initialization

  /// <summary>
  /// Initializes a new instance of the <see cref="PlcDeviceSettings" /> class.
  /// </summary>
  public PlcDeviceSettings() {
    address = IPAddress.Any;
    rack    = 0;
    slot    = 2;
  }

  #endregion

  #region Properties

  /// <summary>
  /// Gets or sets the IP address of the PLC device its data is to be watched.
  /// </summary>
  /// <value>
  /// The IP address of the PLC device its data is to be watched.
  /// </value>
  [NotifyParentProperty(true)]
  [Category("General")]
  [DefaultValue("0.0.0.0")]
  [TypeConverterAttribute(typeof(IPAddressConverter))]
  [DisplayName("Address")]
  [Description(
    "The IP address of the PLC device its data is to be watched.")]
  public IPAddress Address {
    get         { return this.address; }
    set         {
      // IPAddress defines no equality operator, so this compares references: assigning an equal
      // address held in another instance still raises the notification.
      if(this.address!=value) {
        this.address = value;
        RaisePropertyChanged("Address");
      }
    }
  }

  /// <summary>
  /// Gets or sets the rack number of the PLC device.
  /// </summary>
  /// <value>
  /// The rack number of the PLC device.
  /// </value>
  [NotifyParentProperty(true)]
  [Category("Location")]
  [DefaultValue(0)]
  [DisplayName("Rack")]
  [Description("The rack number of the PLC device.")]
  public int Rack {
    get         { return this.rack; }
    set         {
      // An out-of-range rack is replaced rather than rejected. For example, 70000 or -1 becomes 0,
      // and it only notifies if the stored rack was not already 0.
      if(value<ushort.MinValue || value>ushort.MaxValue) {
        value = 0;
      }
      if(this.rack!=value) {
        this.rack = value;
        RaisePropertyChanged("Rack");
      }
    }
  }

  /// <summary>
  /// Gets or sets the slot number of the PLC device.
  /// </summary>
  /// <value>
  /// The slot number of the PLC device.
  /// </value>
  [NotifyParentProperty(true)]
  [Category("Location")]
  [DefaultValue(2)]
  [DisplayName("Slot")]
  [Description("The slot number of the PLC device.")]
  public int Slot {
    get         { return this.slot; }
    set         {
      // Same rule as Rack but falling back to 2, so a slot of -5 is stored as 2.
      if(value<ushort.MinValue || value>ushort.MaxValue) {
        value = 2;
      }
      if(this.slot!=value) {
        this.slot = value;
        RaisePropertyChanged("Slot");
      }
    }
  }

  #endregion

  #region Factory

  /// <summary>
  /// Deserializes the device settings.
  /// </summary>
  /// <param name="element">The XML element.</param>
  /// <returns>The deserialized device settings.</returns>
  public static PlcDeviceSettings FromXml(XElement element) {
    var obj = new PlcDeviceSettings();

    // deserialize attributes
    var attr = element.Attribute("Address");
    // Each attribute is optional, and a missing one keeps the constructor default. A malformed
    // address or number throws from Parse or ToInt32, and then no settings object is returned.
    if(attr!=null) { obj.Address = IPAddress.Parse(attr.Value); }
    attr = element.Attribute("Rack");
    if(attr!=null) { obj.Rack    = System.Convert.ToInt32(attr.Value); }
    attr = element.Attribute("Slot");
    if(attr!=null) { obj.Slot    = System.Convert.ToInt32(attr.Value); }

    return obj;
  }

  #endregion

  #region Methods

  /// <summary>
  /// Creates an IPDeviceEndPoint from this object.
  /// </summary>
  /// <returns>An IPDeviceEndPoint for this PLC device.</returns>
  public PlcDeviceEndPoint CreateEndPoint() {
    return new IPDeviceEndPoint(this.address, this.rack, this.slot);
  }

  /// <summary>
  /// Returns a <see cref="string" /> that represents this instance.
  /// </summary>
  /// <returns>
  /// A <see cref="string" /> that represents this instance.
  /// </returns>
  public override string ToString() {
    return null;
  }

  /// <summary>
  /// Serializes these device settings to XML.
  /// </summary>
  /// <returns>The serialized XML data.</returns>
  public XElement ToXml() {
    // XAttribute writes the IPAddress in its string form, which IPAddress.Parse in FromXml reads
    // back, so an element written here round-trips.
    return new XElement(
      PlcDeviceSettings.ElementName,
      // serialize as attributes
      new XAttribute("Address", this.address),
      new XAttribute("Rack",    this.rack),
      new XAttribute("Slot",    this.slot));
  }

  #endregion
} // class PlcDeviceSettings
