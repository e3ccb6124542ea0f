/*
 * Init-only switches choosing which slide-level data goes into a slide model: size, timing,
 * triggers and the lists of valid trigger targets, appearance, transition, question data, theme
 * colors, layers and master references. SceneContext and StorylineContext pass one instance to
 * SlideModelFactory.Create for each slide they build. All bool switches default to false, and the
 * nested ShapeContextArgs is null unless set.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Context.Args;

internal sealed class SlideBaseContextArgs
{
    [Description("Include slide height and width of the slide, this is always the same as the project height and width")]
    public bool Size { get; init; }
    
    [Description("Include slide duration")]
    public bool Timing { get; init; }

    [Description("Include timeline cue points for the root slide and its layers (id, name, timeSeconds per cue point). Required for SeekTimeline cue-point triggers.")]
    public bool Timelines { get; init; }

    [Description("Include playable media targets: slide audio/video shapes and project background audio playlists (id, name, kind). Required for playMedia, pauseMedia, stopMedia triggers.")]
    public bool MediaTargets { get; init; }

    [Description("Include valid state names for changeShapeState on player button targets (Normal, Hidden, Disabled).")]
    public bool PlayerButtonStates { get; init; }

    [Description("Include project variables (id, name, dataType) for adjustVar and OnVariableValueChange triggers.")]
    public bool Variables { get; init; }

    [Description("When Variables is true, include built-in and system variables in addition to user variables.")]
    public bool IncludeBuiltInVariables { get; init; }

    [Description("Include project results slides (id, name, sceneId) for SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL triggers.")]
    public bool ResultsSlides { get; init; }

    [Description("Include interaction shapes on the root slide (id, name, typeName) for submitInteraction triggers.")]
    public bool InteractionTargets { get; init; }

    [Description("Include project languages (name, displayNativeName) for Language trigger conditions. Only populated when localization is enabled and the project has 2+ languages.")]
    public bool Languages { get; init; }

    [Description("Include slide triggers which execute actions on slide or timeline events")]
    public bool Triggers { get; init; }

    [Description("Include slide appearance properties such as the background fill")]
    public bool Appearance { get; init; }

    [Description("Include the type and duration of slide transition")]
    public bool Transition { get; init; }

    [Description("Include question data on question slides")]
    public bool Question { get; init; }

    /// <summary>
    /// Like ShapeContextArgs.SelectedShapesOnly, this has no Description and is tagged
    /// SchemaIgnore, unlike the described switches around it.
    /// </summary>
    [ProjectModel.SchemaIgnore]
    public bool FocusOnly { get; init; }

    [Description("Include theme colors applied to this slide")]
    public bool ThemeColors { get; init; }

    /// <summary>
    /// Stays null when unset. It is a reference type with no default instance, unlike the bool
    /// switches, which default to false.
    /// </summary>
    [Description("Configure what properties about slide shapes to include")]
    public ShapeContextArgs ShapeContextArgs { get; init; }

    [Description("Include slide layers, if the slide is a root slide; and only visible layers during Preview")]
    public bool SlideLayers { get; init; }

    [Description(
        "Include the applied master slide and layout references (appliedMasterSlide, appliedLayout), for correlating a slide with the project's masterSlides")]
    public bool MasterReferences { get; init; }
}
