namespace S7Watch
{
    public enum WatchDeviceType
    {
        [FieldLabel("LOGO!")]
        Logo,
        [FieldLabel("S7-200")]
        S7200,
        [FieldLabel("")]
        S7300_400,
        [FieldLabel("S7-1200")]
        S71200,
        [FieldLabel("S7-1500")]
        S71500
    }
}
