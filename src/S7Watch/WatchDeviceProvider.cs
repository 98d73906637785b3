namespace S7Watch
{
    /// <summary>
    /// Specifies identifiers to in order to determine the device provider of a device file.
    /// </summary>
    public enum WatchDeviceProvider
    {
        [FieldLabel( "Siemens" )] Siemens,
        [FieldLabel( "Virtual" )] Virtual
    }
}
