namespace Zaldaren.Design.TinCan;

/// <summary>
/// The answer of an LRS to a statements query: whether it succeeded, its body, or the error.
/// </summary>
internal sealed class StatementsResultLrsResponse
{
    public bool Success { get; set; }

    public string Content { get; set; }

    public string ErrMsg { get; set; }
}
