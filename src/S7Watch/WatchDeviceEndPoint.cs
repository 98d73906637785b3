using System;
using System.ComponentModel;
using System.Net;
using System.Xml.Linq;
using IPS7Lnk.Advanced;
using S7Watch.ComponentModel;

namespace S7Watch {
    /// <summary>
    /// Represents an endpoint used to access a PLC device.
    /// </summary>
    public class WatchDeviceEndPoint : Observable {
        /// <summary>
        /// Gets the name of the element used when exported to XML.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="string"/> that contains the name of the element.
        /// </para>
        /// </value>
        public static readonly string ElementName = "EndPoint";

        /// <summary>
        /// Returns a <see cref="WatchDeviceEndPoint"/> object initialized with
        /// the specified <see cref="XElement"/> object.
        /// </summary>
        /// <param name="element">
        /// An <see cref="XElement"/> that contains the XML representation of
        /// the WatchDeviceEndPoint object.
        /// </param>
        /// <returns>
        /// <para>
        /// A <see cref="WatchDeviceEndPoint"/> initialized using the specified
        /// XML element.
        /// </para>
        /// </returns>
        public static WatchDeviceEndPoint FromXElement(XElement element) {
            var endPoint = new WatchDeviceEndPoint();
            var address  = element.Attribute("Address");
            var rack     = element.Attribute("Rack");
            var slot     = element.Attribute("Slot");

            // IPAddress.Parse throws on malformed text, aborting the load.
            if (address != null) endPoint.Address = IPAddress.Parse
                (address.Value);
            // Convert.ToInt32 throws on non-numeric text; values outside 0 to 65535 are reset by
            // the setters.
            if (rack    != null) endPoint.Rack     = Convert.ToInt32(rack.Value);
            if (slot    != null) endPoint.Slot     = Convert.ToInt32(slot.Value);

            return endPoint;
        }

        /// <summary>
        /// Returns a <see cref="PlcDeviceEndPoint"/> initialized using the
        /// current values of the WatchDeviceEndPoint object.
        /// </summary>
        /// <returns>
        /// <para>
        /// A <see cref="PlcDeviceEndPoint"/> initialized using the current
        /// values of the WatchDeviceEndPoint object.
        /// </para>
        /// </returns>
        public PlcDeviceEndPoint CreateEndPoint() {
            // The current address, rack and slot are copied into a new library endpoint each time
            // this is called.
            return new IPDeviceEndPoint(address, rack, slot);
        }

        /// <undoc />
        public override string ToString() {
            return null;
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
            // The address is written via its text form, which IPAddress.Parse reads back in
            // FromXElement.
            return new XElement(ElementName,
                new XAttribute("Address", address),
                new XAttribute("Rack",    rack),
                new XAttribute("Slot",    slot)
            );
        }

        #region Properties
        /// <summary>
        /// Gets or sets the IP address of the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// An <see cref="IPAddress"/> that contains the IP address for the PLC
        /// device.
        /// </para>
        /// </value>
        [Category("General")]
        [DefaultValue("0.0.0.0")]
        [DisplayName("Address")]
        [Description("The IP address of the PLC device its data is to be " +
                     "watched.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(IPAddressConverter))]
        public IPAddress Address {
            get { return address; }
            set {
                if (address != value) {
                    address = value;
                    RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Gets or sets the rack number of the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// An int that contains the rack number of the PLC device.
        /// </para>
        /// </value>
        [Category("Location")]
        [DefaultValue(0)]
        [DisplayName("Rack")]
        [Description("The rack number of the PLC device.")]
        [NotifyParentProperty(true)]
        public int Rack {
            get { return rack; }
            set {
                // Out-of-range racks fall back to 0 instead of throwing, e.g. 70000 or -1 becomes
                // 0.
                if ((value < ushort.MinValue) || (value > ushort.MaxValue))
                    value = 0;

                if (rack != value) {
                    rack = value;
                    RaisePropertyChanged("Rack");
                }
            }
        }

        /// <summary>
        /// Gets or sets the slot number of the PLC device.
        /// </summary>
        /// <value>
        /// <para>
        /// An int that contains the slot number of the PLC device.
        /// </para>
        /// </value>
        [Category("Location")]
        [DefaultValue(2)]
        [DisplayName("Slot")]
        [Description("The slot number of the PLC device.")]
        [NotifyParentProperty(true)]
        public int Slot {
            get { return slot; }
            set {
                if ((value < ushort.MinValue) || (value > ushort.MaxValue))
                    value = 2;

                if (slot != value) {
                    slot = value;
                    RaisePropertyChanged("Slot");
                }
            }
        }
        #endregion

        /// <undoc />
        public WatchDeviceEndPoint() {
            address = IPAddress.Any;
            rack    = 0;
            slot    = 2;
        }
        private IPAddress address;
        private int       rack, slot;
    }
}
