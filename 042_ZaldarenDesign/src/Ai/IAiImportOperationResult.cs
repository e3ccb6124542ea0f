namespace Zaldaren.Model.AI;

/// <summary>
/// The outcome of importing AI content into the project: whether it worked, what was added and
/// where (the slide to navigate to), or why nothing was added.
/// </summary>
public interface IAiImportOperationResult
{
    bool Success { get; }

    string FailureMessage { get; }

    string ContentType { get; }

    string AddedAs { get; }

    string SlideUniqueKey { get; }
}
