/*
 * Converts between the display names supplied by Enum<T> and the values of T, so a property
 * grid shows the type as a fixed drop-down of names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using S7Watch.ComponentModel;

public sealed class EnumConverter<T> : StringConverter
    where T : new()
{
    private Dictionary<string, T> nameToValue;
    private Dictionary<T, string> valueToName;
    
    public EnumConverter()
    {
        nameToValue = new Dictionary<string, T>();
        valueToName = new Dictionary<T, string>();

        // Dictionary.Add throws ArgumentException if two items share a Name or a Value, so both
        // must be unique.
        foreach (var item in new Enum<T>().Members)
        {
            nameToValue.Add(item.Name, item.Value);
            valueToName.Add(item.Value, item.Name);
        }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
    {
        // A non-string value throws InvalidCastException; an unknown name falls back to
        // StringConverter.
        string key = (string)value;

        if (nameToValue.ContainsKey(key))
        {
            return nameToValue[key];
        }

        return base.ConvertFrom(context, culture, value);
    }

    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
    {
        string result = value as string;

        if (destinationType == typeof(string) && result != null)
        {
            return result;
        }

        if (destinationType == typeof(string) && result == null)
        {
            // Any non-string value must be a T, or the cast throws.
            T key = (T)value;

            if (valueToName.ContainsKey(key))
            {
                return valueToName[key];
            }
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
        // Offers values, not names; ConvertTo turns them into names, and
        // GetStandardValuesExclusive returning true keeps the grid to this list.
        return new StandardValuesCollection(valueToName.Keys);
    }

    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
    {
        return true;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    public override bool IsValid(ITypeDescriptorContext context, object value)
    {
        return value is string && nameToValue.ContainsKey((string)value);
    }
}
