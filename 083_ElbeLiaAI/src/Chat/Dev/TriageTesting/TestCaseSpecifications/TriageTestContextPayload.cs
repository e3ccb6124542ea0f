namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

/// <summary>
/// Strongly-typed shape snapshot used by JSON triage cases. These objects are still serialized
/// into the existing automation context contract, so the agency manager's per-call shape snapshot
/// parser does not need to change.
/// </summary>
internal sealed class TriageTestContextShape
{
    /// <summary>
    /// This class only holds values. The catalog turns them into the clipboard payload, so the
    /// names here should line up with that serializer.
    /// </summary>
    public string Id { get; init; }

    public string TypeName { get; init; }

    public string PlainText { get; init; }

    /// <summary>
    /// Position and size are nullable so that a case can leave geometry unset instead of claiming
    /// zero.
    /// </summary>
    public float? X { get; init; }

    public float? Y { get; init; }

    public float? Width { get; init; }

    public float? Height { get; init; }

    public string EntranceAnimationName { get; init; }

    public bool IsVideoMediaTarget { get; init; }
}

/// <summary>
/// Strongly-typed slide summary used by JSON triage cases.
/// </summary>
internal sealed class TriageTestContextSlide
{
    public string Id { get; init; }

    public string DisplayName { get; init; }
}
