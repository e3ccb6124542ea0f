namespace Zaldaren.SwfSource.ActionScript
{
    /// <summary>
    /// The constant kind byte of an ABC default value.
    /// </summary>
    public enum ValueKind : byte
    {
        Undefined = 0x00,
        Utf8 = 0x01,
        Int = 0x03,
        UInt = 0x04,
        PrivateNs = 0x05,
        Double = 0x06,
        Namespace = 0x08,
        False = 0x0A,
        True = 0x0B,
        Null = 0x0C,
        PackageNamespace = 0x16,
        PackageInternalNs = 0x17,
        ProtectedNamespace = 0x18,
        ExplicitNamespace = 0x19,
        StaticProtectedNs = 0x1A
    }
}
