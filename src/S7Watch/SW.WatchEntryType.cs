namespace S7Watch
{
    public enum WatchEntryType
    {
        [FieldLabel("Bool")]
        Bool = 0x01,
        [FieldLabel("Byte")]
        Byte = 0x02,
        [FieldLabel("Char")]
        Char = 0x03,
        [FieldLabel("Int (Int16)")]
        Int = 0x04,
        [FieldLabel("Word (UInt16)")]
        Word = 0x05,
        [FieldLabel("DInt (Int32)")]
        DInt = 0x06,
        [FieldLabel("DWord (UInt32)")]
        DWord = 0x07,
        [FieldLabel("Real")]
        Real = 0x08,
        [FieldLabel("Double")]
        Double = 0x09,
        [FieldLabel("Date")]
        Date = 0x0A,
        [FieldLabel("DateTime")]
        DateTime = 0x0E,
        [FieldLabel("Time")]
        Time = 0x0B,
        [FieldLabel("TimeOfDay")]
        TimeOfDay = 0x0C,
        [FieldLabel("String[16]")]
        String = 0x0F
    }
}
