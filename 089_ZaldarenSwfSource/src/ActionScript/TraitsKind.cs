namespace Zaldaren.SwfSource.ActionScript
{
    /// <summary>
    /// The kind byte of an ABC trait.
    /// </summary>
    public enum TraitsKind : byte
    {
        Slot = 0,
        Method = 1,
        Getter = 2,
        Setter = 3,
        Class = 4,
        Function = 5,
        Const = 6
    }
}
