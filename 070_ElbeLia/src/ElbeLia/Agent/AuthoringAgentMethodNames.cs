/*
 * Gathers the method names of the agent wire protocol as string constants, one per operation. They
 * cover the handshake and endpoint lookup, editor and modal state, command listing and execution,
 * preview, verify and rollback, and many editor-specific reads and edits. Nothing here has
 * behavior; only the string values are data. Because they are const, each value is compiled into
 * the assemblies that use it, so changing one takes effect there only after those assemblies are
 * rebuilt.
 */
namespace ElbeLia.Agent;

/// <summary>
/// Each value is the shared "zaldaren.storyline.agent.v1/" prefix plus the member name with its
/// first letter lowered. For example, SetUseAResetPoint becomes
/// "zaldaren.storyline.agent.v1/setUseAResetPoint". Keep this pattern for new entries, because any
/// edit to a string makes it a different method name on the wire.
/// </summary>
public static class AuthoringAgentMethodNames
{
    /// <summary>
    /// Each value must stay distinct from every other, because two members with the same value
    /// could not be told apart by the string alone. The v1 in the shared prefix is written out in
    /// full in every value. No value is built from a shared field, so changing the prefix means
    /// editing each constant.
    /// </summary>
    public const string Hello = "zaldaren.storyline.agent.v1/hello";

    public const string GetEndpoint = "zaldaren.storyline.agent.v1/getEndpoint";

    public const string GetEditorSnapshot = "zaldaren.storyline.agent.v1/getEditorSnapshot";

    public const string GetModalState = "zaldaren.storyline.agent.v1/getModalState";

    public const string ListCommands = "zaldaren.storyline.agent.v1/listCommands";

    /// <summary>
    /// Multi-word names keep every inner capital: QueryCommandTargets gives queryCommandTargets,
    /// with only the Q lowered.
    /// </summary>
    public const string QueryCommandTargets = "zaldaren.storyline.agent.v1/queryCommandTargets";

    public const string ExecuteCommand = "zaldaren.storyline.agent.v1/executeCommand";

    public const string ResolveModal = "zaldaren.storyline.agent.v1/resolveModal";

    public const string PreviewAction = "zaldaren.storyline.agent.v1/previewAction";

    public const string VerifyAction = "zaldaren.storyline.agent.v1/verifyAction";

    public const string RollbackLastOperation = "zaldaren.storyline.agent.v1/rollbackLastOperation";

    public const string OpenSlideContextMenu = "zaldaren.storyline.agent.v1/openSlideContextMenu";

    /// <summary>
    /// Reading the publish wizard, setting its input, setting the destination, validating and
    /// running a command are five separate wire names. Renaming a member leaves its value
    /// unchanged, while editing a value changes the name on the wire even if the member keeps its
    /// name.
    /// </summary>
    public const string GetPublishWizardSnapshot = "zaldaren.storyline.agent.v1/getPublishWizardSnapshot";

    public const string SetPublishWizardInput = "zaldaren.storyline.agent.v1/setPublishWizardInput";

    public const string SetPublishDestination = "zaldaren.storyline.agent.v1/setPublishDestination";

    public const string ValidatePublishWizard = "zaldaren.storyline.agent.v1/validatePublishWizard";

    public const string RunPublishWizardCommand = "zaldaren.storyline.agent.v1/runPublishWizardCommand";

    /// <summary>
    /// AddTriggerGuided and AddTrigger further down are separate strings, addTriggerGuided and
    /// addTrigger, so editing one leaves the other untouched.
    /// </summary>
    public const string AddTriggerGuided = "zaldaren.storyline.agent.v1/addTriggerGuided";

    public const string SelectTargetGuided = "zaldaren.storyline.agent.v1/selectTargetGuided";

    public const string SetTriggerOrderGuided = "zaldaren.storyline.agent.v1/setTriggerOrderGuided";

    public const string SetTriggerConditionFlow = "zaldaren.storyline.agent.v1/setTriggerConditionFlow";

    public const string SetEventType = "zaldaren.storyline.agent.v1/setEventType";

    public const string InvokeAction = "zaldaren.storyline.agent.v1/invokeAction";

    public const string ShowAttachmentAction = "zaldaren.storyline.agent.v1/showAttachmentAction";

    public const string SetExternalLink = "zaldaren.storyline.agent.v1/setExternalLink";

    public const string AttachExistingFile = "zaldaren.storyline.agent.v1/attachExistingFile";

    public const string AttachNewFile = "zaldaren.storyline.agent.v1/attachNewFile";

    public const string SetCustomAttachmentLabel = "zaldaren.storyline.agent.v1/setCustomAttachmentLabel";

    /// <summary>
    /// A short word keeps its casing once it is not in first position: SetEmailCc becomes
    /// setEmailCc, and SetEmailUseDefaultMailClient becomes setEmailUseDefaultMailClient.
    /// </summary>
    public const string SetSendToEmail = "zaldaren.storyline.agent.v1/setSendToEmail";

    public const string SetEmailSubject = "zaldaren.storyline.agent.v1/setEmailSubject";

    public const string SetEmailBody = "zaldaren.storyline.agent.v1/setEmailBody";

    public const string SetEmailCc = "zaldaren.storyline.agent.v1/setEmailCc";

    public const string SetEmailUseDefaultMailClient = "zaldaren.storyline.agent.v1/setEmailUseDefaultMailClient";

    public const string AddTrigger = "zaldaren.storyline.agent.v1/addTrigger";

    public const string SetTriggerAction = "zaldaren.storyline.agent.v1/setTriggerAction";

    public const string AddJumpToSlideAction = "zaldaren.storyline.agent.v1/addJumpToSlideAction";

    public const string AddProjectVariable = "zaldaren.storyline.agent.v1/addProjectVariable";

    public const string SetProjectVariableValue = "zaldaren.storyline.agent.v1/setProjectVariableValue";

    public const string EnsureSlideVariable = "zaldaren.storyline.agent.v1/ensureSlideVariable";

    public const string SetActionWhen = "zaldaren.storyline.agent.v1/setActionWhen";

    /// <summary>
    /// The format shape group pairs getters and setters for line and fill. GetLineColorPanel and
    /// GetFillColorPanel differ only in Line and Fill, so a slip in that one word turns one wire
    /// name into the other.
    /// </summary>
    public const string GetFormatShapeSnapshot = "zaldaren.storyline.agent.v1/getFormatShapeSnapshot";

    public const string SetFloatingTextInput = "zaldaren.storyline.agent.v1/setFloatingTextInput";

    public const string SetShapeAlt = "zaldaren.storyline.agent.v1/setShapeAlt";

    public const string SetLineWeight = "zaldaren.storyline.agent.v1/setLineWeight";

    public const string SetLineColor = "zaldaren.storyline.agent.v1/setLineColor";

    public const string SetFillColor = "zaldaren.storyline.agent.v1/setFillColor";

    /// <summary>
    /// SelectAllSlideObjectsInlineChrome and SelectAll share a leading part but are unrelated
    /// values; the longer string is not derived from the shorter one.
    /// </summary>
    public const string SelectAllSlideObjectsInlineChrome = "zaldaren.storyline.agent.v1/selectAllSlideObjectsInlineChrome";

    public const string GetLineColorPanel = "zaldaren.storyline.agent.v1/getLineColorPanel";

    public const string GetFillColorPanel = "zaldaren.storyline.agent.v1/getFillColorPanel";

    public const string SelectStroke = "zaldaren.storyline.agent.v1/selectStroke";

    public const string SelectArrow = "zaldaren.storyline.agent.v1/selectArrow";

    public const string SelectAll = "zaldaren.storyline.agent.v1/selectAll";

    public const string SelectShape = "zaldaren.storyline.agent.v1/selectShape";

    public const string SetShapeColorInput = "zaldaren.storyline.agent.v1/setShapeColorInput";

    public const string ApplyShapeColor = "zaldaren.storyline.agent.v1/applyShapeColor";

    public const string ApplyColorPreset = "zaldaren.storyline.agent.v1/applyColorPreset";

    public const string ApplyColorTransparent = "zaldaren.storyline.agent.v1/applyColorTransparent";

    /// <summary>
    /// Opening, setting input on, confirming and cancelling the custom color dialog are four
    /// distinct names, each with its own verb first.
    /// </summary>
    public const string OpenCustomColorDialog = "zaldaren.storyline.agent.v1/openCustomColorDialog";

    public const string SetCustomColorInput = "zaldaren.storyline.agent.v1/setCustomColorInput";

    public const string ConfirmCustomColorDialog = "zaldaren.storyline.agent.v1/confirmCustomColorDialog";

    public const string CancelCustomColorDialog = "zaldaren.storyline.agent.v1/cancelCustomColorDialog";

    public const string AssignShapeState = "zaldaren.storyline.agent.v1/assignShapeState";

    public const string OpenShapeAsLink = "zaldaren.storyline.agent.v1/openShapeAsLink";

    public const string SetBorderApplyToAll = "zaldaren.storyline.agent.v1/setBorderApplyToAll";

    public const string SetShadow = "zaldaren.storyline.agent.v1/setShadow";

    public const string SetShapeDisplaySize = "zaldaren.storyline.agent.v1/setShapeDisplaySize";

    public const string SetArrowColorInput = "zaldaren.storyline.agent.v1/setArrowColorInput";

    public const string SetArrowStroke = "zaldaren.storyline.agent.v1/setArrowStroke";

    public const string SetArrowEndLength = "zaldaren.storyline.agent.v1/setArrowEndLength";

    public const string SetShapeEffect = "zaldaren.storyline.agent.v1/setShapeEffect";

    public const string SetShapeGlass = "zaldaren.storyline.agent.v1/setShapeGlass";

    public const string OpenTextOptions = "zaldaren.storyline.agent.v1/openTextOptions";

    public const string CloseTextOptions = "zaldaren.storyline.agent.v1/closeTextOptions";

    /// <summary>
    /// Each get and set pair differs only in its leading verb, as in getTextOptionsTab and
    /// setTextOptionsTab. Everything after the verb must match exactly for the pair to line up.
    /// </summary>
    public const string SetTextOptionsTab = "zaldaren.storyline.agent.v1/setTextOptionsTab";

    public const string GetTextOptionsTab = "zaldaren.storyline.agent.v1/getTextOptionsTab";

    public const string SetTextSizePosition = "zaldaren.storyline.agent.v1/setTextSizePosition";

    public const string GetTextSizePosition = "zaldaren.storyline.agent.v1/getTextSizePosition";

    public const string SetTextAlignment = "zaldaren.storyline.agent.v1/setTextAlignment";

    public const string GetTextAlignment = "zaldaren.storyline.agent.v1/getTextAlignment";

    public const string SetTextVerticalPosition = "zaldaren.storyline.agent.v1/setTextVerticalPosition";

    public const string SetTextMargins = "zaldaren.storyline.agent.v1/setTextMargins";

    public const string SetWordWrap = "zaldaren.storyline.agent.v1/setWordWrap";

    public const string SetResizeAutomaticallyToFit = "zaldaren.storyline.agent.v1/setResizeAutomaticallyToFit";

    public const string SetTextOptionsAutoSizeMode = "zaldaren.storyline.agent.v1/setTextOptionsAutoSizeMode";

    /// <summary>
    /// The layer names read, select, and open or select a parent; GetLayers becomes getLayers, with
    /// the plural kept as written.
    /// </summary>
    public const string GetLayers = "zaldaren.storyline.agent.v1/getLayers";

    public const string SelectLayer = "zaldaren.storyline.agent.v1/selectLayer";

    public const string OpenLayerParentMenu = "zaldaren.storyline.agent.v1/openLayerParentMenu";

    public const string SelectLayerParent = "zaldaren.storyline.agent.v1/selectLayerParent";

    /// <summary>
    /// The four slide menu names differ after the shared SlideMenu part. InvokeSlideMenu and
    /// InvokeSlideMenuPath are separate values, not one name with an option.
    /// </summary>
    public const string GetSlideMenu = "zaldaren.storyline.agent.v1/getSlideMenu";

    public const string InvokeSlideMenu = "zaldaren.storyline.agent.v1/invokeSlideMenu";

    public const string InvokeSlideMenuPath = "zaldaren.storyline.agent.v1/invokeSlideMenuPath";

    public const string CloseSlideMenu = "zaldaren.storyline.agent.v1/closeSlideMenu";

    public const string SelectInsertSlideMasterName = "zaldaren.storyline.agent.v1/selectInsertSlideMasterName";

    public const string OpenInsertSlideMasterMenu = "zaldaren.storyline.agent.v1/openInsertSlideMasterMenu";

    /// <summary>
    /// Guide operations include get, set, create and delete, each a separate value: getGuides,
    /// setGuide, createGuide, deleteGuide. Note the plural only on the getter.
    /// </summary>
    public const string SetTimelineDiagnostics = "zaldaren.storyline.agent.v1/setTimelineDiagnostics";

    public const string GetGuides = "zaldaren.storyline.agent.v1/getGuides";

    public const string SetGuide = "zaldaren.storyline.agent.v1/setGuide";

    public const string CreateGuide = "zaldaren.storyline.agent.v1/createGuide";

    public const string DeleteGuide = "zaldaren.storyline.agent.v1/deleteGuide";

    public const string SetUseAResetPoint = "zaldaren.storyline.agent.v1/setUseAResetPoint";

    public const string GetShapeStates = "zaldaren.storyline.agent.v1/getShapeStates";

    public const string SetEditingState = "zaldaren.storyline.agent.v1/setEditingState";

    public const string DeleteShapeState = "zaldaren.storyline.agent.v1/deleteShapeState";

    public const string AssignAltState = "zaldaren.storyline.agent.v1/assignAltState";

    public const string AssignAltStateCheckState = "zaldaren.storyline.agent.v1/assignAltStateCheckState";

    /// <summary>
    /// The triggers snapshot and the trigger wizard snapshot are separate reads,
    /// getTriggersSnapshot and getTriggerWizardSnapshot.
    /// </summary>
    public const string GetTriggersSnapshot = "zaldaren.storyline.agent.v1/getTriggersSnapshot";

    public const string GetTriggerWizardSnapshot = "zaldaren.storyline.agent.v1/getTriggerWizardSnapshot";

    public const string OpenTriggerWizard = "zaldaren.storyline.agent.v1/openTriggerWizard";

    public const string SetTriggerWizardWhen = "zaldaren.storyline.agent.v1/setTriggerWizardWhen";

    public const string SetTriggerWizardActionType = "zaldaren.storyline.agent.v1/setTriggerWizardActionType";

    public const string SetTriggerAudioFile = "zaldaren.storyline.agent.v1/setTriggerAudioFile";

    public const string SetTriggerWizardTarget = "zaldaren.storyline.agent.v1/setTriggerWizardTarget";

    public const string SetTriggerDesignScopes = "zaldaren.storyline.agent.v1/setTriggerDesignScopes";

    public const string SetTriggerWizardMediaTiming = "zaldaren.storyline.agent.v1/setTriggerWizardMediaTiming";

    /// <summary>
    /// Trailing unit letters keep their case, so SetTriggerLayerTimeMs becomes
    /// setTriggerLayerTimeMs.
    /// </summary>
    public const string SetTriggerLayerTimeMs = "zaldaren.storyline.agent.v1/setTriggerLayerTimeMs";

    public const string CompleteTriggerWizard = "zaldaren.storyline.agent.v1/completeTriggerWizard";

    public const string CancelTriggerWizard = "zaldaren.storyline.agent.v1/cancelTriggerWizard";

    public const string DeleteTrigger = "zaldaren.storyline.agent.v1/deleteTrigger";

    public const string DuplicateTrigger = "zaldaren.storyline.agent.v1/duplicateTrigger";

    public const string SetTriggerGroup = "zaldaren.storyline.agent.v1/setTriggerGroup";

    public const string SelectTrigger = "zaldaren.storyline.agent.v1/selectTrigger";

    /// <summary>
    /// The gallery names cover get, open, close, filter, select and insert. Each is its own value,
    /// so adding another gallery action means adding another constant.
    /// </summary>
    public const string GetGallerySnapshot = "zaldaren.storyline.agent.v1/getGallerySnapshot";

    public const string OpenGallery = "zaldaren.storyline.agent.v1/openGallery";

    public const string CloseGallery = "zaldaren.storyline.agent.v1/closeGallery";

    public const string FilterGalleryByCategory = "zaldaren.storyline.agent.v1/filterGalleryByCategory";

    public const string SelectGalleryTemplate = "zaldaren.storyline.agent.v1/selectGalleryTemplate";

    public const string InsertGalleryTemplate = "zaldaren.storyline.agent.v1/insertGalleryTemplate";

    public const string MoveLayerOrder = "zaldaren.storyline.agent.v1/moveLayerOrder";

    public const string MoveSlideToIndex = "zaldaren.storyline.agent.v1/moveSlideToIndex";

    public const string SetSlideNotes = "zaldaren.storyline.agent.v1/setSlideNotes";

    /// <summary>
    /// SetMasterSlideName and SetSlideMasterName differ only in word order, giving
    /// setMasterSlideName and setSlideMasterName. They are two wire names, not aliases of one.
    /// </summary>
    public const string SetMasterSlideName = "zaldaren.storyline.agent.v1/setMasterSlideName";

    public const string SetSlideMasterName = "zaldaren.storyline.agent.v1/setSlideMasterName";

    public const string OpenSlideMasterMenu = "zaldaren.storyline.agent.v1/openSlideMasterMenu";

    public const string SetSlideMasterKeepExistingLayout = "zaldaren.storyline.agent.v1/setSlideMasterKeepExistingLayout";

    public const string SetSlideMasterOverrideTheme = "zaldaren.storyline.agent.v1/setSlideMasterOverrideTheme";

    public const string ResetSlideMasterLayout = "zaldaren.storyline.agent.v1/resetSlideMasterLayout";

    public const string CaptureEditorPreview = "zaldaren.storyline.agent.v1/captureEditorPreview";

    public const string CaptureEditorScreenshotRegion = "zaldaren.storyline.agent.v1/captureEditorScreenshotRegion";

    /// <summary>
    /// The Shell prefix is part of each value as well, so ShellOpenProject is sent as
    /// shellOpenProject, not openProject.
    /// </summary>
    public const string ShellShowStartView = "zaldaren.storyline.agent.v1/shellShowStartView";

    public const string ShellCloseProject = "zaldaren.storyline.agent.v1/shellCloseProject";

    public const string ShellOpenProject = "zaldaren.storyline.agent.v1/shellOpenProject";

    public const string ShellCreateNewProjectFromTemplate = "zaldaren.storyline.agent.v1/shellCreateNewProjectFromTemplate";

    /// <summary>
    /// Member order has no meaning in a class of constants, so a new entry can go anywhere as long
    /// as its value follows the pattern and is unique.
    /// </summary>
    public const string ShellRefreshBackstage = "zaldaren.storyline.agent.v1/shellRefreshBackstage";
}
