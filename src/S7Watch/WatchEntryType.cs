using System.Windows.Forms;

namespace S7Watch
{
    /// <summary>
    /// Specifies identifiers to in order to determine the type of a watch entry.
    /// </summary>
    // Mono's grid formats and parses the Type cells through the type's converter, not the column's list.
    [System.ComponentModel.TypeConverter(typeof(EnumConverter<WatchEntryType>))]
    public enum WatchEntryType
    {
        [FieldLabel( "Bool" )] Bool = 1,
        [FieldLabel( "Byte" )] Byte,
        [FieldLabel( "Char" )] Char,
        [FieldLabel( "Int (Int16)" )] Int,
        [FieldLabel( "Word (UInt16)" )] Word,
        [FieldLabel( "DInt (Int32)" )] DInt,
        [FieldLabel( "DWord (UInt32)" )] DWord,
        [FieldLabel( "Real" )] Real,
        [FieldLabel( "Double" )] Double,
        [FieldLabel( "Date" )] Date,
        [FieldLabel( "DateTime" )] DateTime = 14,
        [FieldLabel( "Time" )] Time = 11,
        [FieldLabel( "TimeOfDay" )] TimeOfDay,
        [FieldLabel( "String[16]" )] String = 15
    }
}
