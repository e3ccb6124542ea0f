namespace Zaldaren.SwfSource.ActionScript
{
    /// <summary>
    /// The AVM2 instructions the builders emit.
    /// </summary>
    public enum OpCode : byte
    {
        PushScope = 0x30,
        PopScope = 0x1D,
        PushString = 0x2C,
        Dup = 0x2A,
        NewClass = 0x58,
        GetLex = 0x60,
        GetScopeObject = 0x65,
        GetGlobalScope = 0x64,
        InitProperty = 0x68,
        SetSlot = 0x6D,
        Construct = 0x42,
        ConstructSuper = 0x49,
        GetLocal0 = 0xD0,
        ReturnVoid = 0x47
    }
}
