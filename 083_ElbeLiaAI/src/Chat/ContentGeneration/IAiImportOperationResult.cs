namespace Zaldaren.Model.AI;

/// <summary>
/// Outcome of importing generated content into the project: whether it worked, what was added
/// and as what, the key of the slide it went to, or why nothing was added.
/// </summary>
public interface IAiImportOperationResult
{
    bool Success { get; }

    string FailureMessage { get; }

    string ContentType { get; }

    string AddedAs { get; }

    string SlideUniqueKey { get; }
}
