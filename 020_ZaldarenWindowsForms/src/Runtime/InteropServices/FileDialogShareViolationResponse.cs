namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>FDE_SHAREVIOLATION_RESPONSE.</summary>
    public enum FileDialogShareViolationResponse
    {
        UseDefault = 0,
        Accept = 1,
        Refuse = 2,
    }
}
