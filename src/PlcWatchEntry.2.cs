using IPS7Lnk.Advanced;
using S7Watch;
using System;
using System.ComponentModel;
using System.Xml.Linq;

/// <summary>
/// Keeps Address and Type consistent: changing either rewrites the other so the address width
/// matches the chosen type.
/// </summary>
public sealed class PlcWatchEntry : ObservableObject
{
	PlcAddress _address;
	PlcRawType _rawType;
	WatchEntryType _type;

	public PlcWatchEntry()
	{
		// Defaults must agree with each other: a word address pairs with Word for both raw and
		// entry type.
		_address = (PlcAddress)"DB10.DBW 0";
		_rawType = PlcRawType.Word;
		_type = WatchEntryType.Word;
	}

	public static readonly string ElementName = StringTable.jo(-926000731);

	[Category("Entry")]
	[DefaultValue("DB10.DBW 0")]
	[Description("The address of the PLC data.")]
	public PlcAddress Address
	{
		get { return _address; }
		set
		{
			if (_address != value)
			{
				_address = value;

				// Type is announced before Address because the sync may already have replaced it.
				if (SyncTypeWithRawType())
					RaisePropertyChanged("Type");

				RaisePropertyChanged("Address");
			}
		}
	}

	[Browsable(false)]
	public PlcRawType RawType
	{
		get { return _rawType; }
		private set
		{
			if (_rawType != value)
			{
				_rawType = value;
				RaisePropertyChanged("RawType");
			}
		}
	}

	[Category("Entry")]
	[DefaultValue(WatchEntryType.Bool)]
	[Description("The type of the PLC data.")]
	public WatchEntryType Type
	{
		get { return _type; }
		set
		{
			if (_type != value)
			{
				_type = value;

				// A Bit type rebuilds the address at bit 0, so "DB10.DBW 4" becomes bit 0 of byte
				// 4.
				if (SyncRawTypeWithType())
					RaisePropertyChanged("Address");

				RaisePropertyChanged("Type");
			}
		}
	}

	/// <summary>
	/// Address is applied before Type, so a stored Type overrides the type inferred from the
	/// address.
	/// </summary>
	public static PlcWatchEntry FromXml(XElement element)
	{
		PlcWatchEntry instance = new PlcWatchEntry();

		XAttribute addressAttr = element.Attribute("Address");
		if (addressAttr != null)
			instance.Address = PlcAddress.Parse(addressAttr.Value);

		XAttribute typeAttr = element.Attribute("Type");
		if (typeAttr != null)
			instance.Type = (WatchEntryType)Enum.Parse(typeof(WatchEntryType), typeAttr.Value);

		return instance;
	}

	public XElement ToXml()
	{
		return new XElement(ElementName,
			new XAttribute("Address", _address),
			new XAttribute("Type", _type));
	}

	private static PlcRawType CalculateRawType(WatchEntryType watchEntryType)
	{
		if (watchEntryType == WatchEntryType.Bool)
			return PlcRawType.Bit;

		if (watchEntryType == WatchEntryType.Byte || watchEntryType == WatchEntryType.Char ||
			watchEntryType == WatchEntryType.DateTime || watchEntryType == WatchEntryType.String)
			return PlcRawType.Byte;

		if (watchEntryType == WatchEntryType.Int || watchEntryType == WatchEntryType.Word || watchEntryType == WatchEntryType.Date)
			return PlcRawType.Word;

		if (watchEntryType == WatchEntryType.DInt || watchEntryType == WatchEntryType.DWord ||
			watchEntryType == WatchEntryType.Real || watchEntryType == WatchEntryType.Double ||
			watchEntryType == WatchEntryType.Time || watchEntryType == WatchEntryType.TimeOfDay)
			return PlcRawType.DWord;

		// Any entry type not listed here is rejected rather than mapped to a width.
		throw new ArgumentException();
	}

	/// <summary>
	/// Several entry types share one raw width, so this picks one per width: Word gives Int, DWord
	/// gives DInt.
	/// </summary>
	private static WatchEntryType CalculateWatchEntryType(PlcRawType plcRawType)
	{
		if (plcRawType == PlcRawType.Bit)
			return WatchEntryType.Bool;

		if (plcRawType == PlcRawType.Byte)
			return WatchEntryType.Byte;

		if (plcRawType == PlcRawType.Word)
			return WatchEntryType.Int;

		if (plcRawType == PlcRawType.DWord)
			return WatchEntryType.DInt;

		throw new ArgumentException();
	}

	private bool SyncRawTypeWithType()
	{
		if (_address == null)
			throw new ArgumentException("Address must not be null.");

		PlcRawType calcRawType = CalculateRawType(_type);

		if (_address.RawType != calcRawType)
		{
			if (calcRawType == PlcRawType.Bit)
				_address = new PlcAddress(_address.Operand, calcRawType, _address.ByteNumber, 0);
			else
				_address = new PlcAddress(_address.Operand, calcRawType, _address.ByteNumber);

			RawType = calcRawType;
			return true;
		}

		return false;
	}

	private bool SyncTypeWithRawType()
	{
		if (_address == null)
			throw new ArgumentException("Address must not be null.");

		PlcRawType adrRawType = CalculateRawType(_type);

		if (_address.RawType != adrRawType)
		{
			_type = CalculateWatchEntryType(_address.RawType);
			RawType = _address.RawType;
			return true;
		}

		return false;
	}
}
