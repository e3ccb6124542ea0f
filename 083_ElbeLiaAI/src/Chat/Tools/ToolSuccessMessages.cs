/*
 * Centralizes the success text that tools return: status lines and instructions the model reads
 * before it replies to the user. Constants ending in Format are composite format strings for
 * string.Format, so a caller must pass at least as many arguments as the highest placeholder uses,
 * or formatting throws; the other constants are returned as they stand. Several texts tell the
 * model what to say or not claim, so their wording directly shapes replies.
 */
namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// String literals used when tools return successful <see cref="IToolResult"/> responses (including model-facing text).
/// </summary>
internal static class ToolSuccessMessages
{
    public const string CaptionGenerationStarted = "Caption generation process started successfully.";

    /// <summary>
    /// Worded conditionally because the editor closing does not show whether the user saved.
    /// </summary>
    public const string ClosedCaptionsEditorFinished =
        "The Closed Captions editor closed. If the user saved changes, captions were applied to the project.";

    public const string ClosedCaptionsRemoved = "Closed captions were removed from the shape's media.";

    public const string CreateOrUpdateTextAiWriterOpened = "AI Writer has been opened.";

    /// <summary>
    /// Takes one argument, the destination; with "Help" it reads "Switched to Help. The user's
    /// original request will be retried in that mode."
    /// </summary>
    public const string ModeSwitchConfirmedFormat = "Switched to {0}. The user's original request will be retried in that mode.";

    public const string CourseNavigationStoryViewOpened = "Switched to Story view.";

    /// <summary>Arg: human-readable context path (e.g. slide name).</summary>
    public const string CourseNavigationOpenedSlideFormat =
        "Opened {0}.";

    /// <summary>Arg: human-readable context path (e.g. slide name).</summary>
    public const string CourseNavigationOpenedSlideInNewTabFormat =
        "Opened {0} in a new tab.";

    /// <summary>Arg: human-readable context path (e.g. slide name).</summary>
    public const string CourseNavigationFocusedExistingSlideTabFormat =
        "Switched to the existing tab for {0}.";

    /// <summary>Arg: human-readable context path (e.g. slide name).</summary>
    public const string CourseNavigationAlreadyViewingSlideFormat =
        "Already viewing {0}.";

    /// <summary>
    /// Takes no argument, unlike the master and layout formats below, which name the opened item.
    /// </summary>
    public const string CourseNavigationMasterViewOpened = "Switched to slide master view.";

    /// <summary>Arg: human-readable master self path.</summary>
    public const string CourseNavigationOpenedMasterFormat =
        "Opened the {0} master.";

    /// <summary>Arg: human-readable layout self path.</summary>
    public const string CourseNavigationOpenedLayoutFormat =
        "Opened the {0} layout.";

    // Documentation
    public const string DocumentationSearchCompleted = "Documentation lookup completed.";

    // Update Scenes
    public const string UpdateScenesSummaryFormat =
        "Completed {0} of {1} scene change(s).";

    // Update Slides
    public const string UpdateSlidesSummaryFormat =
        "Completed {0} of {1} slide change(s).";

    // Update Slide Properties
    public const string UpdateSlidePropertiesSummaryFormat =
        "Updated properties on {0} of {1} slide(s).";

    // Update Master Layouts (UpdateMasterPreview)
    public const string UpdateMasterLayoutsSummaryFormat =
        "Completed {0} of {1} master/layout change(s).";

    //HiddenNote
    public const string HiddenNoteSaved = "Note saved. It will be available to you in the next turn.";
    /// <summary>
    /// Removal needs no next-turn notice, unlike the saved message above.
    /// </summary>
    public const string HiddenNoteRemoved = "Note removed.";

    /// <summary>
    /// Tells the model the dialog only opened, so it must not pass off any requested languages or a
    /// finished translation as done.
    /// </summary>
    public const string OpenTranslateCourseDialogOpened = "The Translate dialog is open. Nothing from the chat request was applied: tell the user to choose the target languages and every other setting in the dialog themselves. If they named languages, tell them to pick those. Do not say the course has been translated.";

    /// <summary>
    /// Takes two counts, slide masters then feedback masters; with 3 and 1 it reads "Listed 3 slide
    /// master(s) and 1 feedback master(s) with navigation links."
    /// </summary>
    public const string NavigationLinksTestListedFormat = "Listed {0} slide master(s) and {1} feedback master(s) with navigation links. The links are shown to the user; do not repeat them.";

    public const string ShowMeHighlightSetSuccessfully = "Highlight set successfully.";

    public const string StagingImportSuccess = "Imported content from the staging project.";

    // Hello World / generic string results
    public const string GenericSuccess = "Success";

    public const string PreviewLaunched = "Preview launched";
    public const string PreviewExited = "Preview exited";

    /// <summary>
    /// Insertion and replacement of a generated image have separate texts; the replacement text
    /// names the target shape.
    /// </summary>
    public const string InsertGeneratedImageInserted = "The image has been inserted.";

    public const string ManageSlideLayersResponseAddedLayerMessage = "Added a new slide layer.";

    public const string InsertGeneratedImageReplacedPicture =
        "The picture on the specified shape has been replaced with the generated image.";

    public const string ManageSlideLayersResponseUpdatedLayerMessage = "Slide layer updated.";

    /// <summary>
    /// Takes the layer name then its id; with "Feedback" and "L2" it reads "You are editing
    /// 'Feedback' (layer id 'L2'); new objects insert on this layer until you switch again."
    /// </summary>
    public const string ManageSlideLayersSelectLlMessageFormat =
        "You are editing '{0}' (layer id '{1}'); new objects insert on this layer until you switch again.";

    public const string ManageSlideLayersResponseDuplicatedLayerMessage = "Duplicated slide layer.";

    public const string ManageSlideLayersResponseReorderedLayersMessage = "Slide layers reordered.";
    public const string ManageSlideLayersResponseDeletedLayerMessage = "Slide layer deleted.";

    /// <summary>
    /// A plain instruction, not a format; the model must speak in future tense because the edited
    /// image appears only once generation completes.
    /// </summary>
    public const string EditImageToolResponseInstructionBase = "Tell the user their changes will soon be added to the image. IMPORTANT: Phrase this in future tense. The image will display once generation is complete";

    public const string InsertGeneratedAudioInserted = "The audio has been inserted.";

    /// <summary>
    /// Replacing audio can desync timed animations or cue points, so the model is told to warn in
    /// one low-key sentence, offer only animation re-timing through a switch, never offer cue-point
    /// changes, and never name agents.
    /// </summary>
    public const string InsertGeneratedAudioReplaced = "The audio on the specified target has been replaced with the generated audio. If the slide has animations or timeline cue points timed to the previous audio, they may no longer line up. This is only a precaution; the slide may have neither. In one short, low-key sentence, let the user know to check their timing if they had anything synced to the old audio, without implying they must act. Offer to re-align built-in animation timings if needed; if they want that help, switch to the Built In Animator agent. You cannot move cue points, so do not offer to; any cue point changes are theirs to make on the timeline. Do not mention agent names to the user.";

    /// <summary>
    /// The marker variant carries no timing warning.
    /// </summary>
    public const string InsertGeneratedAudioReplacedOnMarker = "The audio on the specified marker has been replaced with the generated audio.";

    // Move Shapes
    public const string MoveShapesSummaryMovedCountFormat =
        "Moved {0} shape(s) to '{1}'.";

    /// <summary>
    /// Like the moved format above, takes the shape count then the target name; with 2 and "Layer
    /// 1" it reads "Copied 2 shape(s) to 'Layer 1'."
    /// </summary>
    public const string MoveShapesSummaryCopiedCountFormat =
        "Copied {0} shape(s) to '{1}'.";

    public const string MoveShapesSummaryNothingMoved =
        "No shapes were moved or copied (already on target layer or skipped).";

    /// <summary>
    /// Takes the operation then the action name; with "Undo" and "Delete shape" it reads: Undo
    /// reversed only "Delete shape". Tell the user exactly that...
    /// </summary>
    public const string UndoRedoPerformedFormat =
        "{0} reversed only \"{1}\". Tell the user exactly that, by this name; do not describe it as any other change.";

    /// <summary>
    /// Starts with a space so it can follow the performed message; {0} is the operation, {1} the
    /// next action and {2} the verb, e.g. "undo", "Move shape", "undo" gives: The next undo would
    /// reverse "Move shape"... offer to undo again.
    /// </summary>
    public const string UndoRedoNextActionFormat =
        " The next {0} would reverse \"{1}\": if that is the change the user asked about, say so and offer to {2} again.";

    // Delete Shape
    public const string DeleteShapeSuccessFormat =
        "The shape `{0}` was deleted and is no longer on the slide.";

    // Delete Trigger
    public const string DeleteTriggerSuccessFormat =
        "Trigger with id '{0}' deleted from slide with id '{1}'.";
}
