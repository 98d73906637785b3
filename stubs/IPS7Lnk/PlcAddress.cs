/*
 * Stand-in for the PLC library IPS7Lnk.Advanced: S7 addresses of data blocks (DB1.DBX 1.0,
 * DB1.DBB 2, DB10.DBW 0, DB1.DBD 4) and of the M, I/E and Q/A areas (M 1.0, MB 2, IW 0, QD 4),
 * parsed from and printed to text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IPS7Lnk.Advanced
{
    /// <summary>
    /// The width of the data at an address.
    /// </summary>
    public enum PlcRawType
    {
        Bit,
        Byte,
        Word,
        DWord,
        Short = Word,
        Int = DWord
    }

    public static class PlcRawTypes
    {
        public static int GetSize(PlcRawType type, bool inBits)
        {
            int size = type == PlcRawType.DWord ? 4 : type == PlcRawType.Word ? 2 : 1;
            if (inBits)
                return type == PlcRawType.Bit ? 1 : size * 8;
            return size;
        }
    }

    /// <summary>
    /// The memory area of an address: a data block with its number, or the M, I or Q area.
    /// </summary>
    public sealed class PlcOperand
    {
        private readonly string name;

        internal PlcOperand(string name)
        {
            this.name = name;
        }

        internal bool IsDataBlock
        {
            get { return name.StartsWith("DB"); }
        }

        public override string ToString()
        {
            return name;
        }
    }

    [TypeConverter(typeof(PlcAddressConverter))]
    public sealed class PlcAddress
    {
        private static readonly Regex Pattern = new Regex(
            @"^\s*(?:DB\s*(?<db>\d{1,5})\s*\.\s*DB(?<size>[XBWD])|(?<area>[MIEQA])(?<size>[BWD]?))"
            + @"\s*(?<byte>\d{1,5})(?:\s*\.\s*(?<bit>\d+))?\s*$",
            RegexOptions.IgnoreCase);

        private readonly PlcOperand operand;
        private readonly PlcRawType rawType;
        private readonly int byteNumber;
        private readonly int bitNumber;

        public PlcAddress(PlcOperand operand, PlcRawType rawType, int byteNumber)
            : this(operand, rawType, byteNumber, 0)
        {
        }

        public PlcAddress(PlcOperand operand, PlcRawType rawType, int byteNumber, int bitNumber)
        {
            this.operand = operand;
            this.rawType = rawType;
            this.byteNumber = byteNumber;
            this.bitNumber = bitNumber;
        }

        public PlcOperand Operand
        {
            get { return operand; }
        }

        public PlcRawType RawType
        {
            get { return rawType; }
        }

        public int ByteNumber
        {
            get { return byteNumber; }
        }

        public int BitNumber
        {
            get { return bitNumber; }
        }

        public static PlcAddress Parse(string text)
        {
            var match = Pattern.Match(text ?? string.Empty);
            if (!match.Success)
                throw new FormatException(string.Format("'{0}' is not a PLC address.", text));

            string size = match.Groups["size"].Value.ToUpperInvariant();
            bool isBit = size == "X" || size == "";
            if (isBit != match.Groups["bit"].Success)
                throw new FormatException(string.Format("'{0}' is not a PLC address.", text));

            PlcRawType rawType = isBit ? PlcRawType.Bit : size == "B" ? PlcRawType.Byte
                : size == "W" ? PlcRawType.Word : PlcRawType.DWord;
            string area = match.Groups["area"].Value.ToUpperInvariant();
            string name = match.Groups["db"].Success ? "DB" + int.Parse(match.Groups["db"].Value)
                : area == "E" ? "I" : area == "A" ? "Q" : area;
            int bit = isBit ? int.Parse(match.Groups["bit"].Value) : 0;
            if (bit > 7)
                throw new FormatException(string.Format("'{0}' is not a PLC address.", text));

            return new PlcAddress(new PlcOperand(name), rawType, int.Parse(match.Groups["byte"].Value), bit);
        }

        public static implicit operator PlcAddress(string text)
        {
            return Parse(text);
        }

        public override string ToString()
        {
            string size = rawType == PlcRawType.Bit ? "" : rawType == PlcRawType.Byte ? "B"
                : rawType == PlcRawType.Word ? "W" : "D";
            string prefix = operand.IsDataBlock
                ? operand + ".DB" + (size == "" ? "X" : size)
                : operand + size;
            string text = prefix + " " + byteNumber;
            return rawType == PlcRawType.Bit ? text + "." + bitNumber : text;
        }
    }

    /// <summary>
    /// Lets a grid cell or a property grid take an address as typed text.
    /// </summary>
    public sealed class PlcAddressConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            return text != null ? PlcAddress.Parse(text) : base.ConvertFrom(context, culture, value);
        }
    }
}
