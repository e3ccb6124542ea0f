namespace Zaldaren.Model;

/// <summary>
/// A reference to a text style by its key.
/// </summary>
public interface ITextStyleRef
{
    string UniqueKey { get; }
}
