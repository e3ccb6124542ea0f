using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.ContentGenerators.Args;

/// <summary>
/// Holds only the initial check state. It is init-only, so it is fixed once the object is built.
/// </summary>
internal sealed class ChooseContentToolArgs
{
    /// <summary>Regular scene slide ids to check initially. Null checks all regular scene slides, an empty array checks none, and a populated array checks matching slides.</summary>
    [Description("Regular scene slide ids to check initially. Null checks all regular scene slides, an empty array checks none, and a populated array checks matching slides.")]
    public string[]? DefaultSelectedSlideIds { get; init; }
}
