namespace Zaldaren.Package;

/// <summary>
/// Context of the write operation
/// </summary>
public interface IModelWriterContext
{
    /// <summary>
    /// Contains information about the output
    /// </summary>
    ModelWriterContextState State { get; }

    /// <summary>
    /// Untyped state for the write; callers must know the concrete type they stored.
    /// </summary>
    object Context { get; }

    IMediaDataPart GetMediaDataPart(string targetName);

    /// <summary>
    /// Push and Pop are paired: each part container pushed while writing must be popped in reverse
    /// order.
    /// </summary>
    void Push(IPartContainer container);

    IPartContainer Pop();

    IPart GetPartById(string partId);
    /// <summary>
    /// Lets a writer reuse an existing media part for a target name instead of adding a second one.
    /// </summary>
    bool MediaDataPartExists(string targetName);
    bool ContainsWrittenFeature(string manifestFeatureName);
}
