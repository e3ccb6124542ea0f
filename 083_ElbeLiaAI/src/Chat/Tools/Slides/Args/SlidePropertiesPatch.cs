using System.ComponentModel;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Tools.Slides.Args;

/// <summary>
/// The Slide Properties values to set on every selected slide; a value left unset is not changed.
/// </summary>
internal sealed class SlidePropertiesPatch
{
    [Description("When the slide advances (automatically or by the user).")]
    public AdvanceMode? Advances { get; init; }

    [Description("What the slide shows when revisited (saved state, initial state, automatic).")]
    public ResetMode? WhenRevisiting { get; init; }

    [Description("Enable player navigation when a question slide is revisited.")]
    public bool? EnablePlayerNavigation { get; init; }

    [Description("Show the Previous button.")]
    public bool? PreviousButton { get; init; }

    [Description("Show the Next button.")]
    public bool? NextButton { get; init; }

    [Description("Show the Submit button (question and quiz slides).")]
    public bool? SubmitButton { get; init; }

    [Description("Id of the results slide of a question slide; empty or 'none' clears it.")]
    public string? ResultsSlideId { get; init; }

    [Description("Allow swiping back to the previous slide.")]
    public bool? PreviousSwipe { get; init; }

    [Description("Allow swiping on to the next slide.")]
    public bool? NextSwipe { get; init; }

    [Description("Player features: the player's defaults, custom for this slide, or reset the custom ones from the player layout.")]
    public PlayerFeaturesMode? PlayerFeatures { get; init; }

    [Description("Show the Menu tab.")]
    public bool? MenuTab { get; init; }

    [Description("Show the Resources tab.")]
    public bool? ResourcesTab { get; init; }

    [Description("Show the Glossary tab.")]
    public bool? GlossaryTab { get; init; }

    [Description("Show the Notes tab.")]
    public bool? NotesTab { get; init; }

    [Description("Show the seekbar (with the replay and play/pause buttons).")]
    public bool? Seekbar { get; init; }
}
