namespace Zaldaren.Design;

/// <summary>
/// The state that a streaming context carries while objects are copied (a copied format, a
/// clipboard copy), which tells a copy from a save.
/// </summary>
public interface IStreamingContext
{
}
