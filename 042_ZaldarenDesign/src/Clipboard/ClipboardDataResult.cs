namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Holds the result of an internal clipboard lookup, containing a flag that indicates whether
/// data was found and the data itself (if any).
/// </summary>
internal readonly record struct ClipboardDataResult<T>(bool HasData, T? Data);
