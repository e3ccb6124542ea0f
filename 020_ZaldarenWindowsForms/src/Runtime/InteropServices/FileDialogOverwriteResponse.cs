namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>FDE_OVERWRITE_RESPONSE.</summary>
    public enum FileDialogOverwriteResponse
    {
        UseDefault = 0,
        Accept = 1,
        Refuse = 2,
    }
}
