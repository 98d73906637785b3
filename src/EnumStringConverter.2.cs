using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

/// <summary>
/// Maps display names to enum values in both directions for property-grid pick lists.
/// </summary>
public sealed class EnumStringConverter<T> : StringConverter where T : new() {
    private Dictionary<string, T> valuesByName;
    private Dictionary<T, string> namesByValue;

    public EnumStringConverter() {
        valuesByName = new Dictionary<string, T>();
        namesByValue = new Dictionary<T, string>();

        // Dictionary.Add throws ArgumentException if two registry items share a name or a value.
        foreach (EnumItem<T> item in new EnumCollection<T>().GetRegistry()) {
            valuesByName.Add(item.Name, item.Value);
            namesByValue.Add(item.Value, item.Name);
        }
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
        // A non-string value makes this cast throw InvalidCastException.
        string text = (string)value;
        if (valuesByName.ContainsKey(text)) {
            return valuesByName[text];
        }
        else {
            // An unknown name falls through to the base StringConverter.
            return base.ConvertFrom(context, culture, value);
        }
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
        if (destinationType == typeof(string)) {
            // Strings pass through unchanged. Values with no registered name fall through to the
            // base conversion.
            if (value is string) {
                return (string)value;
            }
            else {
                T enumValue = (T)value;
                if (namesByValue.ContainsKey(enumValue)) {
                    return namesByValue[enumValue];
                }
            }
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(namesByValue.Keys);

    /// <summary>
    /// With this set, the grid allows only the listed values and no free text.
    /// </summary>
    public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;

    public override bool IsValid(ITypeDescriptorContext context, object value) => valuesByName.ContainsKey(value as string);
}
