using System.Windows.Forms;

namespace S7Watch
{
    /// <summary>
    /// Specifies identifiers to in order to determine the type of a device or specific network ip configurations of a device file.
    /// </summary>
    public enum WatchDeviceType
    {
        [FieldLabel( "LOGO!" )] Logo,
        [FieldLabel( "S7-200" )] S7200,
        [FieldLabel( "S7-300/400" )] S7300_400,
        [FieldLabel( "S7-1200" )] S71200,
        [FieldLabel( "S7-1500" )] S71500
    }
}
