namespace S7Watch
{
    public enum WatchDeviceProvider
    {
        [FieldLabel("Siemens")]
        Siemens,
        [FieldLabel("Virtual")]
        Virtual
    }
}
