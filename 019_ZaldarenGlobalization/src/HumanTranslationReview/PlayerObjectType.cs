namespace Zaldaren.Globalization.HumanTranslationReview;

/// <summary>
/// The kind of player object. Each value corresponds to the JSON file named in its summary. Values
/// are numbered by declaration order from AltText at 0 to Unknown, then Asset, so inserting or reordering
/// members changes the number of every later member. UpdateTextRequest applies a caption script
/// list only when a unit's type is Captions.
/// </summary>
public enum PlayerObjectType
{
    /// <summary>
    ///     alt-text.json
    /// </summary>
    AltText,
    
    /// <summary>
    ///     captions.json
    /// </summary>
    Captions,
    
    /// <summary>
    ///     caption-cue.json
    /// </summary>
    CaptionCue,

    /// <summary>
    ///     slideDocuments.json
    /// </summary>
    Frame,
    
    /// <summary>
    ///     slide-unified-layer.json
    /// </summary>
    FrameLink,
    
    /// <summary>
    ///     glossary.json
    /// </summary>
    Glossary,

    /// <summary>
    ///     glossary item.json
    /// </summary>
    GlossaryItem,
    
    /// <summary>
    ///     long-description.json
    /// </summary>
    LongDescription,

    MathExpression,
    
    /// <summary>
    ///     mediaDescription.json
    /// </summary>
    MediaDescription,
    
    /// <summary>
    ///     menu.json
    /// </summary>
    Menu,

    /// <summary>
    ///     menu item.json
    /// </summary>
    MenuItem,
  
    /// <summary>
    ///     player.json
    /// </summary>
    Player,

    /// <summary>
    ///     project-title.json
    /// </summary>
    ProjectTitle,
    
    /// <summary>
    ///     resource.json
    /// </summary>
    Resource,

    /// <summary>
    ///     resource item.json
    /// </summary>
    ResourceItem,
    
    /// <summary>
    ///     scene-name.json
    /// </summary>
    SceneName,
    
    /// <summary>
    ///     slide.json
    /// </summary>
    Slide,
  
    /// <summary>
    ///     slideName.json
    /// </summary>
    SlideName,
    
    /// <summary>
    ///     slide-note.json
    /// </summary>
    SlideNote,
    
    /// <summary>
    ///     synthesized-text.json
    /// </summary>
    SynthesizedText,
    
    /// <summary>
    ///     textLibItem.json
    /// </summary>
    TextLibItem,
    
    /// <summary>
    ///     threesixty-marker.json
    /// </summary>
    ThreeSixtyDegreeMediaMarker,
    
    /// <summary>
    ///     triggers.json
    /// </summary>
    Trigger,

    /// <summary>
    ///     trigger-data.json
    /// </summary>
    TriggerData,
    
    /// <summary>
    ///     trigger-condition.json
    /// </summary>
    TriggerCondition,

    /// <summary>
    ///     video-transcript.json
    /// </summary>
    VideoTranscript,
    
    /// <summary>
    ///     variables.json
    /// </summary>
    Variable,
    
    /// <summary>
    /// Don't know
    /// </summary>
    Unknown,

    /// <summary>
    ///     asset.json (an asset's synthesized script); after Unknown, so no earlier value moves
    /// </summary>
    Asset,

    /// <summary>
    ///     top-bar.json (the player's top bar links)
    /// </summary>
    TopBar,

    /// <summary>
    ///     quiz-results-message.json
    /// </summary>
    QuizResultsMessage,

    /// <summary>
    ///     results-slide-assessment.json
    /// </summary>
    ResultsSlideAssessment

}
