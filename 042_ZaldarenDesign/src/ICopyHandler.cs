namespace Zaldaren.Design;

/// <summary>
/// Interface for a class that provides copy and cut operations
/// </summary>
public interface ICopyHandler
{
    /// <summary>
    /// Callers check these flags before calling Copy.
    /// </summary>
    bool CanCopy { get; }
    bool CanCut { get; }
    bool CanDuplicate { get; }

    void Copy();
}
