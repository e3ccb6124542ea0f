/*
 * Holds the fixed failure and guidance texts that the chat tools report when a request cannot go
 * ahead. No logic or mutable state lives here. All but two entries are compile-time consts; the
 * other two are static readonly because their text is built from TriggerConditionTypes at run
 * time. Entries holding {0}, {1} or {2} are composite-format templates: fill them with
 * string.Format or an equivalent, and supply at least one more argument than the highest index, or
 * a FormatException is thrown. Many texts are phrased as instructions to the chat assistant: they
 * name camelCase tool parameters and other tools, and say when to ask the user before calling
 * again.
 */
namespace ElbeLia.AI.Chat.Tools;

/// <summary>
/// Const values are copied into the referencing code at compile time, while the two static readonly
/// strings are read from the class when the program runs. Since the class is internal, every reader
/// sits in the same assembly and is rebuilt along with any change here.
/// </summary>
internal static class ToolFailureMessages
{
    /// <summary>
    /// Ends by saying that a retry starts the operation again. That fits failures where repeating
    /// the identical call is expected to work, rather than ones that need different arguments.
    /// </summary>
    public const string ToolCallError = "A problem occurred while attempting to make the tool call. Retrying should initiate the operation again.";
    /// <summary>
    /// Worded to match ToolCallError, but it describes a tool that was skipped because an earlier
    /// tool failed. It says nothing against the skipped tool's own arguments.
    /// </summary>
    public const string ToolNotExecuted = "This tool was not executed due to an error in one of the previous tools. Retrying should initiate the operation again.";
    /// <summary>
    /// Same text as StagingTestNoProjectOpen further down. They are separate constants, so editing
    /// one leaves the other unchanged.
    /// </summary>
    public const string NoProjectOpen = "No project is open.";
    /// <summary>
    /// InvalidSlideIdRetry, InvalidSlide and InvalidSlideId (further down) have close but different
    /// wording. Only this one asks the reader to change the request and retry, and it has no
    /// closing period.
    /// </summary>
    public const string InvalidSlideIdRetry = "Invalid slide. Please update the request and try again";
    public const string ArgumentsAreRequired = "Arguments are required";
    public const string InvalidSlide = "Invalid slide";
    /// <summary>
    /// Covers parsing or deserializing a jq result. JqQueryExecutionError and
    /// JqQueryExecutionInvalidOperationFormat cover running the query itself, so pick by the stage
    /// that failed.
    /// </summary>
    public const string JqQueryError = "An error occurred parsing or deserializing the jq query result.";
    public const string JqQueryIsRequired = "JQ query is required";
    public const string ShowMeHighlightNotFound = "Highlight could not be found.";
    public const string ImageServiceUnavailable = "This service is currently unavailable.";
    public const string ImageServiceHighTraffic = "This service is experiencing high traffic.";
    /// <summary>
    /// ToolSlideCountError and ToolViewContextError state preconditions, at least one slide and
    /// Slide or Master view, rather than argument errors. Repeating the call unchanged cannot
    /// succeed until the project or view changes.
    /// </summary>
    public const string ToolSlideCountError = "This tool requires at least one slide in the project.";
    public const string ToolViewContextError = "This tool can only be used in Slide or Master view.";
    public const string CouldNotGenerateJsonInputForQuery = "Could not generate JSON input for query";
    /// <summary>
    /// The two GetTranscription texts split the failure by cause: no selected slide versus a
    /// selected slide without audio. Each points the user at a different remedy.
    /// </summary>
    public const string GetTranscriptionNoSelectedSlide = "There is no selected slide to sync on";
    public const string GetTranscriptionNoAudioOnSlide = "No audio on this slide to sync with";
    public const string GetSlideTextNoSelectedSlide = "There is no selected slide to read text from.";
    public const string NoNotesForTtsGeneration = "Current slide has no notes to use for TTS generation.";
    /// <summary>
    /// One placeholder, wrapped in single quotes. string.Format(SlideWithIdNotFoundFormat, "s1")
    /// gives "Slide with id 's1' not found.". SlideWithIdWasNotFoundFormat and
    /// CouldNotFindSlideWithIdFormat below read differently and are not drop-in equivalents.
    /// </summary>
    public const string SlideWithIdNotFoundFormat = "Slide with id '{0}' not found.";
    /// <summary>
    /// SlideIdIsRequired and ManageSlideLayersSlideIdRequired differ only by the trailing period.
    /// </summary>
    public const string SlideIdIsRequired = "SlideId is required";
    public const string ManageSlideLayersSlideIdRequired = "SlideId is required.";
    public const string ManageSlideLayersSelectOnlyWhileEditingSlide = "Switching slide layers is only available while editing a slide.";
    /// <summary>
    /// Spells out the accepted operation names in camelCase as plain text. If the set of operations
    /// changes, this list does not follow and must be edited by hand.
    /// </summary>
    public const string ManageSlideLayersUnknownOperation = "Unknown operation. Use camelCase ManageSlideLayersToolOperation: list, add, update, select, delete, duplicate, reorder.";
    public const string SlideLayerOperationsNotSupportedForSlideType = "This slide type does not support slide layer operations.";
    public const string ManageSlideLayersCouldNotCreateLayer = "Could not create a new slide layer.";
    public const string ManageSlideLayersLayerIdRequiredToUpdate = "layerId is required to update a layer.";
    /// <summary>
    /// Both layer-not-found templates take the layer id as {0}. The second adds a pointer to
    /// baseLayerId, which suits lookups where the caller may have meant the base layer.
    /// </summary>
    public const string SlideLayerIdNotFoundOnSlideFormat = "Slide layer '{0}' was not found on this slide.";
    public const string SlideLayerIdNotFoundIncludeBaseHintFormat = "Slide layer '{0}' was not found on this slide. Use baseLayerId from list for the base layer.";
    /// <summary>
    /// The text ties labelShapeId and descriptionShapeId to presentAs being Dialog, so a request
    /// that sets either with Layer is reported with this rather than a generic update error.
    /// </summary>
    public const string ManageSlideLayersAccessibilityShapesRequireDialogPresentAs = "presentAs cannot be Layer when assigning labelShapeId or descriptionShapeId; use Dialog.";
    public const string ManageSlideLayersProvideNewNameOrLayerSettings = "Provide newName and/or layerSettings to update the layer.";
    /// <summary>
    /// {0} takes the requested name. With "Intro" it reads "The name 'Intro' is already used by
    /// another layer on this slide.".
    /// </summary>
    public const string SlideLayerNameAlreadyInUseFormat = "The name '{0}' is already used by another layer on this slide.";
    public const string ManageSlideLayersCouldNotUpdateLayer = "Could not update that slide layer.";
    public const string ManageSlideLayersCouldNotSelectBaseSlideLayer = "Could not select the base slide layer.";
    public const string ManageSlideLayersCouldNotDeleteLayer = "Could not delete that slide layer.";
    public const string ManageSlideLayersLayerIdRequiredForDelete = "layerId is required for delete.";
    public const string ManageSlideLayersCannotDeleteBaseLayer = "The base slide layer cannot be deleted.";
    /// <summary>
    /// {0} is the layer name and {1} the object count. ("Popup", 3) gives "The slide layer 'Popup'
    /// cannot be deleted: it contains 3 object(s). ...". The text then tells the assistant to get
    /// the user's confirmation in chat and retry with confirmDeleteNonEmptyLayer set to true.
    /// </summary>
    public const string ManageSlideLayersDeleteNonEmptyLayerBlockedFormat = "The slide layer '{0}' cannot be deleted: it contains {1} object(s). After the user confirms in chat that they want the layer removed with that content, retry delete with confirmDeleteNonEmptyLayer set to true.";
    public const string ManageSlideLayersCouldNotDuplicateLayer = "Could not duplicate that slide layer.";
    /// <summary>
    /// Unlike ManageSlideLayersCouldNotDuplicateLayer just above, this names restricted layer
    /// duplication as a possible cause. The caller picks it when that restriction is the known
    /// reason.
    /// </summary>
    public const string ManageSlideLayersCannotDuplicateRestrictedLayer = "Cannot duplicate that slide layer. Duplicating may be blocked when the slide has restricted layer duplication (for example slides with interactions).";
    public const string ManageSlideLayersLayerIdRequiredForDuplicate = "layerId is required for duplicate.";
    public const string ManageSlideLayersCannotDuplicateBaseLayer = "The base slide layer cannot be duplicated; provide a sublayer id.";
    /// <summary>
    /// Names both accepted kinds of select target: the root slide id, given as baseLayerId by list,
    /// for the base layer, or a layer id from list for a sublayer.
    /// </summary>
    public const string ManageSlideLayersLayerIdRequiredForSelect = "layerId is required. Use the root slide id (baseLayerId from list) for the base layer, or a layer id from list.";
    /// <summary>
    /// Describes the two request shapes reorder accepts: a complete bottom-to-top orderedLayerIds
    /// list, or reorderStep plus layerId. It lists reorderStep values as camelCase enum names (up,
    /// down, top, bottom).
    /// </summary>
    public const string ManageSlideLayersReorderArgumentsRequired = "reorder requires orderedLayerIds (every sublayer id, bottom-to-top, from list) or reorderStep plus layerId — reorderStep is a camelCase enum: up, down, top, bottom.";
    public const string ManageSlideLayersReorderNoSublayers = "Cannot reorder: this slide has no sublayers to reorder.";
    /// <summary>
    /// {0} is the number of sublayer ids expected. For a slide with three sublayers it reads
    /// "(expected 3 id(s), consistent with list)". The list must name every sublayer exactly once
    /// and leave out the base layer.
    /// </summary>
    public const string ManageSlideLayersReorderOrderedCountMismatchFormat = "orderedLayerIds must list every sublayer exactly once in bottom-to-top order (expected {0} id(s), consistent with list).";
    public const string ManageSlideLayersReorderDuplicateLayerIds = "orderedLayerIds contains duplicate layer ids; each sublayer must appear once.";
    /// <summary>
    /// {0} takes the unknown id. The parenthetical reminds the reader that baseLayerId belongs
    /// outside orderedLayerIds, since only sublayers are reordered.
    /// </summary>
    public const string ManageSlideLayersReorderUnknownLayerIdInOrderFormat = "orderedLayerIds references unknown layer id '{0}' (do not include baseLayerId).";
    public const string ManageSlideLayersReorderBaseLayerNotReorderable = "The base layer cannot be reordered; provide a sublayer id from list.";
    public const string ManageSlideLayersReorderLayerIdRequiredForStep = "layerId is required when using reorderStep.";
    /// <summary>
    /// Same wording pattern as SlideLayerIdNotFoundOnSlideFormat but phrased for reorder. Both take
    /// the layer id as {0} in single quotes.
    /// </summary>
    public const string ManageSlideLayersReorderLayerNotFoundFormat = "Layer id '{0}' was not found on that slide.";
    /// <summary>
    /// AlreadyAtTop and AlreadyAtBottom report a reorderStep that cannot move the layer further.
    /// They describe a no-op, not a malformed request.
    /// </summary>
    public const string ManageSlideLayersReorderAlreadyAtTop = "That slide layer is already at the top of the stack.";
    public const string ManageSlideLayersReorderAlreadyAtBottom = "That slide layer is already at the bottom of the stack.";
    /// <summary>
    /// Here {0} is not quoted, unlike SlideWithIdNotFoundFormat, and there is no closing period:
    /// with "s1" it reads "Could not find the slide with id s1".
    /// </summary>
    public const string CouldNotFindSlideWithIdFormat = "Could not find the slide with id {0}";
    /// <summary>
    /// {0} is followed by a literal period. An argument that already ends in a period, such as "bad
    /// value.", yields "bad value..".
    /// </summary>
    public const string InvalidToolArgsFormat = "The args appear invalid, please check the schema and try again: {0}.";
    public const string PleaseSelectPictureFirst = "Please select a picture first.";
    public const string NoPictureShape = "Could not find the picture shape. Please select one and try again.";
    /// <summary>
    /// NoImageAttachment, NoImageIteration and InsertGeneratedNoIteration all concern a missing
    /// source image or iteration. The last tells the assistant the user may need to scroll up in
    /// chat history and click the insert button.
    /// </summary>
    public const string NoImageAttachment = "No image attachments found, please attach an image or specify a picture on the slide or previous iteration to edit.";
    public const string NoImageIteration = "Could not find the previous iteration. Please attach an image or select a picture on stage and try again.";
    public const string InsertGeneratedNoIteration = "Could not find the previous iteration. The user may need to scroll up in chat history and click the insert button.";
    public const string InsertGeneratedMissingImageBytes = "The image data for that iteration is missing, so it cannot be applied to the slide.";
    /// <summary>
    /// Offers inserting as a new picture as the fallback when a replace target is unusable, so it
    /// fits the replace path specifically.
    /// </summary>
    public const string InsertGeneratedCouldNotReplacePicture = "Could not replace that picture. Please specify a shape with a replaceable picture, or I can insert it as a new picture.";
    public const string InsertGeneratedCouldNotInsert = "The image could not be inserted onto the slide.";
    public const string InsertGeneratedOpenSlideBeforeReplace = "Open a slide in slide view before replacing a picture.";
    /// <summary>
    /// Unlike InsertGeneratedOpenSlideBeforeReplace above, this also accepts a SlideId in place of
    /// an open slide.
    /// </summary>
    public const string InsertGeneratedAudioNoSlide = "Open a slide in slide view before inserting audio, or provide a SlideId.";
    public const string InsertGeneratedAudioMissingFile = "The audio file for that iteration is missing, so it cannot be applied to the project.";
    /// <summary>
    /// Points the reader at GetAudioShapesTool for valid ShapeId values. Omitting TargetShapeId is
    /// given as the way to insert new audio instead of replacing.
    /// </summary>
    public const string InsertGeneratedAudioCouldNotReplace = "Could not replace that audio. Specify a ShapeId from GetAudioShapesTool for an audio shape, marker, or 360 marker, or omit TargetShapeId to insert new audio.";
    public const string InsertGeneratedAudioCouldNotInsert = "The audio could not be inserted onto the slide.";
    /// <summary>
    /// The backslash-escaped quotes become literal double quotes around {0}. With 42 the result is
    /// Could not find a replaceable audio target with ShapeId "42". and the trailing period follows
    /// the closing quote.
    /// </summary>
    public const string InsertGeneratedAudioInvalidTargetShapeFormat = "Could not find a replaceable audio target with ShapeId \"{0}\".";
    /// <summary>
    /// AShortImageEditDescriptionRequired and AnImageEditDescriptionRequired are distinct texts:
    /// one asks for a short description of the edit, the other for how to edit the image.
    /// </summary>
    public const string AShortImageEditDescriptionRequired = "A short description of the image edit is required.";
    public const string AnImageEditDescriptionRequired = "A description of how to edit the image is required.";
    public const string NoProjectOrVariablesNotAvailable = "No project is open or variables are not available.";
    public const string NoSlideIdsProvided = "No slide IDs were provided.";
    /// <summary>
    /// {0} is appended after "Hint at failure reason: " with no closing punctuation, so the
    /// argument supplies its own ending.
    /// </summary>
    public const string FailedToGenerateResponseFormat = "Failed to generate response, try again with a different query. Hint at failure reason: {0}";
    /// <summary>
    /// The name joins the term ReturnFormat with the Format suffix used for templates. {0} takes
    /// the unrecognized value, unquoted.
    /// </summary>
    public const string UnknownReturnFormatFormat = "Unknown ReturnFormat {0}";
    public const string UnknownActionFormat = "Unknown action: {0}";
    public const string MoveShapesToSlideLayerAtLeastOneShapeIdRequired = "At least one shape id is required.";
    public const string MoveShapesToSlideLayerTargetLayerIdRequired = "targetLayerId is required.";
    public const string MoveShapesToSlideLayerSameRootLayerIdsRequired = "sourceLayerId and targetLayerId must refer to layers on the same root slide.";
    public const string MoveShapesToSlideLayerCouldNotResolveProjectForCopy = "Could not resolve project open for copying shapes.";
    public const string MoveShapesToSlideLayerCouldNotResolveTargetShapeCollection = "Could not resolve the target layer shape collection.";
    /// <summary>
    /// {0} and {1} sit back to back between "group:" and "Ask" with no separator of their own. Any
    /// spacing or line breaks around the inserted values must come from the arguments. The rest
    /// tells the assistant to ask the user, then retry with groupedChildTransferScope set to
    /// moveChildOnly or moveWholeGroup.
    /// </summary>
    public const string MoveShapesGroupedChildRequiresScopeFormat = "The request includes shape(s) inside a group:{0}{1}Ask the user in chat whether to move only the requested shape(s) or the whole group(s). Then retry with the same shapeIds and groupedChildTransferScope set to moveChildOnly (extract member) or moveWholeGroup (move entire group).";
    /// <summary>
    /// {0} is the parameter name and {1} the id: ("targetLayerId", "L2") gives "targetLayerId 'L2'
    /// was not found.". The parameter name opens the sentence.
    /// </summary>
    public const string MoveShapesLayerIdParameterNotFoundFormat = "{0} '{1}' was not found.";
    /// <summary>
    /// Three placeholders in reading order: {0} layer id, {1} parameter name, {2} slide id. ("L2",
    /// "sourceLayerId", "s1") gives "Slide layer 'L2' from sourceLayerId was not found on slide
    /// 's1'.".
    /// </summary>
    public const string MoveShapesSlideLayerFromParameterNotFoundOnSlideFormat = "Slide layer '{0}' from {1} was not found on slide '{2}'.";
    public const string MoveShapesGroupedNoShapesMovedMessage = "No shapes could be moved.";
    public const string MoveShapesCouldNotResolveRootSlideForLayerIdFormat = "Could not resolve the root slide for {0}.";
    /// <summary>
    /// Its text states the source shape stayed unchanged. It fits only failures that leave the
    /// source shape as it was.
    /// </summary>
    public const string MoveShapesLayerTransferPasteFailedFormat = "Could not paste '{0}' onto the target layer; the source shape was left unchanged.";
    public const string FailedToStartCaptionGenerationFormat = "Failed to start caption generation process: {0}";
    public const string NoChangesRequested = "No changes requested";
    public const string DocumentationSearchLookupFailedFormat = "Documentation lookup failed: {0}";
    public const string DocumentationSearchNoAnswer = "The documentation lookup returned no answer.";
    public const string DocumentationSearchQueryRequired = "Query is required.";
    /// <summary>
    /// Joining string literals with "\r\n" is still a constant expression, so these multi-line
    /// texts stay const. The line breaks are always CR LF, not Environment.NewLine.
    /// </summary>
    public const string GetTranscriptionDegenerateWordTimingsInstruction = "Word timings contain collapsed timestamps and cannot be used for sync." + "\r\n" +
                                                                        "Automatic recovery was attempted but failed. Ask the user to regenerate the AI audio or retry sync.";
    /// <summary>
    /// Four lines that tell the assistant not to go ahead with word-level entrance animations or
    /// paragraph timing until the user agrees to even timing across the audio.
    /// </summary>
    public const string GetTranscriptionEmptyWordTimingsInstruction = "Transcription completed but no spoken words were detected in the slide audio." + "\r\n" +
                                                                       "Built-in word-level sync is not available without speech." + "\r\n" +
                                                                       "Ask the user if they would like the animation timed evenly across the length of the audio instead." + "\r\n" +
                                                                       "Do not proceed with word-level entrance animations or paragraph timing changes unless they confirm.";
    /// <summary>
    /// GetTranscriptionFailedInstruction and GetTranscriptionCancelledInstruction split failure or
    /// timeout from cancellation. Both forbid telling the user transcription is still running, so
    /// neither suits a job that is actually still in progress.
    /// </summary>
    public const string GetTranscriptionFailedInstruction = "The slide audio transcription failed or timed out, so word-level timing is unavailable." + "\r\n" +
                                                            "Tell the user the timeline could not be prepared and ask them to try again." + "\r\n" +
                                                            "Do not tell them transcription is still running or ask them to wait.";
    public const string GetTranscriptionCancelledInstruction = "Pre-processing the slide audio was canceled, so word-level timing is unavailable for sync." + "\r\n" +
                                                               "Tell the user sync cannot continue without that step and they can try again." + "\r\n" +
                                                               "Do not tell them transcription is still running or ask them to wait and ask again later.";
    /// <summary>
    /// NoChangesRequested (above) describes an empty request, while NoChangesWereMade describes the
    /// outcome.
    /// </summary>
    public const string NoChangesWereMade = "No changes were made.";
    /// <summary>
    /// JqQueryMustReturnArray rejects a non-array result, while JqQueryReturnedNoUpdates covers an
    /// array that came back empty.
    /// </summary>
    public const string JqQueryMustReturnArray = "The jq query must output a JSON array.";
    public const string JqQueryReturnedNoUpdates = "Query returned no updates.";
    public const string NoQuestionBanksInProject = "No question banks were found in this project.";
    public const string PreviewNotRunning = "A preview is not running.";
    public const string NoClosedCaptionsToRemove = "This media has no closed captions to remove.";
    /// <summary>
    /// Ends with "Please Confirm" and no period.
    /// </summary>
    public const string ClosedCaptionsAlreadyExistConfirm = "Closed captions already exist for the selected media asset. Please Confirm";
    /// <summary>
    /// Covers the case where generation is still running on the same media. The text tells the
    /// assistant to have the user wait or cancel generation before deleting.
    /// </summary>
    public const string ClosedCaptionsDeleteWhileGenerating = "Closed captions cannot be deleted while AI caption generation is in progress on that media; ask the user to wait or cancel generation first.";
    public const string ClosedCaptionsEditorError = "The Closed Captions editor reported an error. If a warning appeared, ask the user to resolve it and try again.";
    /// <summary>
    /// States the confirmation rule that recurs in later deletion texts: ask the user first, then
    /// call again with ConfirmDeletion set to true.
    /// </summary>
    public const string DeleteCaptionsRequiresConfirmation = "The user must confirm they want captions deleted before you call this tool with ConfirmDeletion set to true.";
    public const string DialogLaunchFailed = "The AI dialog could not be opened. Ask the user to try again.";
    public const string DialogOpenAnotherMustClose = "An AI dialog is already open. Ask the user to finish or close it before opening another.";
    /// <summary>
    /// {0} is the trigger id and {1} the slide id, both quoted: ("t1", "s1") gives "Trigger with id
    /// 't1' not found on slide with id 's1'.".
    /// </summary>
    public const string TriggerNotFoundOnSlideFormat = "Trigger with id '{0}' not found on slide with id '{1}'.";
    public const string InvalidSlideId = "Invalid slide Id";
    public const string JqQueryExecutionInvalidOperationFormat = "jq query failed to execute, make sure data adheres to the schema, including all enum values. {0}";
    public const string JqQueryExecutionError = "An error occurred executing the jq query.";
    /// <summary>
    /// Holds {0} (trigger id) and {1} (slide id) although its name lacks the Format suffix. Left
    /// unformatted, the braces appear literally in the text.
    /// </summary>
    public const string JavascriptInvalidTriggerIdRetry = "You provided invalid arguments, you provided the trigger ID {0} however the slide {1} does not contain that trigger. Please update the request and try again";
    /// <summary>
    /// Lists the accepted navigation targets (scene, slide, storyView, masterView) as plain text,
    /// so adding a target elsewhere does not update this message.
    /// </summary>
    public const string CourseNavigationUnknownTarget = "Unknown navigation target. Use scene, slide, storyView, or masterView.";
    public const string CourseNavigationSceneIdRequired = "sceneId is required when target is scene.";
    public const string CourseNavigationSceneHasNoSlidesFormat = "Scene '{0}' has no slides to open.";
    public const string CourseNavigationSlideIdRequired = "slideId is required when target is slide.";
    /// <summary>
    /// {0} is the slide id and {1} the scene id, quoted in that order.
    /// </summary>
    public const string CourseNavigationSlideNotInSceneFormat = "Slide '{0}' is not in scene '{1}'.";
    public const string CourseNavigationMasterNotFoundFormat = "Master slide with id '{0}' was not found.";
    public const string CourseNavigationLayoutNotFoundFormat = "Layout with id '{0}' was not found.";
    public const string EditTriggerInvalidEventFormat = "Invalid onStringEvent '{0}'.";
    public const string EditTriggerShapeDoesNotSupportEventFormat = "Shape '{0}' does not support event '{1}'.";
    /// <summary>
    /// Both unsupported-action texts send the request to another named agent rather than reporting
    /// bad arguments. Retrying the same trigger edit will not succeed.
    /// </summary>
    public const string EditTriggerUnsupportedActionEmphasize = "Emphasize triggers are managed by the Built In Animator agent.";
    public const string EditTriggerUnsupportedActionJavaScript = "JavaScript triggers are managed by the JS Animator or JS Interactions agents.";
    public const string EditTriggerCreateRequiresEvent = "New triggers must include onStringEvent.";
    public const string EditTriggerCreateRequiresAction = "New triggers must include an action.";
    /// <summary>
    /// The three create-requires texts (event, action, sourceId) each name one missing field, so a
    /// request missing several needs one message per field.
    /// </summary>
    public const string EditTriggerCreateRequiresSourceId = "New triggers must include sourceId (the slide or shape id where the event fires).";
    /// <summary>
    /// {0} is the rejected targetId and {1} the action name. ("s9", "jumpToScene") reads "targetId
    /// 's9' is not a valid scene target for action 'jumpToScene'. ...". The slide variant on the
    /// next line uses the same order.
    /// </summary>
    public const string EditTriggerInvalidSceneTargetIdFormat = "targetId '{0}' is not a valid scene target for action '{1}'. Use NextScene, PreviousScene, or a scene id from project context.";
    public const string EditTriggerInvalidSlideTargetIdFormat = "targetId '{0}' is not a valid slide target for action '{1}'. Use NextSlide, PreviousSlide, or a slide id from project context.";
    /// <summary>
    /// Names the three actions needing a navigation target and the symbolic targets allowed in
    /// place of an id. EditTriggerModifyRequiresNavigationTarget below covers the same actions when
    /// an existing trigger is changed.
    /// </summary>
    public const string EditTriggerCreateRequiresNavigationTarget = "New triggers with action jumpToSlide, LightboxSlide, or jumpToScene must include targetId (NextSlide, PreviousSlide, NextScene, PreviousScene, or a slide/scene id).";
    public const string EditTriggerInvalidLayerTargetIdFormat = "targetId '{0}' is not a valid slide layer on this slide for action '{1}'.";
    public const string EditTriggerInvalidMediaTargetIdFormat = "targetId '{0}' is not a valid media target. Use an audio or video shape id from mediaTargets[] or a backgroundAudio playlist id.";
    /// <summary>
    /// Accepted timeline targets per the text: the root slide id, a layer id on this slide, or the
    /// current slide or layer id.
    /// </summary>
    public const string EditTriggerInvalidTimelineTargetIdFormat = "targetId '{0}' is not a valid timeline target. Use the root slide id, a layer id on this slide, or the current slide/layer id.";
    public const string EditTriggerCreateRequiresTarget = "New triggers with this action must include targetId (layer id, shape id, or other target required by the action).";
    public const string EditTriggerVariableChangeFieldsOnlyForOnVariableValueChange = "variableChangeId is only valid when onStringEvent is OnVariableValueChange.";
    public const string EditTriggerVariableChangeRequiresVariableChangeId = "OnVariableValueChange triggers require variableChangeId (variable id from variables[]).";
    /// <summary>
    /// {0} takes the target slide or layer id that sourceId must equal for OnVariableValueChange.
    /// </summary>
    public const string EditTriggerVariableChangeRequiresSlideSourceFormat = "OnVariableValueChange triggers require sourceId to be the target slide/layer id '{0}'.";
    public const string EditTriggerVariableChangeSystemVariableNotAllowedFormat = "Variable '{0}' is a slide-scoped System variable and cannot be used with OnVariableValueChange.";
    public const string EditTriggerControlEventRequiresShapeSourceFormat = "{0} triggers require sourceId to be a shape id.";
    public const string EditTriggerInvalidVariableIdFormat = "Variable id '{0}' was not found. Use variables[].id from EditTriggerTool jq input or injected context.";
    /// <summary>
    /// Explains that short ids can match more than one variable, so the Guid from variables[].id is
    /// the id to pass.
    /// </summary>
    public const string EditTriggerAmbiguousVariableIdFormat = "Variable id '{0}' matches multiple variables. Use the Guid from variables[].id in context (short ids collide for some built-in player variables).";
    /// <summary>
    /// {0} is the rejected sourceId and {1} the target slide or layer id.
    /// </summary>
    public const string EditTriggerInvalidSourceIdFormat = "sourceId '{0}' is not the target slide/layer id '{1}' or a shape on that slide/layer.";
    public const string EditTriggerDeleteRequiresId = "Trigger delete updates must include id.";
    /// <summary>
    /// Duplicating needs either id with duplicate:true or duplicateFromId.
    /// EditTriggerDuplicateConflictsWithDeleted forbids setting duplicate and deleted together.
    /// </summary>
    public const string EditTriggerDuplicateRequiresSourceId = "Trigger duplicate updates must include id (with duplicate:true) or duplicateFromId.";
    public const string EditTriggerDuplicateConflictsWithDeleted = "A trigger update cannot set both duplicate and deleted.";
    public const string EditTriggerDuplicateMissingHost = "Unable to duplicate the trigger because its host trigger collection was not found.";
    /// <summary>
    /// The two modify-requires texts let targetId be left out when the trigger's existing target
    /// still applies to the new action.
    /// </summary>
    public const string EditTriggerModifyRequiresNavigationTarget = "When changing a trigger to jumpToSlide, LightboxSlide, or jumpToScene, include targetId unless the existing target applies to the new action.";
    public const string EditTriggerModifyRequiresTarget = "When changing a trigger to an action that requires a target, include targetId unless the existing target applies to the new action.";
    /// <summary>
    /// timeSeconds and cuePointId are mutually exclusive and one is required: this text covers
    /// neither being given, the next one both.
    /// </summary>
    public const string EditTriggerOnTimelineEventRequiresTimeOrCuePoint = "OnTimelineEvent triggers require timeSeconds or cuePointId.";
    public const string EditTriggerOnTimelineEventTimeAndCuePointConflict = "OnTimelineEvent triggers cannot include both timeSeconds and cuePointId.";
    /// <summary>
    /// {0} is the given time and {1} the timeline length in seconds: (12.5, 10) gives "timeSeconds
    /// 12.5 is out of range for the source timeline (0 through 10 seconds).". string.Format renders
    /// numbers with the current culture unless a format provider is passed, so the decimal
    /// separator can vary.
    /// </summary>
    public const string EditTriggerOnTimelineEventInvalidTimeSecondsFormat = "timeSeconds {0} is out of range for the source timeline (0 through {1} seconds).";
    public const string EditTriggerOnTimelineEventInvalidCuePointIdFormat = "cuePointId {0} was not found on the source timeline.";
    /// <summary>
    /// Seek counterpart of the time and cue point checks, taking the value as {0} and, for the time
    /// form, the target timeline length as {1}.
    /// </summary>
    public const string EditTriggerSeekTimelineInvalidSeekTimeSecondsFormat = "seekTimeSeconds {0} is out of range for the target timeline (0 through {1} seconds).";
    public const string EditTriggerSeekTimelineInvalidCuePointIdFormat = "seekCuePointId {0} was not found on the target timeline.";
    /// <summary>
    /// The sendXApiStatement target texts pair each target type with its field: Slide and Object
    /// use xApiStatementTargetId, Custom uses xApiCustomTarget.
    /// </summary>
    public const string EditTriggerSendXApiStatementRequiresSlideTargetId = "sendXApiStatement Slide targets require xApiStatementTargetId (root slide id).";
    public const string EditTriggerSendXApiStatementRequiresObjectTargetId = "sendXApiStatement Object targets require xApiStatementTargetId (shape id).";
    public const string EditTriggerSendXApiStatementRequiresCustomTarget = "sendXApiStatement Custom targets require xApiCustomTarget.";
    public const string EditTriggerSendXApiStatementInvalidSlideTargetIdFormat = "sendXApiStatement slide target '{0}' is not a valid root slide id.";
    public const string EditTriggerSendXApiStatementInvalidObjectTargetIdFormat = "sendXApiStatement object target '{0}' is not a valid shape id.";
    public const string EditTriggerPrintSlideRequiresTarget = "printSlide triggers require targetId (ThisSlide, CurrentSlide, or a root slide id).";
    public const string EditTriggerSubmitInteractionRequiresTarget = "submitInteraction triggers require targetId (interaction shape id from interactionTargets[]).";
    public const string EditTriggerInvalidInteractionTargetIdFormat = "Interaction target '{0}' is not a valid interaction shape id on the root slide.";
    /// <summary>
    /// Four quiz actions share the results-slide target rule. FinishQuizSL is the exception: per
    /// EditTriggerFinishQuizRequiresNoTargetId it takes no targetId.
    /// </summary>
    public const string EditTriggerResultsSlideTargetRequiresTargetId = "SubmitQuizSL, ReviewQuizSL, ResetQuizSL, and PrintQuizResultsSL triggers require targetId (results slide id from resultsSlides[]).";
    public const string EditTriggerInvalidResultsSlideTargetIdFormat = "Results slide target '{0}' is not a valid results slide id.";
    public const string EditTriggerFinishQuizRequiresNoTargetId = "FinishQuizSL triggers omit targetId.";
    /// <summary>
    /// The option-only-for texts (promptForUserName, showCorrectIncorrectInReview,
    /// reviewIncorrectQuestionsOnly, resetIncorrectQuestionsOnly) each tie one field to exactly one
    /// action.
    /// </summary>
    public const string EditTriggerPromptForUserNameOnlyForPrintQuizResults = "promptForUserName is only valid when action is PrintQuizResultsSL.";
    public const string EditTriggerQuizOptionsRequireResolvableQuizFormat = "ReviewQuizSL and ResetQuizSL option fields require a results slide linked to a quiz; target '{0}' has no quiz.";
    public const string EditTriggerRestoreOnMouseLeaveOnlyForMouseHover = "restoreOnMouseLeave is only valid when onStringEvent is OnMouseHover.";
    public const string EditTriggerRestoreOnMouseLeaveUnsupportedActionFormat = "restoreOnMouseLeave is not supported for action '{0}'.";
    /// <summary>
    /// {0} is the timeline event name and {1} the slide or layer id that sourceId must be.
    /// </summary>
    public const string EditTriggerTimelineRequiresSlideSourceFormat = "Timeline event '{0}' requires sourceId to be the target slide/layer id '{1}', not a shape id.";
    public const string EditTriggerShowCorrectIncorrectOnlyForReviewQuiz = "showCorrectIncorrectInReview is only valid when action is ReviewQuizSL.";
    public const string EditTriggerReviewIncorrectOnlyForReviewQuiz = "reviewIncorrectQuestionsOnly is only valid when action is ReviewQuizSL.";
    public const string EditTriggerResetIncorrectOnlyForResetQuiz = "resetIncorrectQuestionsOnly is only valid when action is ResetQuizSL.";
    public const string EditTriggerMoveFieldsOnlyForMove = "motionPathId is only valid when action is Move.";
    /// <summary>
    /// {0} is the rejected motionPathId. The text points to animationTargets entries whose kind is
    /// motionPath on the target shape.
    /// </summary>
    public const string EditTriggerMoveInvalidMotionPathIdFormat = "motionPathId '{0}' is not a valid motion path for the target shape. Use shapes[].animationTargets[].id where kind is motionPath for that targetId.";
    public const string EditTriggerMoveRequiresShapeTarget = "Move triggers require targetId to be a shape id that owns the motion path.";
    public const string EditTriggerMoveRequiresMotionPathId = "Move triggers require motionPathId (from shapes[].animationTargets[] where kind is motionPath on the target shape).";
    public const string EditTriggerLightBoxShowNavigationOnlyForLightboxSlide = "lightBoxShowNavigation is only valid when action is LightboxSlide.";
    public const string EditTriggerCompleteCourseFieldsOnlyForCompleteCourse = "positiveCompletionStatus is only valid when action is completeCourse.";
    public const string EditTriggerAnimationCompleteFieldsOnlyForOnAnimationComplete = "animationId is only valid when onStringEvent is OnAnimationComplete.";
    public const string EditTriggerAnimationCompleteRequiresAnimationId = "OnAnimationComplete triggers require animationId.";
    public const string EditTriggerAnimationCompleteRequiresShapeSource = "OnAnimationComplete triggers require sourceId to be a shape id.";
    /// <summary>
    /// The escaped quotes put "entrance" and "exit" in literal double quotes as accepted shorthand
    /// values. Emphasis and motion path still need a target id or an unambiguous name.
    /// </summary>
    public const string EditTriggerAnimationCompleteInvalidAnimationIdFormat = "animationId '{0}' is not a valid animation target for the source shape. Use shapes[].animationTargets[].id from injected context or EditTriggerTool jq for that sourceId; entrance and exit may use \"entrance\" or \"exit\"; emphasis and motion path require a target id or unambiguous animationTargets[].name.";
    public const string EditTriggerIntersectObjectIdsOnlyForIntersect = "intersectObjectIds is only valid when onStringEvent is OnIntersect.";
    public const string EditTriggerStopIntersectObjectIdsOnlyForStopIntersect = "stopIntersectObjectIds is only valid when onStringEvent is OnStopIntersect.";
    /// <summary>
    /// Intersect, stop-intersect, hover and drop each require a non-empty id list of their own, and
    /// each list is valid only with its matching event, per the pairs of texts here.
    /// </summary>
    public const string EditTriggerIntersectRequiresShapeIds = "OnIntersect triggers require intersectObjectIds with at least one shape id from the slide.";
    public const string EditTriggerStopIntersectRequiresShapeIds = "OnStopIntersect triggers require stopIntersectObjectIds with at least one shape id from the slide.";
    public const string EditTriggerHoverObjectIdsOnlyForHover = "hoverObjectIds is only valid when onStringEvent is OnHover.";
    public const string EditTriggerDropObjectIdsOnlyForDrop = "dropObjectIds is only valid when onStringEvent is OnDrop.";
    public const string EditTriggerHoverRequiresShapeIds = "OnHover triggers require hoverObjectIds with at least one shape id from the slide.";
    public const string EditTriggerDropRequiresShapeIds = "OnDrop triggers require dropObjectIds with at least one shape id from the slide.";
    /// <summary>
    /// {0} is the event name. The text forbids using the slide or layer id as sourceId for these
    /// object motion events.
    /// </summary>
    public const string EditTriggerObjectMotionEventRequiresShapeSourceFormat = "Event '{0}' requires sourceId to be a shape id on the slide, not the slide or layer id.";
    /// <summary>
    /// Per the text, NextButton and PreviousButton are accepted as sourceId only for OnClick. {0}
    /// takes the event that was requested instead.
    /// </summary>
    public const string EditTriggerPlayerButtonSourceNotAllowedFormat = "sourceId NextButton or PreviousButton is only valid for OnClick, not '{0}'.";
    public const string EditTriggerClickOutsideShapeIdsOnlyForClickOutside = "clickOutsideShapeIds is only valid when onStringEvent is OnClicksOutSide.";
    /// <summary>
    /// OnClicksOutSide is spelled with a capital S in the middle in these texts.
    /// </summary>
    public const string EditTriggerClickOutsideRequiresSlideSourceFormat = "OnClicksOutSide triggers require sourceId to be the target slide/layer id '{0}'.";
    public const string EditTriggerClickOutsideRequiresShapeIds = "OnClicksOutSide triggers require clickOutsideShapeIds with at least one shape id from the slide.";
    /// <summary>
    /// One text names all four OnStateChange-only fields, so it does not say which field was
    /// misplaced.
    /// </summary>
    public const string EditTriggerStateChangeFieldsOnlyForOnStateChange = "stateName, stateObjectIds, stateInclude, and statesAreNot are only valid when onStringEvent is OnStateChange.";
    public const string EditTriggerStateChangeRequiresStateName = "OnStateChange triggers require stateName.";
    public const string EditTriggerStateChangeInvalidStateNameFormat = "stateName '{0}' is not a valid state for the watched shape(s).";
    /// <summary>
    /// Per the text, either stateObjectIds or sourceId satisfies the watched-shape requirement for
    /// OnStateChange.
    /// </summary>
    public const string EditTriggerStateChangeRequiresStateObjectIds = "OnStateChange triggers require stateObjectIds or sourceId.";
    /// <summary>
    /// Same text as JavascriptInvalidStateIncludeFormat further down. They are separate constants,
    /// so both must be edited to keep wording aligned.
    /// </summary>
    public const string EditTriggerInvalidStateIncludeFormat = "Invalid stateInclude '{0}'. Use includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).";
    /// <summary>
    /// Same text as JavascriptInvalidStatesAreNotFormat further down.
    /// </summary>
    public const string EditTriggerInvalidStatesAreNotFormat = "Invalid statesAreNot '{0}'. Use IsAre or IsAreNot (aliases: are, is, not).";
    public const string EditTriggerChangeShapeStateFieldsOnlyForChangeShapeState = "shapeStateName and setStateOperator are only valid when action is changeShapeState.";
    public const string EditTriggerChangeShapeStateRequiresShapeStateName = "changeShapeState triggers require shapeStateName.";
    /// <summary>
    /// Same text as EditTriggerConditionInvalidShapeStateNameFormat further down.
    /// </summary>
    public const string EditTriggerChangeShapeStateInvalidShapeStateNameFormat = "shapeStateName '{0}' is not a valid state for the target shape.";
    /// <summary>
    /// Player buttons accept only Normal, Hidden or Disabled.
    /// EditTriggerChangeShapeStateToggleRequiresToggleStateFormat narrows NOTAssignment further to
    /// Hidden or Disabled.
    /// </summary>
    public const string EditTriggerChangeShapeStateInvalidPlayerButtonStateNameFormat = "shapeStateName '{0}' is not a valid player button state. Use Normal, Hidden, or Disabled.";
    public const string EditTriggerChangeShapeStateToggleRequiresToggleStateFormat = "setStateOperator NOTAssignment requires shapeStateName to be Hidden or Disabled, not '{0}'.";
    public const string EditTriggerPlayerButtonUnavailableFormat = "Player button '{0}' is not available on this slide.";
    public const string EditTriggerPlayerButtonUnavailable = "Player navigation buttons are not available on this slide.";
    /// <summary>
    /// Named with the Format suffix, but this text and the next hold no placeholders. string.Format
    /// returns them unchanged and ignores any arguments.
    /// </summary>
    public const string EditTriggerSeekModifyPlaybackStateNotForEndFormat = "modifyPlaybackState is not supported when seekTimeType is EndOfTimeline.";
    public const string EditTriggerSeekPlaybackStateRequiresModifyFormat = "seekPlaybackState is only valid when modifyPlaybackState is true.";
    public const string EditTriggerSeekTimelineDataOnlyForSeekTimeline = "seekTimelineData is only valid when action is SeekTimeline.";
    /// <summary>
    /// {0} is the seekTimeType and {1} the missing part, inserted unquoted after "to include".
    /// </summary>
    public const string EditTriggerSeekTimelineRequiresSeekTimeTypeFormat = "SeekTimeline requires seekTimeType '{0}' to include {1}.";
    public const string EditTriggerAdjustVariableFieldsOnlyForAdjustVar = "adjustVariableData is only valid when action is adjustVar.";
    public const string EditTriggerAdjustVarRequiresTargetId = "adjustVar triggers require targetId (variable id from variables[]).";
    public const string EditTriggerAdjustVarVariableNotAdjustableFormat = "Variable '{0}' cannot be adjusted (read-only).";
    public const string EditTriggerAdjustVarRequiresOperator = "adjustVar triggers require adjustVariableData.variableOperator.";
    public const string EditTriggerAdjustVarInvalidOperatorForDataTypeFormat = "variableOperator '{0}' is not valid for variable data type '{1}'.";
    /// <summary>
    /// Lists every accepted value source for adjustVar. EditTriggerAdjustVarConflictingValueFields
    /// allows at most one of them at a time.
    /// </summary>
    public const string EditTriggerAdjustVarRequiresValue = "adjustVar triggers require a value (stringValue, numberValue, boolValue, valueVariableId, useRandom with randomMin and randomMax, or text-entry assignment).";
    public const string EditTriggerAdjustVarConflictingValueFields = "adjustVariableData cannot include more than one value source (stringValue, numberValue, boolValue, valueVariableId, or useRandom).";
    public const string EditTriggerAdjustVarBoolValueRequiresAssignment = "boolValue is only valid when variableOperator is Assignment.";
    /// <summary>
    /// useRandom applies only to Assignment on a Number variable and needs both randomMin and
    /// randomMax.
    /// </summary>
    public const string EditTriggerAdjustVarRandomRequiresAssignment = "useRandom is only valid when variableOperator is Assignment on a Number variable.";
    public const string EditTriggerAdjustVarRandomRequiresBounds = "useRandom requires randomMin and randomMax.";
    /// <summary>
    /// As worded, equal bounds such as 5 and 5 meet this rule; only a randomMax below randomMin is
    /// rejected.
    /// </summary>
    public const string EditTriggerAdjustVarRandomMaxLessThanMin = "randomMax must be greater than or equal to randomMin.";
    /// <summary>
    /// sendEmail and jumpToFileUrl each carry their target in a dedicated field (email, open) and
    /// must omit targetId.
    /// </summary>
    public const string EditTriggerSendEmailRequiresEmail = "sendEmail triggers require email (recipient address).";
    public const string EditTriggerSendEmailRequiresEmailNotTargetId = "sendEmail triggers use email for the recipient address; omit targetId.";
    public const string EditTriggerJumpToFileUrlRequiresOpen = "jumpToFileUrl triggers require open (URL or file path).";
    public const string EditTriggerJumpToFileUrlRequiresOpenNotTargetId = "jumpToFileUrl triggers use open for the URL or file path; omit targetId.";
    public const string EditTriggerSendXApiStatementRequiresVerb = "sendXApiStatement triggers require xApiVerb.";
    public const string EditTriggerSendXApiStatementRequiresTargetNotTargetId = "sendXApiStatement triggers use xApiStatementTargetId or xApiCustomTarget; omit targetId.";
    public const string EditTriggerKeyPressFieldsOnlyForOnKeyPress = "keyPressData is only valid when onStringEvent is OnKeyPress.";
    /// <summary>
    /// keyPressData is described as an integer value of the Windows Forms Keys enumeration, where
    /// Keys.A is 65.
    /// </summary>
    public const string EditTriggerKeyPressRequiresKeyPressData = "OnKeyPress triggers require keyPressData (Windows Forms Keys integer).";
    /// <summary>
    /// Static readonly rather than const because its text includes
    /// TriggerConditionTypes.SupportedNamesDescription. The string is fixed once when the class
    /// initializes. Reading a const member never runs that initializer, since consts are inlined.
    /// The first read of either readonly member does, and an exception there surfaces as a
    /// TypeInitializationException.
    /// </summary>
    public static readonly string EditTriggerConditionRequiresDataType = "Trigger conditions require triggerConditionDataType (" + global::ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerConditionTypes.SupportedNamesDescription + ").";
    /// <summary>
    /// string.Join is a run-time call, so this cannot be const. With SupportedNames yielding A and
    /// B, the template reads "Unsupported trigger condition data type '{0}'. Supported types: A,
    /// B.". It still holds {0} for the rejected type, and it keeps the names present at
    /// initialization.
    /// </summary>
    public static readonly string EditTriggerConditionUnsupportedDataTypeFormat = "Unsupported trigger condition data type '{0}'. Supported types: " + string.Join(", ", global::ElbeLia.AI.Chat.ProjectModel.Triggers.TriggerConditionTypes.SupportedNames) + ".";
    public const string EditTriggerConditionInvalidVariable2IdFormat = "Variable id '{0}' was not found for variable2Id. Use variables[].id from EditTriggerTool jq input or injected context.";
    /// <summary>
    /// Operator is required for Variable and Language conditions only. ShapeState conditions use
    /// shapeStateOperator, checked by EditTriggerConditionInvalidShapeStateOperatorFormat.
    /// </summary>
    public const string EditTriggerConditionRequiresOperator = "Variable and Language conditions require operator.";
    public const string EditTriggerConditionInvalidOperatorFormat = "Invalid operator '{0}'.";
    public const string EditTriggerConditionInvalidOperatorForDataTypeFormat = "Operator '{0}' is not valid for variable data type '{1}'.";
    public const string EditTriggerConditionRequiresVariableId = "Variable conditions require variableId from variables[].";
    public const string EditTriggerConditionRequiresVariable2Id = "VariableVariable conditions require variable2Id from variables[].";
    public const string EditTriggerConditionRequiresShapeId = "ShapeState conditions require shapeId from shapes[].";
    public const string EditTriggerConditionRequiresShapeStateName = "ShapeState conditions require shapeStateName from shapes[].states.";
    public const string EditTriggerConditionShapeMustSupportStates = "ShapeState conditions require a shape that supports states.";
    public const string EditTriggerWindowConditionRequiresLightBoxed = "WindowType conditions require lightBoxed (false = in player frame, true = lightboxed).";
    public const string EditTriggerConditionInvalidShapeStateNameFormat = "shapeStateName '{0}' is not a valid state for the target shape.";
    public const string EditTriggerConditionInvalidShapeStateOperatorFormat = "Invalid shapeStateOperator '{0}'. Use Equality or Inequality.";
    /// <summary>
    /// Language conditions need localization and at least two project languages. The language name
    /// must come from languages[].name.
    /// </summary>
    public const string EditTriggerConditionLanguageUnavailable = "Language conditions require localization and a project with 2 or more languages.";
    public const string EditTriggerConditionRequiresLanguageName = "Language conditions require languageName from languages[].name.";
    public const string EditTriggerConditionInvalidLanguageNameFormat = "Language name '{0}' was not found. Use languages[].name from EditTriggerTool jq input or injected context.";
    public const string EditTriggerConditionInvalidLanguageOperatorFormat = "Invalid operator '{0}' for Language conditions. Use Equality or Inequality.";
    /// <summary>
    /// {0} takes the condition type name at the start of the sentence.
    /// </summary>
    public const string EditTriggerConditionConflictingFieldsFormat = "{0} conditions cannot include fields for other condition types.";
    public const string EditTriggerConditionRequiresBoolValue = "Boolean variable conditions require boolValue.";
    public const string EditTriggerConditionRequiresStringValue = "String variable conditions require stringValue.";
    public const string EditTriggerConditionRequiresNumberValue = "Number variable conditions require numberValue.";
    /// <summary>
    /// numberValue2 belongs only to Between, must be present for it, and must not be below
    /// numberValue. Per the wording, equal values pass.
    /// </summary>
    public const string EditTriggerConditionRequiresNumberValue2 = "Between conditions require numberValue2.";
    public const string EditTriggerConditionNumberValue2LessThanMin = "numberValue2 must be greater than or equal to numberValue.";
    public const string EditTriggerConditionNumberValue2OnlyForBetween = "numberValue2 is only valid when operator is Between.";
    public const string EditTriggerConditionConflictingValueFields = "Variable conditions cannot include more than one value field (boolValue, stringValue, numberValue).";
    public const string EditTriggerConditionVariableVariableValueFieldsNotAllowed = "VariableVariable conditions cannot include boolValue, stringValue, or numberValue.";
    /// <summary>
    /// For VariableVariable conditions both ids must differ and share a dataType, and no literal
    /// value fields are allowed.
    /// </summary>
    public const string EditTriggerConditionVariable2MustDiffer = "variable2Id must differ from variableId.";
    public const string EditTriggerConditionVariableTypeMismatch = "VariableVariable conditions require both variables to have the same dataType.";
    public const string EditTriggerConditionUnsupportedVariableDataType = "Unsupported variable data type for conditions.";
    public const string EditTriggerConditionInvalid = "Each trigger condition must be a valid object.";
    /// <summary>
    /// Explains why an empty conditions array is treated as a no-op when the trigger has no
    /// conditions: a jq select by name that matches nothing produces an empty array rather than an
    /// error.
    /// </summary>
    public const string EditTriggerConditionsEmptyNoOp = "conditions: [] would clear all trigger conditions, but this trigger has none — no condition change was applied. If you meant to add a variable condition, use a literal variables[].id for variableId. Do not use jq select(.name == ...) for variableId; when no variable matches, jq silently produces an empty conditions array.";
    public const string EditTriggerConditionInvalidAndOrFormat = "Invalid andOr '{0}'. Use And or Or.";
    public const string EditTriggerElseActionRequiresAction = "elseAction requires action when creating an else action.";
    /// <summary>
    /// An elseAction needs at least one condition, given in the same update or already on the
    /// trigger.
    /// </summary>
    public const string EditTriggerElseActionRequiresConditions = "elseAction is only valid when the trigger has at least one condition. Add conditions in the same update or on the existing trigger first.";
    /// <summary>
    /// Three field-to-action rules in a row: the xApi fields belong to sendXApiStatement, email to
    /// sendEmail, open to jumpToFileUrl.
    /// </summary>
    public const string EditTriggerXApiFieldsOnlyForSendXApiStatement = "xApiVerb, xApiTargetType, xApiStatementTargetId, and xApiCustomTarget are only valid when action is sendXApiStatement.";
    public const string EditTriggerEmailFieldsOnlyForSendEmail = "email is only valid when action is sendEmail.";
    public const string EditTriggerOpenFieldsOnlyForJumpToFileUrl = "open is only valid when action is jumpToFileUrl.";
    /// <summary>
    /// Tells the assistant not to offer another way to translate or copy the content.
    /// </summary>
    public const string LocalizationNotAvailable = "Localization is not available to this user, so the course cannot be translated from Storyline. Tell the user Localization isn't available to them. Do not offer to translate or copy the content another way.";
    public const string OpenTranslateCourseDialogUnavailable = "The Translate dialog cannot be opened right now, for example because a translation is already running. Ask the user to let any running translation finish and try again.";
    public const string FindReferencesDisplayLanguageUnavailable = "The project's display language isn't available, so the course can't be searched.";
    public const string FindReferencesTermsRequired = "At least one search term is required.";
    /// <summary>
    /// {0} is the maximum number of search terms: with 5 it reads "Pass at most 5 search terms.
    /// ...".
    /// </summary>
    public const string FindReferencesTooManyTermsFormat = "Pass at most {0} search terms. Search again with the most specific ones.";
    public const string NoSettingsSpecifiedToChange = "No settings were specified to change.";
    public const string ThemeColorsNotFound = "The requested theme colors were not found in the set of existing theme colors.";
    public const string ThemeColorsFetchProblem = "A problem occurred while trying to fetch the available theme colors.";
    public const string UpdateScenesQueryMustReturnArray = "The jq query must output an array of scene update objects.";
    public const string UpdateScenesDeleteRequiresId = "Each delete object must include id.";
    /// <summary>
    /// {0} is the repeated scene id and {1} extra text appended after a space. The slide variant,
    /// UpdateSlidesDuplicateSlideIdFormat, has no second placeholder.
    /// </summary>
    public const string UpdateScenesDuplicateSceneIdFormat = "Duplicate id '{0}' in the jq output. Each scene may appear only once. {1}";
    /// <summary>
    /// Lists the scene fields that count as an operation. An update object with none of them is
    /// rejected with this text.
    /// </summary>
    public const string UpdateScenesNoOperationForSceneFormat = "No supported operation for scene '{0}'. Include name, index, isStartingScene, collapsed, duplicate, or deleted.";
    public const string UpdateScenesQueryReturnedNoUpdates = "Query returned no scene updates. The jq query must output an array of scene update objects.";
    public const string UpdateScenesDuplicateRequiresSourceId = "Duplicate requires id (with duplicate:true) or duplicateFromId.";
    /// <summary>
    /// At most one update object per jq result may set isStartingScene to true.
    /// </summary>
    public const string UpdateScenesSetStartingSceneMultipleItems = "Only one scene update object per jq result may set isStartingScene to true.";
    /// <summary>
    /// requestIncludesSlideCreation is allowed only when id is omitted, that is when a new scene is
    /// created.
    /// </summary>
    public const string UpdateScenesRequestIncludesSlideCreationRequiresCreate = "requestIncludesSlideCreation is only valid when creating a new scene (omit id). Do not set it when updating, duplicating, or deleting an existing scene.";
    /// <summary>
    /// {0} takes the description of what would be deleted. The rest sets how the assistant must
    /// phrase the confirmation and says to repeat the same jq query with ConfirmDeletion set to
    /// true.
    /// </summary>
    public const string UpdateScenesRequiresConfirmationFormat = "Story view is active. Ask the user in chat to confirm they want to delete: {0}. Phrase the confirmation neutrally and NEVER describe the deletion as permanent or irreversible (no \"permanently delete\", \"permanently remove\", or \"this can't be undone\")—deletions can always be undone in Storyline. Only after they explicitly agree, call UpdateScenesTool again with ConfirmDeletion set to true and the same jq query.";
    /// <summary>
    /// {0} names the starter scene to keep or remove. Choosing remove counts as deletion
    /// confirmation for that scene alone, so ConfirmDeletion stays false unless other scenes are
    /// also deleted.
    /// </summary>
    public const string UpdateScenesStarterSceneActionRequiredFormat = "Before creating new scenes, ask the user whether to keep or remove {0}. Do not choose for them and do not call another tool. After they answer, call UpdateScenesTool again with StarterSceneAction set to keep or remove. Remove is their deletion confirmation, so leave ConfirmDeletion false unless the request also deletes other scenes.";
    public const string UpdateScenesStarterSceneActionConflict = "The request says to keep the default starter scene, but the jq query deletes it. Do not delete the starter scene.";
    public const string UpdateScenesStarterSceneRemovalRequiresNewScene = "The default starter scene was kept because no new scene was created.";
    /// <summary>
    /// {0} is the repeated target index and {1} extra text appended after it, as in the two range
    /// texts below.
    /// </summary>
    public const string SceneReorderDuplicateTargetPositionFormat = "Two or more reorder objects use the same index ({0}). Each target index must be unique. {1}";
    /// <summary>
    /// Zero-based form: {1} is the highest valid index, one less than the scene count. With 4
    /// scenes and index 7, pass (7, 3, extra), which gives "index 7 is out of range. With
    /// useZeroBasedIndex true, valid index values are 0 through 3. extra".
    /// </summary>
    public const string SceneReorderPositionOutOfRangeZeroBasedFormat = "index {0} is out of range. With useZeroBasedIndex true, valid index values are 0 through {1}. {2}";
    /// <summary>
    /// One-based form uses {1} twice as the scene count: (9, 4, extra) gives "... This story has 4
    /// scene(s) (use 1-based index values 1 through 4). extra".
    /// </summary>
    public const string SceneReorderPositionOutOfRangeOneBasedFormat = "index {0} is out of range. This story has {1} scene(s) (use 1-based index values 1 through {1}). {2}";
    /// <summary>
    /// The header names three columns that line up with the {0}, {1} and {2} of
    /// SceneReorderCurrentSceneEntryFormat: id, name, and 1-based position.
    /// </summary>
    public const string SceneReorderCurrentScenesHeader = "Current scenes (id | name | 1-based position): ";
    public const string SceneReorderCurrentSceneEntryFormat = "{0} | {1} | {2}";
    public const string UpdateSlidesQueryMustReturnArray = "The jq query must output an array of slide update objects.";
    public const string UpdateSlidesQueryReturnedNoUpdates = "Query returned no slide updates. The jq query must output an array of slide update objects.";
    /// <summary>
    /// Slide counterpart of UpdateScenesDuplicateSceneIdFormat, with only the id placeholder and no
    /// trailing extra text.
    /// </summary>
    public const string UpdateSlidesDuplicateSlideIdFormat = "Duplicate id '{0}' in the jq output. Each slide may appear only once.";
    /// <summary>
    /// Same text as UpdateScenesDuplicateRequiresSourceId and
    /// UpdateMasterLayoutsDuplicateRequiresSourceId; each is a separate constant.
    /// </summary>
    public const string UpdateSlidesDuplicateRequiresSourceId = "Duplicate requires id (with duplicate:true) or duplicateFromId.";
    public const string UpdateSlidesCreateRequiresSceneId = "New slides must include sceneId (the scene to add the blank slide to).";
    /// <summary>
    /// Same text as UpdateScenesDeleteRequiresId and UpdateMasterLayoutsDeleteRequiresId.
    /// </summary>
    public const string UpdateSlidesDeleteRequiresId = "Each delete object must include id.";
    public const string UpdateSlidesNoOperationForSlideFormat = "No supported operation for slide '{0}'. Include name, index, sceneId (to move), duplicate, deleted, layoutId, or feedbackMasterId.";
    /// <summary>
    /// Same confirmation rules as the scene version but without its Story view lead-in. The call to
    /// repeat is UpdateSlidesTool with ConfirmDeletion true.
    /// </summary>
    public const string UpdateSlidesRequiresConfirmationFormat = "Ask the user in chat to confirm they want to delete: {0}. Phrase the confirmation neutrally and NEVER describe the deletion as permanent or irreversible (no \"permanently delete\", \"permanently remove\", or \"this can't be undone\")—deletions can always be undone in Storyline. Only after they explicitly agree, call UpdateSlidesTool again with ConfirmDeletion set to true and the same jq query.";
    /// <summary>
    /// The user is asked once. Either answer leads to a repeat call with the same jq query and
    /// SyncTitlesWithNames set to true or false.
    /// </summary>
    public const string UpdateSlidesRequiresTitleSyncChoiceFormat = "Before renaming, ask the user once whether to also update the empty on-slide title placeholders for: {0}. If yes, call UpdateSlidesTool again with SyncTitlesWithNames set to true and the same jq query. If no, call it again with SyncTitlesWithNames set to false and the same jq query.";
    public const string UpdateSlidesCopyFailed = "The slide could not be copied.";
    public const string UpdateSlidesDuplicateFailed = "The slide could not be duplicated.";
    public const string UpdateSlidesMoveFailed = "The slide could not be moved.";
    public const string UpdateSlidesLayoutNotFoundFormat = "Layout with id '{0}' not found. Use a layout id from GetMasterSlidesContextTool.";
    /// <summary>
    /// Reports a master id passed where a layout id was expected.
    /// UpdateMasterLayoutsMasterIdIsLayoutFormat covers the reverse mix-up.
    /// </summary>
    public const string UpdateSlidesLayoutIdIsMasterFormat = "Id '{0}' is a master slide, not a layout. Specify one of the master's layouts.";
    /// <summary>
    /// {0} is the slide and {1} the layout name, both quoted; the feedback-master text on the next
    /// line has the same shape.
    /// </summary>
    public const string UpdateSlideLayoutAlreadyAppliedFormat = "Slide '{0}' already uses the '{1}' layout.";
    public const string UpdateSlideFeedbackMasterAlreadyAppliedFormat = "Slide '{0}' already uses the '{1}' feedback master.";
    public const string UpdateSlidesFeedbackMasterNotAvailable = "Applying feedback masters is not available. Tell the user you cannot apply feedback masters yet.";
    public const string UpdateSlidesFeedbackMasterNotFoundFormat = "Feedback master with id '{0}' not found. Use a feedback master id from GetMasterSlidesContextTool with IncludeFeedbackMasters set to true.";
    public const string UpdateSlidesFeedbackMasterIdIsNotFeedbackMasterFormat = "Id '{0}' is not a feedback master. Use the id of a master with the Feedback role from GetMasterSlidesContextTool with IncludeFeedbackMasters set to true, not a layout or a content master.";
    /// <summary>
    /// feedbackMasterId is valid only on an existing slide with id and cannot be combined with
    /// create, duplicate, copy or delete.
    /// </summary>
    public const string UpdateSlidesFeedbackMasterRequiresExistingSlide = "feedbackMasterId applies only to existing slides: include id, and do not combine it with creating, duplicating, copying, or deleting a slide.";
    /// <summary>
    /// {0} is the slide. Feedback masters apply only where isQuestionOrResultsSlide in the jq input
    /// is true.
    /// </summary>
    public const string UpdateSlidesFeedbackMasterRequiresQuestionOrResultsSlideFormat = "Slide '{0}' is not a question or results slide. Feedback masters can only be applied to question and results slides (isQuestionOrResultsSlide in the jq input).";
    public const string UpdateMasterLayoutsDuplicateRequiresSourceId = "Duplicate requires id (with duplicate:true) or duplicateFromId.";
    public const string UpdateMasterLayoutsDuplicateIdFormat = "Duplicate id '{0}' in the jq output. Each master or layout may appear only once.";
    public const string UpdateMasterLayoutsDuplicateMasterFailed = "The slide master could not be duplicated.";
    public const string UpdateMasterLayoutsDeleteRequiresId = "Each delete object must include id.";
    public const string UpdateMasterLayoutsMasterNotFoundFormat = "Content master with id '{0}' was not found.";
    public const string UpdateMasterLayoutsInsertMasterFailed = "The slide master could not be inserted.";
    public const string UpdateMasterLayoutsMasterIdIsLayoutFormat = "Id '{0}' is a layout, not a master. Use a content master id for masterId.";
    public const string UpdateMasterLayoutsIdNotFoundFormat = "No content master or layout with id '{0}' was found.";
    /// <summary>
    /// A layout move needs masterId set to a different content master than the layout's current
    /// one.
    /// </summary>
    public const string UpdateMasterLayoutsMoveRequiresDifferentMaster = "Moving a layout requires masterId set to a different content master than the layout's current master.";
    public const string UpdateMasterLayoutsNoOperationFormat = "No supported operation for id '{0}'. Include name, duplicate, deleted, or masterId (to copy/move a layout).";
    public const string UpdateMasterLayoutsQueryMustReturnArray = "The jq query must output an array of master/layout update objects.";
    public const string UpdateMasterLayoutsQueryReturnedNoUpdates = "Query returned no master/layout updates. The jq query must output an array of master/layout update objects.";
    /// <summary>
    /// Refers to willDeleteTree and skippedTree in the same response by name. Renaming those fields
    /// elsewhere leaves this text naming the old ones. It tells the assistant to render the tree as
    /// given, never quote field names, and call again with ConfirmDeletion true only after explicit
    /// agreement.
    /// </summary>
    public const string UpdateMasterLayoutsRequiresConfirmation = "Master view is active. Briefly ask whether to delete the masters and layouts below, then render willDeleteTree exactly as markdown (bold masters, indented layouts). If willDeleteTree is absent, do not mention it or show a placeholder. Masters marked (preserved) are grouped at the bottom; they are normally protected in Storyline but are included in this preview. Confirming deletes everything listed. If the user wants to exclude preserved masters, call again with ConfirmDeletion=true and a jq query that omits those ids (for example sl_without_ids). Never quote field names from this response or add your own headings above the list. Phrase neutrally and NEVER describe deletion as permanent or irreversible—deletions can always be undone in Storyline. When layout deletes would clear all deletable layouts under a fully unused master, willDeleteTree shows the master instead of its layouts. If skippedTree is present, render it after the list with a brief note. Only after they explicitly agree, call UpdateMasterLayoutsTool again with ConfirmDeletion set to true.";
    /// <summary>
    /// Sent when every requested delete was skipped, so the assistant is told not to ask for
    /// confirmation.
    /// </summary>
    public const string UpdateMasterLayoutsNothingToDelete = "None of the requested masters or layouts can be deleted. See skipped for reasons. Do not ask the user to confirm deletion.";
    /// <summary>
    /// {0} is the requested count and {1} the per-call limit: (12, 10) gives "This call would
    /// create or duplicate 12 masters; the limit is 10 per call. Split into smaller batches.". The
    /// layout text on the next line uses the same order.
    /// </summary>
    public const string UpdateMasterLayoutsTooManyNewMastersFormat = "This call would create or duplicate {0} masters; the limit is {1} per call. Split into smaller batches.";
    public const string UpdateMasterLayoutsTooManyNewLayoutsFormat = "This call would create, duplicate, or copy {0} layouts; the limit is {1} per call. Split into smaller batches.";
    public const string NoValidShapesToUpdateOrCreate = "No valid shapes to update or create. Each shape update object must have \"id\" matching a shape on the slide, or a valid \"type\" for new shapes.";
    /// <summary>
    /// Detailed variant of the text above: {0} carries the specifics that replace the generic
    /// id-or-type explanation.
    /// </summary>
    public const string NoValidShapesToUpdateOrCreateWithDetailsFormat = "No valid shapes to update or create. {0}";
    public const string JavascriptInvalidStateIncludeFormat = "Invalid stateInclude '{0}'. Use includeAll, includeAnyOf, or includeNoneOf (aliases: all, any, none).";
    public const string JavascriptInvalidStatesAreNotFormat = "Invalid statesAreNot '{0}'. Use IsAre or IsAreNot (aliases: are, is, not).";
    /// <summary>
    /// The two Javascript OnStateChange texts require either stateObjectIds or triggerSourceId,
    /// plus stateName.
    /// </summary>
    public const string JavascriptStateChangeEventRequiresStateTargets = "When event is OnStateChange, stateObjectIds or triggerSourceId is required to specify which shape(s) to watch for state changes.";
    public const string JavascriptStateChangeEventRequiresStateName = "When event is OnStateChange, stateName is required (e.g. 'Normal', 'Hidden', 'Visited', or a custom state name).";
    /// <summary>
    /// Holds {0} (sourceShapeId) and {1} (slide or layer) in escaped double quotes although the
    /// name lacks the Format suffix. The next entry holds {0} the same way.
    /// </summary>
    public const string UpdateShapeToolSourceShapeIdMustBeOnTargetedSlideLayer = "sourceShapeId \"{0}\" must be a shape on the targeted slide/layer \"{1}\".";
    public const string UpdateShapeToolSourceShapeIdDoesNotResolve = "sourceShapeId \"{0}\" does not resolve to a shape.";
    /// <summary>
    /// The Writer texts split failures by cause: an unclear target, no editable shape, changed
    /// selection, missing document, wrong view, or not the current slide or layer.
    /// </summary>
    public const string WriterAmbiguousTarget = "Each text change needs one clearly identified target.";
    public const string WriterEditableShapeRequired = "Select one editable text shape and try again.";
    /// <summary>
    /// Describes text that changed between being read and being updated, so retrying needs a fresh
    /// selection rather than the same request.
    /// </summary>
    public const string WriterStaleContext = "The selected text changed before it could be updated. Select the text again and retry.";
    public const string WriterContentRequired = "A complete rich-text document is required to apply this change.";
    public const string WriterUnsupportedView = "Text can only be changed while a slide is open for editing.";
    public const string WriterCurrentSlideOnly = "Text can only be changed on the current slide or active layer.";
    public const string CreateOrUpdateTextShapeNotEditableText = "Shape not found or is not an editable text box.";
    public const string CreateOrUpdateTextShapeNotOnCurrentSlide = "The specified shape is not on the current slide.";
    public const string CreateOrUpdateTextSelectTextShape = "Select a single text shape to edit, or provide ShapeId.";
    public const string CreateOrUpdateTextInvalidTarget = "Invalid Target.";
    public const string CreateOrUpdateTextCouldNotStartEditing = "Could not start editing the shape.";
    public const string CreateOrUpdateTextNotesInaccessible = "Could not access slide notes for editing.";
    /// <summary>
    /// The two master-placeholder texts share a first sentence. The second adds what to pick
    /// instead, for when a different target is possible.
    /// </summary>
    public const string CreateOrUpdateTextPlaceholderOnMaster = "AI Writer cannot be used on placeholder shapes in slide masters or layouts.";
    public const string CreateOrUpdateTextOnMasterSelectDifferentShape = "AI Writer cannot be used on placeholder shapes in slide masters or layouts. Select a content slide or a different shape.";
    /// <summary>
    /// Tells the assistant not to retry, unlike the retry hints in ToolCallError and
    /// ToolNotExecuted.
    /// </summary>
    public const string OperationCancelledDoNotRetry = "The operation was cancelled. Do not retry.";
    public const string QuestionBankSlideNameIsRequired = "slideName is required.";
    public const string QuestionBankIdIsRequired = "questionBankId is required. Use FetchQuestionBanksTool to find the question bank id.";
    /// <summary>
    /// {0} is the question bank id. The text points to FetchQuestionBanksTool for valid ids, as
    /// QuestionBankIdIsRequired does.
    /// </summary>
    public const string QuestionBankWithIdNotFoundFormat = "Question bank with id '{0}' was not found. Use FetchQuestionBanksTool to find the question bank id.";
    public const string QuestionBankSlideTargetNotFoundFormat = "No scene or slide with id '{0}' was found.";
    public const string CreateQuizTargetNotFoundFormat = "No scene, question bank, or slide with id '{0}' was found. Use an id from project context, or ask the user where to put the new slides";
    public const string CreateQuizTargetIsQuestionBankSlideFormat = "targetId '{0}' is a slide in a question bank. Use a slide or scene in a regular scene, or put the question bank's id in questionBankId for QuestionBank";
    public const string CreateQuizTargetIsQuestionBankFormat = "targetId '{0}' is a question bank. Question slides go in a regular scene: use a scene or slide id, or null for a new scene";
    /// <summary>
    /// {0} is the layer id and {1} the id of the slide that owns it, which the text offers as the
    /// id to use instead.
    /// </summary>
    public const string CreateQuizTargetIsLayerFormat = "targetId '{0}' is a slide layer. Use its slide's id, '{1}', instead";
    /// <summary>
    /// Separates the two ids for QuestionBank delivery: questionBankId names the bank, and targetId
    /// places the draw slide in a regular scene.
    /// </summary>
    public const string CreateQuizDrawSlideTargetIsQuestionBankFormat = "targetId '{0}' is a question bank, but questionBankId already names the question bank. For QuestionBank, targetId places the draw slide: use a scene or slide id in a regular scene, or null for a new scene";
    public const string CreateQuizQuestionBankNotFoundFormat = "No question bank with id '{0}' was found. Use FetchQuestionBanksTool to find the question bank id, or ask the user which question bank to use";
    /// <summary>
    /// CreateQuiz texts up to CreateQuizLocationUsesQuestionSlides end without a closing period.
    /// </summary>
    public const string CreateQuizQuestionBankIdNeedsQuestionBankDelivery = "questionBankId is used only with delivery QuestionBank. Set it to null for QuestionSlides, or use delivery QuestionBank to add the questions to that question bank";
    public const string CreateQuizDeliveryRequired = "Destination delivery must be QuestionSlides or QuestionBank. Use the ChooseContentTypeTool to ask the user how to deliver the questions before requesting source content";
    /// <summary>
    /// Both texts tell the assistant to call CreateQuizTool again with QuestionSlides and not to
    /// call ChooseContentTypeTool.
    /// </summary>
    public const string CreateQuizSingleQuestionUsesQuestionSlides = "A single question uses QuestionSlides unless the user asked for a question bank. Call CreateQuizTool again with delivery QuestionSlides, placed under Placement Rules. Do not call ChooseContentTypeTool";
    public const string CreateQuizLocationUsesQuestionSlides = "A location without a delivery means QuestionSlides unless the user asked for a question bank. Call CreateQuizTool again with delivery QuestionSlides and the same targetId and insertBefore. Do not call ChooseContentTypeTool";
    public const string ChooseContentTypeQuizOrSummaryOnly = "Only Quiz and Summary content types have this option.";
    public const string StagingSlideResolveFailedFormat = "Could not resolve staging slide {0}.";
    public const string StagingSessionNotFound = "Staging session was not found; nothing was imported.";
    /// <summary>
    /// {0} takes the feature flag name, inserted unquoted before "Feature Flag".
    /// </summary>
    public const string StagingTestFeatureNotAvailableFormat = "This feature is not available in the current environment. Enable the {0} Feature Flag.";
    public const string StagingTestNoProjectOpen = "No project is open.";
    public const string StagingTestEmptyPrompt = "Staging test requires a non-empty prompt.";
    public const string StagingTestFailedFormat = "Staging test failed: {0}";
    public const string AiAudioTtsModelsFetchProblem = "A problem occurred while trying to fetch TTS models.";
    public const string AiAudioMyVoicesFetchProblem = "A problem occurred while trying to fetch the My Voices collection.";
    public const string AiAudioSearchPublicVoiceLibraryFailed = "Couldn't search the public voice library. Please try again later.";
    public const string AiAudioSearchPublicVoiceLibraryFindFailed = "Couldn't search the public voice library to find that voice. Please try again later.";
    /// <summary>
    /// {0} echoes the search text inside escaped double quotes. The text advises a short keyword of
    /// about 1 to 4 words and moving gender, age and use case into the separate filters.
    /// </summary>
    public const string AiAudioSearchPublicVoiceLibraryLongSearchNoResultsFormat = "No voices matched the search \"{0}\". The long search text may be the reason — retry with a short keyword or phrase (about 1-4 words), and put gender, age, and use case in the dedicated filters instead of Search.";
    public const string AiAudioPublicVoiceIdRequired = "A public voice id is required to add a voice to My Voices.";
    public const string AiAudioNoPublicVoiceMatchFormat = "No voice in the public voice library matched the id \"{0}\".";
    public const string AiAudioAddSharedVoiceFailedFormat = "Failed to add \"{0}\" to My Voices.";
    public const string AiAudioGenerationTextRequired = "Text is required when generating Tts audio.";
    /// <summary>
    /// VoiceId must come from GetVoicesTool. AiAudioGenerationVoiceNotFoundFormat reports an id
    /// absent from My Voices.
    /// </summary>
    public const string AiAudioGenerationVoiceIdRequired = "A VoiceId from GetVoicesTool is required when generating Tts audio.";
    public const string AiAudioGenerationPromptRequired = "A sound-effect prompt is required when generating Sfx audio.";
    public const string AiAudioGenerationUnsupportedType = "Unsupported audio type. Use Tts or Sfx.";
    public const string AiAudioGenerationVoiceNotFoundFormat = "No voice in My Voices matched the id \"{0}\".";
    public const string AiAudioGenerationVoiceUnavailableFormat = "The voice \"{0}\" is no longer available for generation.";
    /// <summary>
    /// {0} is the model id. The text points to GetTtsModelsTool for the available ids.
    /// </summary>
    public const string AiAudioGenerationModelUnavailableFormat = "The TTS model \"{0}\" isn't available. Call GetTtsModelsTool and use one of the model ids it returns.";
    public const string AiAudioGenerationElevenV4Unavailable = "The eleven_v4 model isn't available yet. Use eleven_v3 instead.";
    /// <summary>
    /// {0} is the text length and {1} the model limit: (5200, 5000) gives "The Tts text is 5200
    /// characters, which exceeds the 5000-character limit for the selected model. ...".
    /// </summary>
    public const string AiAudioGenerationTextTooLongFormat = "The Tts text is {0} characters, which exceeds the {1}-character limit for the selected model. Shorten the text or call GetTtsModelsTool to compare model limits.";
    /// <summary>
    /// Same order as the Tts length text: {0} prompt length, {1} limit.
    /// </summary>
    public const string AiAudioGenerationPromptTooLongFormat = "The Sfx prompt is {0} characters, which exceeds the {1}-character limit. Shorten the prompt and try again.";
    public const string AiAudioGenerationSfxDurationOutOfRange = "The Sfx duration must be within the supported range.";
    public const string AiAudioGenerationServiceUnavailable = "AI audio generation is unavailable right now. Check your internet connection and try again.";
    public const string AiAudioGenerationFailed = "Audio generation failed. Please try again later.";
    public const string QuizResultSlidesNotQuestionSettings = "Quiz result slides do not use question settings. Use graded question slides only.";
    /// <summary>
    /// {0} opens the sentence, so the first argument reads as its subject. {1} follows in escaped
    /// double quotes.
    /// </summary>
    public const string UndoRedoHeldForTranslationFormat = "{0} of \"{1}\" is held until the background translation finishes: it was made in a language being translated, and the translation would replace what it restored. Ask the user to try again once the translation finishes.";
    public const string HighlightRibbonUiStepsRequired = "UiSteps is required.";
    public const string HighlightRibbonFailed = "Could not highlight the requested ribbon control.";
    public const string PreviewAlreadyRunning = "A preview is already running.";
    public const string MotionPathTargetShapeNotFoundFormat = "Unable to find shape with shape id '{0}'.";
    public const string MotionPathTargetShapeDoesNotSupportFormat = "Target shape with shape id '{0}' does not support motion path animations.";
    public const string MotionPathTriggerNotFoundFormat = "Unable to find trigger with trigger id '{0}'.";
    /// <summary>
    /// {0} is the rejected direction. The line and arc texts end without a period.
    /// </summary>
    public const string MotionPathLineInvalidDirectionFormat = "Line-based motion paths may not have a direction of {0}";
    public const string MotionPathArcInvalidDirectionFormat = "Arc-based motion paths may not have a direction of {0}";
    /// <summary>
    /// {0} completes the sentence: "commit" gives "No actions to commit.".
    /// </summary>
    public const string NoActionsToFormat = "No actions to {0}.";
    public const string ModeSwitchModeNotAvailableFormat = "Mode '{0}' is not available.";
    public const string ModeSwitchModeAlreadyCurrentFormat = "Already in {0} mode.";
    /// <summary>
    /// Tells the assistant to offer the mode switch in text and wait for the user's confirmation
    /// before calling.
    /// </summary>
    public const string ModeSwitchMustOfferBeforeConfirming = "Do not switch yet. Offer the switch in text (name the target chat mode) and wait for the user to confirm before calling this tool. Do not say you are switching.";
    public const string ModeSwitchConfirmOriginalPromptMissing = "OriginalUserPrompt is required. Pass the exact earlier user message from chat history.";
    public const string SceneWithIdNotFoundFormat = "Scene with id '{0}' was not found.";
    public const string SlideWithIdWasNotFoundFormat = "Slide with id '{0}' was not found.";
    public const string ShapeWithIdNotFoundFormat = "Shape with id '{0}' not found.";
    /// <summary>
    /// Placeholders are used out of order: {0} index, {2} scene, {1} highest valid index. (7, 3,
    /// "Intro") gives "index 7 is out of range for scene 'Intro'. With useZeroBasedIndex true,
    /// valid index values are 0 through 3.".
    /// </summary>
    public const string SlideReorderPositionOutOfRangeZeroBasedFormat = "index {0} is out of range for scene '{2}'. With useZeroBasedIndex true, valid index values are 0 through {1}.";
    /// <summary>
    /// {1} appears twice as the scene's slide count, so one value fills both the count and the
    /// upper bound. {2} is the scene.
    /// </summary>
    public const string SlideReorderPositionOutOfRangeOneBasedFormat = "index {0} is out of range for scene '{2}'. That scene has {1} slide(s) (use 1-based index values 1 through {1}).";
    /// <summary>
    /// {0} is the repeated index and {1} the scene, so the scene is the second argument even though
    /// it appears first in the text.
    /// </summary>
    public const string SlideReorderDuplicateTargetPositionFormat = "Two or more reorder objects in scene '{1}' use the same index ({0}). Each target index within a scene must be unique.";
    /// <summary>
    /// {0} is the shape id and {1} the animation category, inserted unquoted before "animations".
    /// </summary>
    public const string ShapeDoesNotSupportAnimationCategoryFormat = "Shape with id '{0}' does not support {1} animations.";
    /// <summary>
    /// {0} is not quoted here, unlike most shape-id texts.
    /// </summary>
    public const string ShapeNoCaptionableMediaFormat = "The shape with id {0} does not contain a captionable media asset.";

    /// <summary>
    /// NoSlidesSelected covers an empty selection from the jq query, while QueryMustReturnArray
    /// covers output that is not an array.
    /// </summary>
    public const string UpdateSlidePropertiesNoSlidesSelected = "The jq query selected no slides. Output an array of objects, each with an 'id' from .slides[].id.";
    public const string UpdateSlidePropertiesQueryMustReturnArray = "The jq query must output an array of slide selection objects (each with an 'id').";
    /// <summary>
    /// Empty or 'none' is named as the way to clear the results slide, so only other unknown ids
    /// reach this text.
    /// </summary>
    public const string UpdateSlidePropertiesResultsSlideNotFoundFormat = "Results slide with id '{0}' was not found. Use a results slide id from availableResultsSlides, or empty/'none' to clear.";
    /// <summary>
    /// {0} opens the sentence, so the argument reads as its subject.
    /// </summary>
    public const string UpdateSlidePropertiesNoChangeFormat = "{0} already had the requested properties.";
    public const string UpdateSlidePropertiesNotApplicableFormat = "Slide properties don't apply to {0}.";
    /// <summary>
    /// Two texts share one reason: submit button and player navigation settings need a question or
    /// quiz slide. {0} takes the slide.
    /// </summary>
    public const string UpdateSlidePropertiesSubmitNotApplicableFormat = "The submit button doesn't apply to {0} because it isn't a question or quiz slide.";
    public const string UpdateSlidePropertiesEnablePlayerNavigationNotApplicableFormat = "Enable player navigation doesn't apply to {0} because it isn't a question or quiz slide.";
    public const string UpdateSlidePropertiesResultsSlideNotApplicableFormat = "Results slide doesn't apply to {0}.";
    /// <summary>
    /// Suggests switching to custom first or using playerDefaults, since reset has no effect on a
    /// slide already on player defaults.
    /// </summary>
    public const string UpdateSlidePropertiesResetPlayerFeaturesNotApplicableFormat = "Reset player features doesn't apply to {0} because it uses player defaults. Switch to custom first, or use playerDefaults.";
}
