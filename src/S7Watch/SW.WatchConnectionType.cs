namespace S7Watch
{
    public enum WatchConnectionType
    {
        [FieldLabel("Operation Panel")]
        OperationPanel,
        [FieldLabel("Programmer Device")]
        ProgrammerDevice,
        [FieldLabel("Other")]
        Other
    }
}
