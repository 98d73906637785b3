/*
 * Wraps a WatchEntry and keeps a typed PLC value buffer that matches the entry's Type and Address,
 * alongside a separately editable pending Value. The constructor subscribes to the entry and
 * builds the buffer; a later change of Address or Type rebuilds it, moves the event subscriptions
 * to the new buffer and reloads the pending value from it. Setting Value parses the input into the
 * entry's type and marks it changed. AcceptValueChanges then writes it into the buffer, while
 * RejectValueChanges reloads it from the buffer. While a change is pending, updates raised by the
 * buffer do not overwrite it, and GetValueBytes serializes the pending value rather than the
 * buffer's.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IPS7Lnk.Advanced;

namespace S7Watch
{
    public class WatchNode : Observable
    {
        // Members
        private WatchEntry entry;
        /// <summary>
        /// Set by the Value setter and cleared by AcceptValueChanges and RejectValueChanges; while
        /// true, HandleValueBufferChanged leaves the pending value alone.
        /// </summary>
        private bool hasValueChanged;
        private bool isEditing;
        /// <summary>
        /// Pending value shown to clients; it can differ from valueBuffer.Value until it is
        /// accepted or rejected.
        /// </summary>
        private object value;
        private IPlcValue valueBuffer;

        // .Construction
        public WatchNode() : this(new WatchEntry())
        {
        }

        public WatchNode(WatchEntry entry)
        {
            this.entry = entry;
            // Subscribing here lets Address and Type edits made on the entry itself rebuild the
            // buffer; a null entry throws NullReferenceException at this line.
            this.entry.PropertyChanged += HandleEntryPropertyChanged;
            // Builds the initial buffer from the entry's current Address and Type; valueBuffer is
            // null until this call.
            this.CreateValueBuffer();
        }

        // Properties
        public PlcAddress Address
        {
            get
            {
                return this.entry.Address;
            }
            set
            {
                this.entry.Address = value;
            }
        }

        [Browsable(false)]
        public WatchEntry Entry
        {
            get
            {
                return this.entry;
            }
        }

        [Browsable(false)]
        public bool HasValueChanged
        {
            get
            {
                return this.hasValueChanged;
            }
        }

        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }
        }

        public WatchEntryType Type
        {
            get
            {
                return this.entry.Type;
            }
            set
            {
                this.entry.Type = value;
            }
        }

        /// <summary>
        /// This and the other Status members read through valueBuffer and are re-announced together
        /// by HandleValueBufferStatusChanged.
        /// </summary>
        public PlcStatus Status
        {
            get
            {
                return this.valueBuffer.Status;
            }
        }

        public int StatusCode
        {
            get
            {
                return (int)this.valueBuffer.Status.Code;
            }
        }

        public Image StatusImage
        {
            get
            {
                if (this.valueBuffer.Status.Code == PlcStatusCode.NoError)
                {
                    return Resources.StatusGood;
                }
                else
                {
                    return Resources.StatusBad;
                }
            }
        }

        public string StatusText
        {
            get
            {
                return this.valueBuffer.Status.Text;
            }
        }

        public object Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // If the value has changed
                if (this.value != value)
                {
                    // Start by attempting to parse raw return input
                    bool valueParsed = false;
                    WatchEntryType valueType = this.entry.Type;
                    // The Bool, Time/TimeOfDay and Date/DateTime branches cast the incoming value
                    // to string, so for those types it must be a string or null; any other object
                    // throws InvalidCastException.
                    if (valueType == WatchEntryType.Bool)
                    {
                        bool booleanValue;
                        valueParsed = bool.TryParse((string)value, out booleanValue);

                        // If bool failed to parse, try an integer
                        if (!(valueParsed))
                        {
                            int integerValue;
                            // Integer fallback for Bool input: "1" or "-5" gives true, "0" gives
                            // false, and "abc" fails both parses.
                            valueParsed = int.TryParse((string)value, out integerValue);
                            if (valueParsed)
                            {
                                booleanValue = (integerValue != 0);
                            }
                        }

                        // If parsing was a success
                        if (valueParsed)
                        {
                            // Update boolean value. value will be handled after a conversion to the correct type.
                            value = booleanValue;
                        }
                    }
                    // This is a new if, not an else-if, so a Bool entry still falls through to the
                    // final else branch; the parsed bool (or the unparsed string) is passed
                    // through Convert.ChangeType, and that outcome alone decides valueParsed.
                    if ((valueType == WatchEntryType.Time) || (valueType == WatchEntryType.TimeOfDay))
                    {
                        TimeSpan timeValue;
                        // For example, "01:30:00" parses to one hour thirty minutes; an unparsable
                        // string leaves value and the node untouched.
                        valueParsed = TimeSpan.TryParse((string)value, out timeValue);

                        // If parsing was a success
                        if (valueParsed)
                        {
                            // Update time value
                            value = timeValue;
                        }
                    }
                    else if ((valueType == WatchEntryType.Date) || (valueType == WatchEntryType.DateTime))
                    {
                        DateTime dateTimeValue;
                        // Parsing uses the current culture, so the same text can be accepted or
                        // rejected depending on the machine's settings.
                        valueParsed = DateTime.TryParse((string)value, out dateTimeValue);

                        // If parsing was a success
                        if (valueParsed)
                        {
                            // Update date value
                            value = dateTimeValue;
                        }
                    }
                    else
                    {
                        // Attempt to auto-convert value to the correct data-type
                        try
                        {
                            // Converts to the buffer's framework type. Only FormatException is
                            // caught, so an OverflowException (such as "300" converted to
                            // System.Byte) or an InvalidCastException reaches the caller.
                            value = Convert.ChangeType(value, this.valueBuffer.Type.FrameworkType);
                            valueParsed = true;
                        }
                        catch (FormatException)
                        {
                            valueParsed = false;
                        }
                    }

                    // Assign changed value
                    if (valueParsed)
                    {
                        // Reached only when the parse succeeded; failed input keeps the old value
                        // and raises no event.
                        this.value = value;
                        this.hasValueChanged = true;

                        // Raise events
                        this.RaisePropertyChanged("Value");
                    }
                }
            }
        }

        [Browsable(false)]
        public IPlcValue ValueBuffer
        {
            get
            {
                return this.valueBuffer;
            }
        }

        // Methods
        public void AcceptValueChanges()
        {
            // The flag is cleared only after this assignment. If the buffer raises Changed while
            // its value is being set, HandleValueBufferChanged still sees a pending change and
            // does not reload.
            this.valueBuffer.Value = this.value;
            this.hasValueChanged = false;
        }

        /// <summary>
        /// BeginEdit and EndEdit only toggle the flag read by IsEditing; nothing in this class acts
        /// on it.
        /// </summary>
        public void BeginEdit()
        {
            this.isEditing = true;
        }

        public void EndEdit()
        {
            this.isEditing = false;
        }

        /// <summary>
        /// Each branch unboxes the pending value to one exact CLR type, such as short for Int or
        /// uint for DWord, so a value of another boxed type throws InvalidCastException. Multi-byte
        /// results use BitConverter's machine byte order, and an unmatched type yields an empty
        /// array.
        /// </summary>
        public byte[] GetValueBytes()
        {
            WatchEntryType type = this.entry.Type;
            object value = this.value;
            if (type == WatchEntryType.Bool)
            {
                byte bit = 0;
                if ((bool)value)
                {
                    // Places the bit at the address's bit position. For example, BitNumber 3 and
                    // true give 0x08; false always gives 0x00.
                    bit = (byte)(1 << this.Address.BitNumber);
                }
                return new byte[] { bit };
            }
            if (type == WatchEntryType.Byte)
            {
                return new byte[] { (byte)value };
            }
            if (type == WatchEntryType.Char)
            {
                return BitConverter.GetBytes((char)value);
            }
            if (type == WatchEntryType.DInt)
            {
                return BitConverter.GetBytes((int)value);
            }
            if (type == WatchEntryType.Int)
            {
                return BitConverter.GetBytes((short)value);
            }
            if (type == WatchEntryType.DWord)
            {
                return BitConverter.GetBytes((uint)value);
            }
            if (type == WatchEntryType.Word)
            {
                return BitConverter.GetBytes((ushort)value);
            }
            if (type == WatchEntryType.Real)
            {
                return BitConverter.GetBytes((float)value);
            }
            if (type == WatchEntryType.Double)
            {
                return BitConverter.GetBytes((double)value);
            }
            if (type == WatchEntryType.String)
            {
                // The ASCII byte count equals the string length; it is not padded or trimmed to
                // the 16-character buffer.
                return System.Text.Encoding.ASCII.GetBytes((string)value);
            }
            if ((type == WatchEntryType.Time) || (type == WatchEntryType.TimeOfDay))
            {
                // Time values become the 8-byte double of total milliseconds; for example, 1.5
                // seconds gives 1500.0.
                return BitConverter.GetBytes(((TimeSpan)value).TotalMilliseconds);
            }
            if ((type == WatchEntryType.Date) || (type == WatchEntryType.DateTime))
            {
                // Date values become the 8 bytes of DateTime.ToBinary, which includes the
                // DateTime's Kind.
                return BitConverter.GetBytes(((DateTime)value).ToBinary());
            }
            return new byte[0];
        }

        public void RejectValueChanges()
        {
            // Discards any pending edit by reloading from the buffer. It raises Value even when
            // nothing differs, so the constructor and a rebuilt buffer both notify clients.
            this.value = this.valueBuffer.Value;
            this.hasValueChanged = false;
            this.RaisePropertyChanged("Value");
        }

        // Helper methods
        private void HandleEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pass forward changes to the properties taken from the entry
            if (e.PropertyName == "Address")
            {
                // Re-raises entry changes under this node's own property names, so bindings on the
                // node see Address and Type edits.
                this.RaisePropertyChanged("Address");
            }
            else if (e.PropertyName == "Type")
            {
                this.RaisePropertyChanged("Type");
            }

            // If anything which might lead to recreation of the value buffer changed
            if ((e.PropertyName == "Address") || (e.PropertyName == "Type"))
            {
                // Update value buffer
                this.CreateValueBuffer();
            }
        }

        /// <summary>
        /// When no edit is pending, values arriving in the buffer flow into Value; a pending edit
        /// wins until it is accepted or rejected.
        /// </summary>
        private void HandleValueBufferChanged(object sender, ValueChangedEventArgs e)
        {
            // If we're not in the process of updating the value
            if (!(this.hasValueChanged))
            {
                // Restore value from buffer
                this.RejectValueChanges();
            }
        }

        /// <summary>
        /// The four status properties are all derived from the buffer's Status, so one status
        /// change is announced under each of their names.
        /// </summary>
        private void HandleValueBufferStatusChanged(object sender, EventArgs e)
        {
            // Status information displayed in the list
            this.RaisePropertyChanged("Status");
            this.RaisePropertyChanged("StatusCode");
            this.RaisePropertyChanged("StatusImage");
            this.RaisePropertyChanged("StatusText");
        }

        /// <summary>
        /// Starts from the current buffer, so a Type that matches no branch keeps the existing
        /// buffer. Every matching type creates a new instance, so even an Address-only change
        /// replaces the buffer.
        /// </summary>
        private void CreateValueBuffer()
        {
            // If value type is one of the supported types
            PlcAddress address = this.entry.Address;
            WatchEntryType valueType = this.entry.Type;
            IPlcValue valueBuffer = this.valueBuffer;
            if (valueType == WatchEntryType.Bool)
            {
                valueBuffer = new PlcBoolean(address);
            }
            else if (valueType == WatchEntryType.Byte)
            {
                valueBuffer = new PlcByte(address);
            }
            else if (valueType == WatchEntryType.Char)
            {
                valueBuffer = new PlcChar(address);
            }
            else if (valueType == WatchEntryType.Date)
            {
                valueBuffer = new PlcDate(address);
            }
            else if (valueType == WatchEntryType.DateTime)
            {
                valueBuffer = new PlcDateTime(address);
            }
            else if (valueType == WatchEntryType.DInt)
            {
                valueBuffer = new PlcInt32(address);
            }
            else if (valueType == WatchEntryType.DWord)
            {
                valueBuffer = new PlcUInt32(address);
            }
            else if (valueType == WatchEntryType.Int)
            {
                valueBuffer = new PlcInt16(address);
            }
            else if (valueType == WatchEntryType.Word)
            {
                valueBuffer = new PlcUInt16(address);
            }
            else if (valueType == WatchEntryType.Real)
            {
                valueBuffer = new PlcReal(address);
            }
            else if (valueType == WatchEntryType.Double)
            {
                valueBuffer = new PlcDouble(address);
            }
            else if (valueType == WatchEntryType.String)
            {
                // Fixed length 16 matches the String[16] label of this entry type.
                valueBuffer = new PlcString(address, 16);
            }
            else if (valueType == WatchEntryType.Time)
            {
                valueBuffer = new PlcTime(address);
            }
            else if (valueType == WatchEntryType.TimeOfDay)
            {
                valueBuffer = new PlcTimeOfDay(address);
            }

            // If value type was recreated
            if (this.valueBuffer != valueBuffer)
            {
                // Clean up reference to previous buffer
                if (this.valueBuffer != null)
                {
                    // Detaching from the old buffer stops a discarded buffer from pushing values
                    // or status into this node.
                    this.valueBuffer.Changed -= this.HandleValueBufferChanged;
                    this.valueBuffer.Status.Changed -= this.HandleValueBufferStatusChanged;
                }

                // Set new buffer
                this.valueBuffer = valueBuffer;

                // Register to newly added buffer event handlers
                if (this.valueBuffer != null)
                {
                    // Handlers move with the buffer, so only the current buffer drives Value and
                    // Status updates.
                    this.valueBuffer.Changed += this.HandleValueBufferChanged;
                    this.valueBuffer.Status.Changed += this.HandleValueBufferStatusChanged;
                }

                // Copy value from the new buffer
                this.RejectValueChanges();
            }
        }
    }
}
