/*
 * Keeps a watch entry's address and data type consistent through their widths (bit, byte, word or
 * double word). Setting either property adjusts the other through private helpers and raises a
 * change notification for each property that changed. GetRawType maps a data type to its width,
 * and GetWatchEntryType maps a width back to a default type. FromXml and ToXml persist the entry
 * as two attributes.
 */
using IPS7Lnk.Advanced;
using S7Watch;
using System;
using System.ComponentModel;
using System.Xml.Linq;

/// <summary>
/// Describes an observed entry.
/// </summary>
public sealed class PlcWatchEntry : NotifyingObject
{
	private PlcAddress address;
	private PlcRawType rawType;
	private WatchEntryType type;

	/// <summary>
	/// Initializes a new instance of the <see cref="PlcWatchEntry"/> class.
	/// </summary>
	public PlcWatchEntry()
	{
		this.address = PlcAddress.Parse("DB10.DBW 0");
		this.rawType = PlcRawType.Word;
		this.type = WatchEntryType.Word;
	}

	public static readonly string ElementName = "watchTableEntry";

	/// <summary>
	/// Gets or sets the <see cref="Address"/> of the PLC data object which should be accessed.
	/// </summary>
	/// <value>The address.</value>
	[Category("Entry")]
	[DefaultValue("DB10.DBW 0")]
	[Description("The address of the PLC data.")]
	public PlcAddress Address
	{
		get
		{
			return this.address;
		}
		set
		{
			if (this.address != value)
			{
				this.address = value;
				// With Type Real (double word) and a new word address, Type becomes Int and
				// RawType becomes Word, so Type is notified before Address.
				if (this.SetTypeFromAddress())
					this.RaisePropertyChanged("Type");
				this.RaisePropertyChanged("Address");
			}
		}
	}

	/// <summary>
	/// Gets the raw type of the PLC data.
	/// </summary>
	/// <value>The type.</value>
	[Browsable(false)]
	public PlcRawType RawType
	{
		get
		{
			return this.rawType;
		}
		private set
		{
			if (this.rawType != value)
			{
				this.rawType = value;
				this.RaisePropertyChanged("RawType");
			}
		}
	}

	/// <summary>
	/// Gets or sets the <see cref="Type"/> of the PLC data.
	/// </summary>
	/// <value>The type.</value>
	[Category("Entry")]
	[DefaultValue(WatchEntryType.Word)]
	[Description("The type of the PLC data.")]
	public WatchEntryType Type
	{
		get
		{
			return this.type;
		}
		set
		{
			if (this.type != value)
			{
				this.type = value;
				// Rebuilds the address with the same operand and byte number but the new width;
				// for example, DB10.DBW 0 set to Bool becomes a bit address at byte 0, bit 0.
				if (this.SetAddressFromType())
					this.RaisePropertyChanged("Address");
				this.RaisePropertyChanged("Type");
			}
		}
	}

	public static PlcWatchEntry FromXml(XElement element)
	{
		PlcWatchEntry entry = new PlcWatchEntry();

		// Address is applied before Type so that the stored type wins: the address may first reset
		// Type to a default, and the later Type assignment then adjusts the address width back.
		XAttribute attribute = element.Attribute("Address");
		if (attribute != null)
			entry.Address = PlcAddress.Parse(attribute.Value);

		attribute = element.Attribute("Type");
		if (attribute != null)
			entry.Type = (WatchEntryType)Enum.Parse(typeof(WatchEntryType), attribute.Value);

		return entry;
	}

	public XElement ToXml()
	{
		// Writes Address in its string form and Type by enum name, the forms FromXml parses back.
		return new XElement(PlcWatchEntry.ElementName,
			new XAttribute("Address", this.address),
			new XAttribute("Type", this.type)
		);
	}

	private static PlcRawType GetRawType(WatchEntryType type)
	{
		switch (type)
		{
			case WatchEntryType.Bool:
				return PlcRawType.Bit;
			case WatchEntryType.Byte:
			case WatchEntryType.Char:
			case WatchEntryType.DateTime:
			case WatchEntryType.String:
				return PlcRawType.Byte;
			case WatchEntryType.Int:
			case WatchEntryType.Word:
			case WatchEntryType.Date:
				return PlcRawType.Word;
			case WatchEntryType.DInt:
			case WatchEntryType.DWord:
			case WatchEntryType.Real:
			case WatchEntryType.Double:
			case WatchEntryType.Time:
			case WatchEntryType.TimeOfDay:
				return PlcRawType.DWord;
		}
		throw new ArgumentException();
	}

	private static WatchEntryType GetWatchEntryType(PlcRawType type)
	{
		switch (type)
		{
			case PlcRawType.Bit:
				return WatchEntryType.Bool;
			case PlcRawType.Byte:
				return WatchEntryType.Byte;
			case PlcRawType.Word:
				// Word and DWord map to Int and DInt, so an address change only ever yields Bool,
				// Byte, Int or DInt.
				return WatchEntryType.Int;
			case PlcRawType.DWord:
				return WatchEntryType.DInt;
		}
		throw new ArgumentException();
	}

	private bool SetAddressFromType()
	{
		if (this.address == null)
			throw new ArgumentException("Null address.");
		PlcRawType rawType = GetRawType(this.type);
		// Compares widths only, so switching between types of equal width, such as Int and Word,
		// leaves the address unchanged.
		if (this.address.RawType != rawType)
		{
			if (rawType == PlcRawType.Bit)
				this.address = new PlcAddress(this.address.Operand, rawType, this.address.ByteNumber, 0);
			else
				this.address = new PlcAddress(this.address.Operand, rawType, this.address.ByteNumber);
			// Assigns through the property so that RawType raises its own notification.
			this.RawType = rawType;
			return true;
		}
		return false;
	}

	private bool SetTypeFromAddress()
	{
		if (this.address == null)
			throw new ArgumentException("Null address.");
		// Derives the width from the current type rather than from rawType, and writes type
		// directly so that the Type setter is not re-entered.
		PlcRawType rawType = GetRawType(this.type);
		if (this.address.RawType != rawType)
		{
			this.type = GetWatchEntryType(this.address.RawType);
			this.RawType = this.address.RawType;
			return true;
		}
		return false;
	}

}
