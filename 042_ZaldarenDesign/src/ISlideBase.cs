using System;
namespace Zaldaren.Design;

/// <summary>
/// Contract for anything that lives on the stage as a slide: top-level slides, layers and masters
/// share it, so members here cannot assume one kind.
/// </summary>
public interface ISlideBase : Zaldaren.Timeline.Model.ITimeCollectionItem, 
    Zaldaren.Timeline.Model.ITimeManagerCollectionItem, 
    Zaldaren.Collections.ICollectionItem,
    System.Runtime.Serialization.ISerializable, 
    System.ICloneable, 
    Zaldaren.Runtime.Serialization.IXSerializable, 
    Zaldaren.Runtime.Serialization.IXElementCreator,
    System.Runtime.Serialization.IDeserializationCallback,
    System.IDisposable,
    Zaldaren.Model.IHistoryData,
    Zaldaren.Design.IAssetUser,
    Zaldaren.Model.IAssetConsumer,
    Zaldaren.Model.IAssetConsumerSlide,
    Zaldaren.Windows.Forms.Spelling.IDocument,
    Zaldaren.Drawing.Imaging.IImageContextProvider,
    Zaldaren.Model.IThumbnailSource,
    Zaldaren.Design.IResizeableProvider,
    Zaldaren.Model.IThumbnailFactory,
    Zaldaren.Design.IAccessibleSlide,
    Zaldaren.Design.ErrorList.Issues.IIssueProviders,
    Zaldaren.Player.IPlayerContainer,
    Zaldaren.Player.IPlayerProgress,
    Zaldaren.Timeline.Interfaces.Model.ITimeLayersProvider,
    Zaldaren.Globalization.ITranslationItemsProvider,
    Zaldaren.Design.Triggers.ITriggerBranching,
    Zaldaren.Runtime.Serialization.IDeserializationComplete,
    Zaldaren.Globalization.IDisplayedTranslationNode,
    Zaldaren.Globalization.ITranslationNode,
    Zaldaren.ProjectVisitor.IProjectNode,
    Zaldaren.Model.IFullSizeThumbnailSource,
    Zaldaren.Design.IHasRole,
    Zaldaren.Design.IResetable,
    Zaldaren.Design.ErrorList.Issues.IIssueProvider
{
    /// <summary>
    /// Exposes the slide's own theme colours without going through the inherited lookup that Colors
    /// performs.
    /// </summary>
    Zaldaren.Design.ISlideBasePrivateData SlideBasePrivateData { get; }
    Zaldaren.Design.IBaseLayout Layout { get; set; }

    /// <summary>
    /// The markers on the slide's timeline.
    /// </summary>
    Zaldaren.Timeline.Interfaces.Model.IMarkers Markers { get; }

    System.Drawing.RectangleF ViewPort { get; }

    /// <summary>
    /// True for layers; distinguishes them from top-level slides that share this contract.
    /// </summary>
    bool IsLayer { get; }

    /// <summary>
    /// Gets the scale for this slide to the stage size. This is most useful for layouts and master layouts 
    /// where a relative scale needs to be applied.
    /// </summary>
    float Scale { get; }

    Zaldaren.Design.IAssets Assets { get; }

    Zaldaren.Design.IProject Project { get; }

    Zaldaren.Enums.ThemeColorScheme DefaultColorScheme { get; }

    string DefaultTriggerEvent { get; }

    Zaldaren.Design.Triggers.ITriggerCollection Triggers { get; }

    Zaldaren.Design.IShapeCollection Shapes { get; }

    Zaldaren.Design.ISlideBase ActiveSlide { get; }

    Zaldaren.Design.IAppearance Appearance { get; }

    /// <summary>
    /// Gets the starting location of this slide within a scene.
    /// </summary>
    System.Drawing.Point Location { get; }

    /// <summary>
    /// Settable so that loading and paste can reassign ids; callers should not assume an id stays
    /// fixed for the object's lifetime.
    /// </summary>
    int Id { get; set; }

    string Title { get; }

    /// <summary>
    /// Gets the display rectangle representing the region this slides layout on a layer.
    /// </summary>
    System.Drawing.Rectangle DisplayRectangle { get; }

    /// <summary>
    /// Unscaled size; StageSize is this value multiplied by Scale, so a 960x540 slide at Scale 0.5
    /// has a StageSize of 480x270.
    /// </summary>
    System.Drawing.Size Size { get; set; }

    /// <summary>
    /// Gets the text that corresponds to the spell check context link text.
    /// </summary>
    string SpellingContextLinkText { get; }

    Zaldaren.Drawing.Imaging.IImageContext StageContext { get; }

    /// <summary>
    /// Gets or sets the container for the slides.
    /// </summary>
    Zaldaren.Design.ISlideCollection Slides { get; set; }

    /// <summary>
    /// Gets the level that the slide base is located. This is 0 based. Only slides have a start level of zero. Subslides and layers all have a
    /// start level of 1.
    /// </summary>
    int StartingDepth { get; }

    /// <summary>
    /// Gets the shapes within the slide which are selected. This takes into account if the parent slide is visible so that invisible shapes on a layer are not included.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> SelectedShapes { get; }

    /// <summary>
    /// Gets the highest z-order selected item 
    /// </summary>
    Zaldaren.Design.IShape HighestSelectedShape { get; }

    bool CanHideBackgroundGraphics { get; }

    /// <summary>
    /// Gets a value indicating whether the check mark to reset background graphic is visible.
    /// </summary>
    bool CanResetBackground { get; }

    /// <summary>
    /// Gets the active theme colors for this slide. 
    /// </summary>
    Zaldaren.Drawing.Theme.IThemeColors Colors { get; set; }

    /// <summary>
    /// Gets the default master for this slide type. For example, a slide layer within the project might use
    /// a layer id while a slide within the project might use the base slide master id.
    /// </summary>
    Zaldaren.Design.IMasterSlide DefaultMaster { get; }

    Zaldaren.Drawing.Theme.DrawingTheme DrawingTheme { get; }

    /// <summary>
    /// Gets the length of the slide in milliseconds.
    /// </summary>
    int Duration { get; set; }

    /// <summary>
    /// Gets the theme fonts applied to this slide or the inherited theme fonts from the master,
    /// </summary>
    Zaldaren.Drawing.Theme.IThemeFonts Fonts { get; set; }

    /// <summary>
    /// Gets or sets the internal theme colors applied at the slide level. To change the colors
    /// for the slides, you should use the property <see cref="Colors"/>.
    /// </summary>
    Zaldaren.Drawing.Theme.IThemeColors InternalColors { get; set; }

    /// <summary>
    /// Gets or sets the internal value to represent the color scheme that is applied this slide. 
    /// If the trigger has not been specified, then the default color scheme will be specified.
    /// </summary>
    Zaldaren.Enums.ThemeColorScheme InternalColorScheme { get; set; }

    /// <summary>
    /// True when the transition has not been set on this slide; ResetTransition and
    /// ResetTransitionDuration return it to that state.
    /// </summary>
    bool IsDefaultTransition { get; }

    /// <summary>
    /// Gets or sets the Guid of the layout ap
    /// </summary>
    System.Guid LayoutGuid { get; set; }

    /// <summary>
    /// Gets the id of the slide used for the Lms.
    /// </summary>
    string LmsId { get; }

    string MasterRole { get; }

    Zaldaren.Design.IMasterSlide MasterSlide { get; set; }

    Zaldaren.Design.IResizeCalculator ResizeCalculator { get; }

    Zaldaren.Design.ISlide RootSlide { get; }

    /// <summary>
    /// True between BeginShapePaste and EndShapePaste; handlers can use it to tell pasted shapes
    /// from newly added ones.
    /// </summary>
    bool ShapePasting { get; }

    Zaldaren.Model.Text.TextStyles.ITextStyles TextStyles { get; }

    Zaldaren.Model.Text.TextStyles.ITextStyles NotesTextStyles { get; }

    /// <summary>
    /// Gets the theme colors for this slide or the inherited theme colors from the master.
    /// </summary>
    Zaldaren.Drawing.Theme.IThemeColors ThemeColors { get; }

    /// <summary>
    /// Gets the theme fonts for this slide or the inherited theme fonts from the master.
    /// </summary>
    Zaldaren.Drawing.Theme.IThemeFonts ThemeFonts { get; }

    /// <summary>
    /// Gets whether the background graphics will be rendered for the slide.
    /// </summary>
    bool HideBackgroundGraphics { get; set; }

    /// <summary>
    /// Gets or Sets the ColorScheme value to apply this slide. Null represents the project value.
    /// </summary>
    Zaldaren.Enums.ThemeColorScheme ColorScheme { get; set; }

    Zaldaren.Design.Transitions.ITransition Transition { get; set; }

    System.TimeSpan TransitionDuration { get; set; }

    Zaldaren.Design.IPropertyBag AdditionalProperties { get; }

    System.Guid AssetLibraryAssetGuid { get; }

    Zaldaren.Design.ITheme Theme { get; set; }

    /// <summary>
    /// When name is null or empty.
    /// </summary>
    bool NameIsEmpty { get; }

    /// <summary>
    /// When name is the default for a slide.
    /// </summary>
    bool NameIsDefault { get; }

    Zaldaren.Design.TabOrder.TabOrderShapeSlideContext TabOrderForShapes { get; }

    string DisplayName { get; }

    /// <summary>
    /// True after SuspendThumbnailUpdate until the matching ResumeThumbnailUpdate.
    /// </summary>
    bool ThumbnailUpdateSuspended { get; }

    bool IsScorable { get; }

    /// <summary>
    /// Gets the size for the slide which is based on the size <see cref="System.Size"/> multiplied by the <see cref="Scale"/>.
    /// </summary>
    System.Drawing.SizeF StageSize { get; }

    System.Guid StateAssociationGuid { get; set; }

    System.Collections.Generic.ISet<string> ManifestFeatureNames { get; }

    bool AssetIsDirty(System.Guid assetGuid);

    void UpdateForAsset(System.Guid assetGuid);

    void ConvertRtfTextToDocumentState();

    void AddBlocksToSpellCheck(Zaldaren.Windows.Forms.Spelling.BlockCollection blocks);

    /// <summary>
    /// Called to perform the virtual theme colors changed.
    /// </summary>
    void PerformThemeColorsChanged();

    /// <summary>
    /// Gets the theme fonts without performing any recursive lookups.
    /// </summary>
    /// <returns></returns>
    Zaldaren.Drawing.Theme.IThemeFonts GetFontsCore();

    /// <summary>
    /// Stores colours on this slide only, unlike the Colors setter, which is the path meant for
    /// changing colours.
    /// </summary>
    void SetColorsCore(Zaldaren.Drawing.Theme.IThemeColors value);

    /// <summary>
    /// Stores fonts on this slide only; pairs with GetFontsCore, which reads them without recursive
    /// lookups.
    /// </summary>
    void SetFontsCore(Zaldaren.Drawing.Theme.IThemeFonts value);

    Zaldaren.Model.Text.TextStyles.ITextStyles GetTextStylesCore();

    void UpgradeDrawingTheme();

    /// <summary>
    /// Resets the Transition Duration back to the default value.
    /// </summary>
    void ResetTransitionDuration();

    /// <summary>
    /// Frees cached resources; separate from Dispose, so the slide remains usable afterwards.
    /// </summary>
    void ReleaseResources();

    System.Collections.Generic.List<Zaldaren.Design.Shapes.IPlaceholder> GetPlaceholders(Zaldaren.Enums.PlaceholderType placeHolderType);

    void Reset();

    string GetVariablePropertyPath(System.Guid guid);

    void OnHideBackgroundShapesChanged(Zaldaren.ThreeSixty.Model.EventArgs<bool> e);

    void OnShapeZOrderChanged(Zaldaren.Design.ShapeEventArgs e);

    void OnShapeZOrderChanging(Zaldaren.Design.ShapeEventArgs e);

    void OnShapeRemoving(Zaldaren.Design.ShapeEventArgs e);

    void OnPasted(Zaldaren.ThreeSixty.Model.EventArgs<bool> e);

    void DrawSlideImage(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, bool hideBackgroundGraphics, Zaldaren.Drawing.Imaging.IImageContext imageContext,
        Zaldaren.Drawing.Imaging.PaintState paintState = Zaldaren.Drawing.Imaging.PaintState.Design | Zaldaren.Drawing.Imaging.PaintState.Default, Zaldaren.Translation.ILanguage? language = null);

    string DisplayNameForLanguage(Zaldaren.Translation.ILanguage language);

    /// <summary>
    /// Gets a list of special variable ids that are used within this slide. This excludes any layout or master variables.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.List<System.Guid> SpecialVariableGuids();

    /// <summary>
    /// Gets a list of asset guids that are used within this slide. This excludes any layout or master asset references.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.List<System.Guid> GetAssetGuids();

    /// <summary>
    /// Gets a list of variable ids that are used within this slide. This excludes any layout or master variables.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.List<System.Guid> GetVariableGuids();

    System.Collections.Generic.List<Zaldaren.Design.Triggers.TriggerAction> GetSupportedActions();

    System.Collections.Generic.List<Zaldaren.Design.Triggers.TriggerEvent> GetSupportedEvents();

    /// <summary>
    /// Guids for extra data; each one is passed back to GetExtraDataObject and UpdateExtraData.
    /// </summary>
    System.Collections.Generic.IEnumerable<System.Guid> GetExtraDataGuids(Zaldaren.Design.IProject project);

    object GetExtraDataObject(System.Guid guid);

    void UpdateExtraData(object extraDataObject, System.Guid guid);

    void UpdateVariable(Zaldaren.Design.Triggers.IVariable oldVariable, Zaldaren.Design.Triggers.IVariable newVariable);

    void RenameVariable(Zaldaren.Design.Triggers.IVariable variable, string oldName, string newName);

    System.Collections.Generic.List<System.Guid> GetLayoutGuids(Zaldaren.Design.IProject project);

    void UpdateAsset(System.Guid oldAssetGuid, Zaldaren.Design.IAsset newAsset);

    void NotifyChanged();

    /// <summary>
    /// Clears caches such as the background image to caches such as theme fonts or colors.
    /// </summary>
    void ClearCache();

    void MakeBackgroundDirty();

    bool IsClickableShape(Zaldaren.Design.IShape shape);

    void NotifyNameChanged();

    /// <summary>
    /// Resets all the guids for this slide base (If attached to a project, then also the objects contained in variables, triggers, and timelines)
    /// </summary>
    /// <param name="slide"></param>
    void ResetGuids(Zaldaren.Design.ISlideBase slide);

    /// <summary>
    /// Creates the image representing this slide
    /// </summary>
    /// <param name="maxSize">The maximum size for the image.</param>
    /// <param name="hideBackgroundGraphics">Whether background graphics are represented in the slide image.</param>
    /// <param name="paintState">The paint state to draw the slide image.</param>
    /// <returns></returns>
    System.Drawing.Image GetSlideImage(int maxSize, bool hideBackgroundGraphics = false, Zaldaren.Drawing.Imaging.PaintState paintState = Zaldaren.Drawing.Imaging.PaintState.Design | Zaldaren.Drawing.Imaging.PaintState.Default,
        Zaldaren.Translation.ILanguage? language = null);

    void ResetTransition();

    /// <summary>
    /// Finds the placeholder shape assigned to this slide
    /// </summary>
    /// <param name="placeHolderType"></param>
    /// <returns></returns>
    Zaldaren.Design.Shapes.IPlaceholder GetPlaceholder(Zaldaren.Enums.PlaceholderType placeHolderType);

    /// <summary>
    /// Gets the placeholder type by an additional value
    /// </summary>
    /// <param name="placeHolderType"></param>
    /// <param name="placeHolderSubType"></param>
    /// <returns></returns>
    Zaldaren.Design.Shapes.IPlaceholder GetPlaceholder(Zaldaren.Enums.PlaceholderType placeHolderType, string placeHolderSubType);

    Zaldaren.Design.Shapes.IPlaceholder GetPlaceholder(System.Guid placeHolderGuid);

    /// <summary>
    /// Gets the placeholder at a particular type based on the normalized z-order location. A normalized z-order will change an item starting
    /// at zero. This is used when the placements don't get loaded correctly when reading for example the closing 'End of Course' statement. It might have a 
    /// z-order of 9 but it is the second content placeholder.
    /// </summary>
    /// <param name="placeHolderType"></param>
    /// <returns></returns>
    Zaldaren.Design.Shapes.IPlaceholder GetPlaceholderLegacy(Zaldaren.Enums.PlaceholderType placeHolderType);

    /// <summary>
    /// Thumbnail calls: SuspendThumbnailUpdate and ResumeThumbnailUpdate are meant to be paired,
    /// and the bool on resume asks for an update once suspension ends.
    /// </summary>
    void ClearAllThumbnailProviders();
    void UpdateChildZOrder();
    /// <summary>
    /// The ulong reason is passed through to selection notifications.
    /// </summary>
    void SelectAll(ulong reason);
    void SuspendThumbnailUpdate();
    void ResumeThumbnailUpdate(bool update = false);
    void SetName(string name);
    void ResetAppearance();
    /// <summary>
    /// Both sizes are needed so shapes can be scaled from old to new, for example positions at 1024
    /// wide mapped to 800 wide by a factor of 0.78125.
    /// </summary>
    void Resize(System.Drawing.Size oldSize, System.Drawing.Size newSize);
    void NotifySelectionChanged(Zaldaren.Drawing.Imaging.LayerSelectionEventArgs e);
    void NotifyShapeAdded(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);

    /// <summary>
    /// Shape notifications come in pairs, a "changing/adding/removing" call before the change and a
    /// matching "changed/added/removed" call after it, and should be raised in that order.
    /// </summary>
    void NotifyShapeMoved(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes,
        Zaldaren.Drawing.Imaging.MoveReason moveReason);

    void NotifyShapeMoved(Zaldaren.Design.IShape shape, Zaldaren.Drawing.Imaging.MoveReason moveReason);
    void NotifyShapeZOrderChanged(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);
    void NotifyShapeZOrderChanging(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);
    void NotifyThumbnailChanged();
    void NotifyTimeManagerThumbnailChanged(Zaldaren.Timeline.Interfaces.Model.ITimeManager timeManager);
    void NotifyTriggerChanged(Zaldaren.Design.IShape shape);

    /// <summary>
    /// Notifies the fact the shape has been added.
    /// </summary>
    /// <param name="e"></param>
    void OnShapeAdded(Zaldaren.Design.ShapeEventArgs e);

    /// <summary>
    /// Notifies that the shape is being added to the stage.
    /// </summary>
    /// <param name="e"></param>
    void OnShapeAdding(Zaldaren.Design.ShapeEventArgs e);

    /// <summary>
    /// Notifies that the shape has been removed from the stage.
    /// </summary>
    /// <param name="e"></param>
    void OnShapeRemoved(Zaldaren.Design.ShapeEventArgs e);

    bool IsDragItem(Zaldaren.Design.IShape shape);

    bool IsDropTarget(Zaldaren.Design.IShape shape);

    bool IsVectorShape(Zaldaren.Design.IShape shape, bool defaultIsVector);

    string ExportBackground(Zaldaren.Design.ExportBackgroundEventArgs e);

    Zaldaren.Design.IShape GetShape(System.Guid guid);

    Zaldaren.Design.IShape GetShape(Zaldaren.Enums.PlaceholderType placeHolderType);

    /// <summary>
    /// Provides convenience when a shape can have two formats such as a parent shape and a child shape. For example,
    /// an image and an extranal image.
    /// </summary>
    /// <param name="groupId"></param>
    /// <param name="allowHidden"></param>
    /// <returns></returns>
    System.Collections.Generic.IList<Zaldaren.Design.IShape> GetShapesByGroupId(string groupId, bool allowHidden = true);

    System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> GetShapes(bool includeLayout);

    System.Collections.Generic.IList<Zaldaren.Design.IShape> GetShapes();

    bool GetShapeVisible(Zaldaren.Design.IShape shape);

    System.Collections.Generic.IList<Zaldaren.Timeline.Interfaces.Model.ITimeLayerContext> GetTimeLayerContexts();

    /// <summary>
    /// Gets the time to use for conditional visibility. This should be zero when normal (non scrubbing) visibility occurs.
    /// </summary>
    /// <returns></returns>
    int GetCurrentTimeForOnlyShowObjectsAtPlayhead();

    int GetShapeEndTime(Zaldaren.Design.IShape shape);

    /// <summary>
    /// Initializes the timing settings for a specific shape based on the behaviors of the slide.
    /// </summary>
    /// <param name="shape"></param>
    void InitializeShapeTiming(Zaldaren.Design.IShape shape);

    Zaldaren.Design.IBaseLayout GetLayoutCore(Zaldaren.Design.IProject project);

    System.Collections.Generic.IList<string> GetGroupIds();

    string GetDefaultPlaceholderText(Zaldaren.Enums.PlaceholderType placeHolderType);

    /// <summary>
    /// Raises handler with e; callBack lets the caller run code after the handler has been invoked.
    /// </summary>
    void FireEvent(object sender, System.Delegate handler, System.EventArgs e, System.EventHandler callBack);

    /// <summary>
    /// Searches the trigger base collection for a specific action.
    /// </summary>
    /// <param name="actionName"></param>
    /// <param name="targetGuid"></param>
    /// <returns></returns>
    Zaldaren.Design.Triggers.ITriggerBase FindTriggerByAction(Zaldaren.Design.Triggers.Action actionName, System.Guid targetGuid);

    void DrawBackground(System.Drawing.Graphics g, System.Drawing.RectangleF clipRect, Zaldaren.Drawing.Imaging.IImageContext context,
        Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, Zaldaren.Drawing.Imaging.BitmapPrimitive? ippBitmap = null, Zaldaren.Translation.ILanguage? language = null);

    void DrawBackground(System.Drawing.Graphics g, System.Drawing.RectangleF clipRect, Zaldaren.Drawing.Imaging.IImageContext context,
        Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, bool hideBackgroundGraphics, bool scrubbing, Zaldaren.Drawing.Imaging.BitmapPrimitive? ippBitmap = null, Zaldaren.Translation.ILanguage? language = null);

    Zaldaren.Bridgewater.Player.Actions.bwAction CreatebwActResumeTimeline(string objectRef);

    bool CanPasteText();

    /// <summary>
    /// Clears the thumbnail image so that it will be updated during the next thumbnail background update.
    /// </summary>
    /// <param name="forceUpdate"></param>
    void ClearThumbnail(bool forceUpdate = false);

    Zaldaren.Model.IThumbnail CreateThumbnail(int maxSize, Zaldaren.Drawing.Imaging.PaintState paintState);

    bool CanPaste(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);

    bool CanCopy(Zaldaren.Design.IShape shape);

    bool CanCut(Zaldaren.Design.IShape shape);

    void Invalidate();

    System.Collections.Generic.List<Zaldaren.Design.IShape> GetAvailableShapes();

    /// <summary>
    /// Checks if a particular event is used for a layer.
    /// </summary>
    /// <param name="eventId"></param>
    /// <returns></returns>
    bool SupportsEvent(string eventId);

    void ApplyLayout();

    /// <summary>
    /// Deletes and pastes are bracketed by Begin/End calls; keep them balanced, because
    /// ShapePasting reflects the open paste state.
    /// </summary>
    void NotifyShapeRemoving(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);

    void BeginShapeDelete();

    void EndShapeDelete();

    void BeginShapePaste();

    void EndShapePaste();

    void MakeDirty();

    /// <summary>
    /// The bool tells whether the change affects rendering, so that thumbnails and background
    /// caches need refreshing.
    /// </summary>
    void MakeDirty(bool visualChange);

    System.Collections.Generic.IList<Zaldaren.Design.Triggers.VariableReferenceItem> GetVariablesUsed();

    /// <summary>
    /// Gets a list of all the triggers assigned within this slide.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IEnumerable<Zaldaren.Design.Triggers.ITriggerBase> GetAllTriggers();

    /// <summary>
    /// Dispose the returned object to end the update scope; nesting is expected to balance.
    /// </summary>
    System.IDisposable BeginUpdate();

    void NotifyShapeAdding(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);

    void NotifyShapeRemoved(System.Collections.Generic.IReadOnlyList<Zaldaren.Design.IShape> shapes);

    bool CanDelete(Zaldaren.Design.IShape shape);

    bool CanDelete();

    bool ShapeSupportsFirstLevelAnimation(Zaldaren.Design.IShape shape);

    bool ShouldResumeShape(Zaldaren.Design.IShape shape);

    bool ShouldShowShapeConditionally(Zaldaren.Design.IShape shape, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj);

    string ExportBackgroundCore(Zaldaren.Design.ExportBackgroundEventArgs e);

    void PerformThemeFontsChanged();

    bool IsCombinedResultsSlide();

    System.Collections.Generic.IEnumerable<System.Guid> GetCombinedResultSlideGuids();

    void AddShapesToGroup(System.Collections.Generic.IList<Zaldaren.Design.IShape> shapes, Zaldaren.Design.IShape groupOrGroupedShape);

    event Zaldaren.Design.ShapeMoveEventHandler ShapeMoved;
    event Zaldaren.Design.ShapeEventHandler ShapeAdded;
    event Zaldaren.Design.ShapeEventHandler ShapeRemoved;
    event Zaldaren.Design.ShapeEventHandler TriggerChanged;
    event EventHandler HideBackgroundShapesChanged;
    event EventHandler Invalidated;
    event EventHandler SizeChanged;
    event Zaldaren.Design.ShapeEventHandler ShapeHighlighted;
    event EventHandler TransitionChanged;
}
