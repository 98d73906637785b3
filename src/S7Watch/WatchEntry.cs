using System.ComponentModel;
using System.Xml.Linq;
using IPS7Lnk.Advanced;
using S7Watch.ComponentModel;

namespace S7Watch {
    /// <summary>
    /// Represents data at the desired address of a PLC device.
    /// </summary>
    public class WatchEntry : Observable {
        /// <summary>
        /// Gets the name of the element used when exported to XML.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="string"/> that contains the name of the element.
        /// </para>
        /// </value>
        public static readonly string ElementName = "Entry";

        /// <summary>
        /// Returns a <see cref="WatchEntry"/> initialized with the specified
        /// <see cref="XElement"/>.
        /// </summary>
        /// <param name="element">
        /// An <see cref="XElement"/> that contains an XML representation of a
        /// WatchEntry object.
        /// </param>
        /// <returns>
        /// <para>
        /// A <see cref="WatchEntry"/> initialized using the specified XML
        /// element.
        /// </para>
        /// </returns>
        public static WatchEntry FromXElement(XElement element) {
            var entry   = new WatchEntry();
            var address = element.Attribute("Address");
            var type    = element.Attribute("Type");

            // PlcAddress.Parse runs through the Address setter, so the type may be adjusted to
            // match the parsed address.
            if (address != null)
                entry.Address = PlcAddress.Parse(address.Value);

            // Type is applied after Address, so a stored type wins over one inferred from the
            // address and may rebuild the address.
            if (type    != null) entry.Type =
                (WatchEntryType) System.Enum.Parse
                    (typeof(WatchEntryType), type.Value);

            return entry;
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
            return new XElement(ElementName,
                new XAttribute("Address", address),
                new XAttribute("Type",    type)
            );
        }

        #region Private Methods
        /// <summary>
        /// Maps each entry type to the raw width it occupies; several types share a width, e.g.
        /// Real and Time both map to Int.
        /// </summary>
        private static PlcRawType GetRawType(WatchEntryType type) {
            if (type == WatchEntryType.Bool )
                return PlcRawType.Bit;

            if (type == WatchEntryType.Byte || type == WatchEntryType.Char ||
                type == WatchEntryType.DateTime || type == WatchEntryType.String)
                return PlcRawType.Byte;

            if (type == WatchEntryType.Int  || type == WatchEntryType.Word
                || type == WatchEntryType.Date)
                return PlcRawType.Short;

            if (type == WatchEntryType.DInt || type == WatchEntryType.DWord ||
                type == WatchEntryType.Real || type == WatchEntryType.Double ||
                type == WatchEntryType.Time || type == WatchEntryType.TimeOfDay)
                return PlcRawType.Int;

            // Any entry type not listed above is rejected.
            throw new System.ArgumentException();
        }

        /// <summary>
        /// This reverse map is lossy: each raw type yields one representative type, e.g. Short
        /// always gives Int, never Word or Date.
        /// </summary>
        private static WatchEntryType GetType(PlcRawType rawType) {
            if (rawType == PlcRawType.Bit  ) return WatchEntryType.Bool;
            if (rawType == PlcRawType.Byte ) return WatchEntryType.Byte;
            if (rawType == PlcRawType.Short) return WatchEntryType.Int;
            if (rawType == PlcRawType.Int  ) return WatchEntryType.DInt;

            throw new System.ArgumentException();
        }

        /// <summary>
        /// Keeps the address in step with the type; returns true when the address was rebuilt.
        /// </summary>
        private bool UpdateAddress() {
            RawType = GetRawType(type);

            if (address.RawType != rawType) {
                // Bit addresses need a bit number, so it is reset to 0, e.g. a byte address at 4
                // becomes bit 4.0.
                if (rawType == PlcRawType.Bit) address = new PlcAddress(
                    address.Operand, rawType, address.ByteNumber, 0);
                else address = new PlcAddress(address.Operand, rawType,
                    address.ByteNumber); return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the type in step with the address; returns true when the type was replaced.
        /// </summary>
        private bool UpdateType() {
            RawType = GetRawType(type);

            if (rawType != address.RawType) {
                type = GetType(address.RawType); RawType = GetRawType(type); return true;
            } return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the address of the PLC device where the data is
        /// located.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="PlcAddress"/> that contains the address of the data.
        /// </para>
        /// </value>
        [Category("Entry")]
        [DefaultValue("DB1.DBX 1.0")]
        [Description("The address of the PLC data.")]
        public PlcAddress Address {
            get { return address; }
            set {
                if (address != value) {
                    address = value;
                    // Type is announced before Address so listeners see the matching type by the
                    // time the address change arrives.
                    if (UpdateType()) RaisePropertyChanged("Type");

                    RaisePropertyChanged("Address");
                }
            }
        }

        /// <summary>
        /// Gets the raw data type of the PLC data.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="PlcRawType"/> that specifies the raw data type of the
        /// PLC data.
        /// </para>
        /// </value>
        [Browsable(false)]
        public PlcRawType RawType {
            get { return rawType; }
            private set {
                if (rawType != value) {
                    rawType = value;
                    RaisePropertyChanged("RawType");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the data type of the PLC data.
        /// </summary>
        /// <value>
        /// <para>
        /// A <see cref="WatchEntryType"/> that specifies the data type of the
        /// PLC data.
        /// </para>
        /// </value>
        [Category("Entry")]
        [DefaultValue(WatchEntryType.Bool)]
        [Description("The type of the PLC data.")]
        [TypeConverter(typeof(EnumConverter<WatchEntryType>))]
        public WatchEntryType Type {
            get { return type; }
            set {
                if (type != value) {
                    type = value;
                    // Changing the type can rebuild the address, which is announced before the
                    // type itself.
                    if (UpdateAddress()) RaisePropertyChanged("Address");

                    RaisePropertyChanged("Type");
                }
            }
        }
        #endregion
        /// <undoc />
        public WatchEntry() {
            // The default address relies on an implicit conversion from string to PlcAddress.
            address = "DB1.DBX 1.0";
            rawType = PlcRawType.Bit;
            type    = WatchEntryType.Bool;
        }
        private PlcAddress address;
        private PlcRawType rawType;
        private WatchEntryType type;
    }
}
