namespace S7Watch
{
    /// <summary>
    /// Specifies identifiers to in order to determine the connection type of a device or specific network ip configurations of a device file.
    /// </summary>
    public enum WatchConnectionType
    {
        [FieldLabel( "Operation Panel" )] OperationPanel,
        [FieldLabel( "Programmer Device" )] ProgrammerDevice,
        [FieldLabel( "Other" )] Other
    }
}
