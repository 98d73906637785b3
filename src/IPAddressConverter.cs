/*
 * Lets a property grid edit IPAddress values as text. Strings are parsed into addresses, and
 * addresses are turned back into their standard string form. Any other source or destination type
 * goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Net;

public sealed class IPAddressConverter : TypeConverter {
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
        string text = value as string;

        if (text == null) {
            return base.ConvertFrom(context, culture, value);
        }

        // Parse throws FormatException on malformed text instead of returning null.
        return IPAddress.Parse(text);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
        IPAddress address = value as IPAddress;

        if (destinationType != typeof(string)) {
            return base.ConvertTo(context, culture, value, destinationType);
        }

        // Reached when value is null or is not an IPAddress, so both cases give null instead of
        // text.
        if (address == null) {
            return null;
        }

        return address.ToString();
    }

    public override bool IsValid(ITypeDescriptorContext context, object value) => IPAddress.TryParse(value as string, out _);
}
