/*
 * Stand-in for the PLC library IPS7Lnk.Advanced: the values that a connection reads and writes,
 * each laid out in the PLC's memory as the PLC does (big-endian; DATE, DATE_AND_TIME, TIME,
 * TIME_OF_DAY and STRING in their S7 forms), with a status and a Changed event.
 */
using System;
using System.Text;

namespace IPS7Lnk.Advanced
{
    public enum PlcStatusCode
    {
        NoError,
        NotConnected,
        ConnectionFailed
    }

    public interface IPlcStatusProvider
    {
        PlcStatus Status { get; }
    }

    public sealed class PlcStatus
    {
        private PlcStatusCode code = PlcStatusCode.NoError;
        private string text = "No error.";

        public event EventHandler Changed;

        public PlcStatusCode Code
        {
            get { return code; }
        }

        public string Text
        {
            get { return text; }
        }

        internal void Update(PlcStatusCode code, string text)
        {
            if (this.code != code || this.text != text)
            {
                this.code = code;
                this.text = text;
                var handler = Changed;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        internal void Clear()
        {
            Update(PlcStatusCode.NoError, "No error.");
        }
    }

    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    public class ValueChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The address of a value and the CLR type of its Value.
    /// </summary>
    public sealed class PlcValueType
    {
        internal PlcValueType(PlcAddress address, Type frameworkType)
        {
            Address = address;
            FrameworkType = frameworkType;
        }

        public PlcAddress Address { get; private set; }

        public Type FrameworkType { get; private set; }
    }

    public interface IPlcValue : IPlcStatusProvider
    {
        event ValueChangedEventHandler Changed;

        PlcValueType Type { get; }

        object Value { get; set; }
    }

    /// <summary>
    /// What a connection needs of a value: its bytes in and out of a memory image.
    /// </summary>
    internal interface IPlcImageValue
    {
        void Read(PlcMemory memory);

        void Write(PlcMemory memory);
    }

    public abstract class PlcValue<T> : IPlcValue, IPlcImageValue
    {
        private readonly PlcStatus status = new PlcStatus();
        private readonly PlcValueType type;
        private readonly int size;
        private T value;

        protected PlcValue(PlcAddress address, int size)
        {
            this.type = new PlcValueType(address, typeof(T));
            this.size = size;
            // A new value holds what a PLC's cleared memory holds.
            this.value = Decode(new byte[size]);
        }

        public event ValueChangedEventHandler Changed;

        public PlcStatus Status
        {
            get { return status; }
        }

        public PlcValueType Type
        {
            get { return type; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = (T)value; }
        }

        protected abstract T Decode(byte[] data);

        protected abstract byte[] Encode(T value);

        /// <summary>
        /// Turns the machine's bytes of a number into the PLC's big-endian order and back.
        /// </summary>
        protected static byte[] BigEndian(byte[] data)
        {
            if (BitConverter.IsLittleEndian)
                Array.Reverse(data);
            return data;
        }

        void IPlcImageValue.Read(PlcMemory memory)
        {
            T read = Decode(memory.Read(type.Address, size));
            bool changed = !Equals(read, value);
            value = read;
            status.Clear();
            var handler = Changed;
            if (changed && handler != null)
                handler(this, new ValueChangedEventArgs());
        }

        void IPlcImageValue.Write(PlcMemory memory)
        {
            memory.Write(type.Address, Encode(value));
            status.Clear();
        }
    }

    public class PlcBoolean : PlcValue<bool>
    {
        public PlcBoolean(PlcAddress address) : base(address, 1) { }

        protected override bool Decode(byte[] data)
        {
            return (data[0] & (1 << Type.Address.BitNumber)) != 0;
        }

        protected override byte[] Encode(bool value)
        {
            // The other bits of the byte are kept: the memory image writes the bit alone.
            return new[] { (byte)(value ? 1 << Type.Address.BitNumber : 0) };
        }
    }

    public class PlcByte : PlcValue<byte>
    {
        public PlcByte(PlcAddress address) : base(address, 1) { }

        protected override byte Decode(byte[] data) { return data[0]; }

        protected override byte[] Encode(byte value) { return new[] { value }; }
    }

    public class PlcChar : PlcValue<char>
    {
        public PlcChar(PlcAddress address) : base(address, 1) { }

        protected override char Decode(byte[] data) { return (char)data[0]; }

        protected override byte[] Encode(char value) { return new[] { (byte)value }; }
    }

    public class PlcInt16 : PlcValue<short>
    {
        public PlcInt16(PlcAddress address) : base(address, 2) { }

        protected override short Decode(byte[] data) { return BitConverter.ToInt16(BigEndian(data), 0); }

        protected override byte[] Encode(short value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    public class PlcUInt16 : PlcValue<ushort>
    {
        public PlcUInt16(PlcAddress address) : base(address, 2) { }

        protected override ushort Decode(byte[] data) { return BitConverter.ToUInt16(BigEndian(data), 0); }

        protected override byte[] Encode(ushort value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    public class PlcInt32 : PlcValue<int>
    {
        public PlcInt32(PlcAddress address) : base(address, 4) { }

        protected override int Decode(byte[] data) { return BitConverter.ToInt32(BigEndian(data), 0); }

        protected override byte[] Encode(int value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    public class PlcUInt32 : PlcValue<uint>
    {
        public PlcUInt32(PlcAddress address) : base(address, 4) { }

        protected override uint Decode(byte[] data) { return BitConverter.ToUInt32(BigEndian(data), 0); }

        protected override byte[] Encode(uint value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    public class PlcReal : PlcValue<float>
    {
        public PlcReal(PlcAddress address) : base(address, 4) { }

        protected override float Decode(byte[] data) { return BitConverter.ToSingle(BigEndian(data), 0); }

        protected override byte[] Encode(float value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    public class PlcDouble : PlcValue<double>
    {
        public PlcDouble(PlcAddress address) : base(address, 8) { }

        protected override double Decode(byte[] data) { return BitConverter.ToDouble(BigEndian(data), 0); }

        protected override byte[] Encode(double value) { return BigEndian(BitConverter.GetBytes(value)); }
    }

    /// <summary>
    /// An S7 STRING: its maximum length, its current length, then its characters.
    /// </summary>
    public class PlcString : PlcValue<string>
    {
        private readonly int length;

        public PlcString(PlcAddress address, int length) : base(address, length + 2)
        {
            this.length = length;
        }

        protected override string Decode(byte[] data)
        {
            return Encoding.ASCII.GetString(data, 2, Math.Min(data[1], data.Length - 2));
        }

        protected override byte[] Encode(string value)
        {
            var data = new byte[length + 2];
            int count = Math.Min(value.Length, length);
            data[0] = (byte)length;
            data[1] = (byte)count;
            Encoding.ASCII.GetBytes(value, 0, count, data, 2);
            return data;
        }
    }

    /// <summary>
    /// An S7 DATE: days since 1990-01-01.
    /// </summary>
    public class PlcDate : PlcValue<DateTime>
    {
        private static readonly DateTime Origin = new DateTime(1990, 1, 1);

        public PlcDate(PlcAddress address) : base(address, 2) { }

        protected override DateTime Decode(byte[] data)
        {
            return Origin.AddDays(BitConverter.ToUInt16(BigEndian(data), 0));
        }

        protected override byte[] Encode(DateTime value)
        {
            return BigEndian(BitConverter.GetBytes((ushort)(value.Date - Origin).Days));
        }
    }

    /// <summary>
    /// An S7 DATE_AND_TIME: year (90-99 for 1990-1999, 0-89 for 2000-2089), month, day, hour,
    /// minute, second and milliseconds as BCD digits, the day of the week in the last nibble.
    /// </summary>
    public class PlcDateTime : PlcValue<DateTime>
    {
        public PlcDateTime(PlcAddress address) : base(address, 8) { }

        private static int FromBcd(byte value)
        {
            return (value >> 4) * 10 + (value & 0x0F);
        }

        private static byte ToBcd(int value)
        {
            return (byte)((value / 10 << 4) | (value % 10));
        }

        protected override DateTime Decode(byte[] data)
        {
            int year = FromBcd(data[0]);
            int milliseconds = FromBcd(data[6]) * 10 + (data[7] >> 4);
            // Cleared memory has month and day 0, which no date has: it reads as the first.
            return new DateTime(year < 90 ? 2000 + year : 1900 + year, Math.Max(1, FromBcd(data[1])),
                Math.Max(1, FromBcd(data[2])), FromBcd(data[3]), FromBcd(data[4]), FromBcd(data[5]),
                milliseconds);
        }

        protected override byte[] Encode(DateTime value)
        {
            return new[]
            {
                ToBcd(value.Year % 100), ToBcd(value.Month), ToBcd(value.Day), ToBcd(value.Hour),
                ToBcd(value.Minute), ToBcd(value.Second), ToBcd(value.Millisecond / 10),
                (byte)((value.Millisecond % 10 << 4) | ((int)value.DayOfWeek + 1))
            };
        }
    }

    /// <summary>
    /// An S7 TIME: signed milliseconds.
    /// </summary>
    public class PlcTime : PlcValue<TimeSpan>
    {
        public PlcTime(PlcAddress address) : base(address, 4) { }

        protected override TimeSpan Decode(byte[] data)
        {
            return TimeSpan.FromMilliseconds(BitConverter.ToInt32(BigEndian(data), 0));
        }

        protected override byte[] Encode(TimeSpan value)
        {
            return BigEndian(BitConverter.GetBytes((int)value.TotalMilliseconds));
        }
    }

    /// <summary>
    /// An S7 TIME_OF_DAY: milliseconds since midnight.
    /// </summary>
    public class PlcTimeOfDay : PlcValue<TimeSpan>
    {
        public PlcTimeOfDay(PlcAddress address) : base(address, 4) { }

        protected override TimeSpan Decode(byte[] data)
        {
            return TimeSpan.FromMilliseconds(BitConverter.ToUInt32(BigEndian(data), 0));
        }

        protected override byte[] Encode(TimeSpan value)
        {
            return BigEndian(BitConverter.GetBytes((uint)value.TotalMilliseconds));
        }
    }
}
