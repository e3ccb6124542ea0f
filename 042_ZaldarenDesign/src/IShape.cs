/*
 * Defines an editable slide shape: geometry, parent and child hierarchy, states, appearances,
 * text, alt text, assets, animations, triggers and scoring. It also covers publishing into player
 * stage objects and actions through an IPlayerService. Geometry changes go through settable
 * properties or through SetBounds, SetLocation, rotation and flip methods. Changes are reported
 * through the Notify and On methods and the closing events. Paired calls bracket batched work:
 * SuspendLayout with ResumeLayout, SuspendThumbnailUpdate with ResumeThumbnailUpdate, and
 * OnBeginLivePreview with OnEndLivePreview. BeginUpdating instead returns an IDisposable scope.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reactive;
using System.Reactive.Subjects;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.Ai.AltText;
using Zaldaren.Design;
using Zaldaren.Design.AccessibilityChecker;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Analytics;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.TabOrder;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Model.Text;
using Zaldaren.ProjectVisitor;
using Zaldaren.Design.Ai;
using System;
using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// The inherited interfaces add two serialization paths: runtime ISerializable, and XML through
/// IXSerializable and IXElementCreator. They also add undo history, disposal, timeline membership,
/// asset use, translation, scoring data, issue reporting, and ICloneable cloning beside the typed
/// Clone overloads below.
/// </summary>
public interface IShape : IShapeItem, ICollectionItem, ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable, IHistoryData, ITimeCollectionItem, ITimeManagerCollectionItem, IAssetUser, IAssetConsumer, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider, IIssueProviders, IIssueProvider {
	IShapePrivateData PrivateData { get; }
	IThemeColors ThemeColors { get; }
	ThemeColorScheme ColorScheme { get; }
	IDragDropProperties DragDropProperties { get; }
	bool HasParent { get; }
	bool InternalHidden { get; }
	IGroup TopGroup { get; }
	IHyperlink Hyperlink { get; }

	/// <summary>
	/// Gets the pen alignment in PowerPoint - which is the part of the border that is drawn outside or inside of the shape.
	/// </summary>
	PenAlignment PenAlignment { get; }

	#region Auto Generated

	/// <summary>
	/// Shapes is a settable IShapeCollection, separate in type from the read-only IChildCollection
	/// Children further down. Hierarchy changes are reported through NotifyChildAdded,
	/// NotifyChildRemoved and NotifyChildMoved.
	/// </summary>
	IShapeCollection Shapes {
		get; set;
	}

	/// <summary>
	/// InternalRotation and Rotation are both settable floats, and SetRotation is a third way to
	/// change the angle.
	/// </summary>
	float InternalRotation {
		get; set;
	}

	bool IsLayoutShape {
		get; set;
	}

	bool CanInlineEdit { get; }

	/// <summary>
	/// EditingContextState is settable. EditingContextShape and VisibleContextShape each have a
	/// generic overload constrained to reference types implementing IShape, so a caller can ask for
	/// a typed shape directly.
	/// </summary>
	IShapeStateInfo EditingContextState { get; set; }

	string DisplayName { get; }

	/// <summary>
	/// Left, Top, Right, Bottom, Width and Height are all settable floats, as are Location and
	/// Size, matching RectangleF and SizeF. SetBounds and SetLocation offer the same changes as
	/// method calls.
	/// </summary>
	float Left {
		get; set;
	}

	float Top {
		get; set;
	}

	float Right {
		get; set;
	}

	float Bottom {
		get; set;
	}

	float Width {
		get; set;
	}

	float Height {
		get; set;
	}

	bool IsEditing { get; }

	bool IsPartOfState { get; }

	bool IsDefaultShape { get; }

	float Opacity {
		get; set;
	}

	bool HasLayer { get; }

	ShapeLayer Layer { get; }

	IDialData DialData {
		get;
	}

	/// <summary>
	/// InternalText is read-write and InternalPlainText is read-only. Per-language text is reached
	/// through InternalTextForLanguage, HasTextForLanguage and GetTextForLanguage, whose
	/// DrawingTheme argument defaults to null.
	/// </summary>
	string InternalText {
		get; set;
	}

	string InternalPlainText {
		get;
	}

	/// <summary>
	/// DefaultAnimations and Animations are both read-only IShapeAnimations. Animation support is
	/// queried through the Supports, Has and ByFirstLevel flags further down.
	/// </summary>
	IShapeAnimations DefaultAnimations { get; }

	float Rotation {
		get; set;
	}

	RectangleF LocationInScrollableParent {
		get;
	}

	RectangleF Location {
		get; set;
	}

	SizeF Size {
		get; set;
	}

	/// <summary>
	/// StartTime and Duration are settable ints. Actual start and end times come from methods, with
	/// variants that take an ILanguage.
	/// </summary>
	int StartTime {
		get; set;
	}

	/// <summary>
	/// DesignedSlideSize is an integer Size, unlike the float geometry. Resize takes old then new
	/// integer sizes, while MaintainFontSizes takes SizeF values in the opposite order, new first.
	/// </summary>
	Size DesignedSlideSize {
		get;
	}

	ISlideBase Slide {
		get;
	}

	IProject Project {
		get;
	}

	/// <summary>
	/// TypeName is settable and sits beside TypeNameWithoutId, GetDefaultTypeName, the settable Id,
	/// SetDefaultId and GetId(name).
	/// </summary>
	string TypeName {
		get; set;
	}

	/// <summary>
	/// Several members pair a bool with an object: HasAsset with Asset, HasParent with Parent,
	/// HasLayer with Layer, HasTriggers with Triggers, and HasDragDropProperties with
	/// DragDropProperties. A caller can test presence before reading.
	/// </summary>
	bool HasAsset { get; }

	/// <summary>
	/// Asset is settable. Per-language access goes through GetAssetForLanguage and
	/// HasAssetForLanguage. Updates go through UpdateAsset, which takes the old Guid and the new
	/// asset, and UpdateForAsset, AssetIsDirty and NotifyAssetChanged.
	/// </summary>
	IAsset Asset {
		get; set;
	}

	IAssets Assets { get; }

	Guid SerializedParentGuid {
		get;
	}

	/// <summary>
	/// Parent has a setter and there is also SetParent; both take an IShape.
	/// </summary>
	IShape Parent {
		get; set;
	}

	/// <summary>
	/// Both flip flags are read-only; flipping is done through FlipHorizontal and FlipVertical.
	/// </summary>
	bool FlippedXAxis { get; }

	bool FlippedYAxis { get; }

	bool HasRotatedParent { get; }
	/// <summary>
	/// The Can flags here and further down are all read-only. GetCantCopyReason takes a default
	/// reason string and returns a reason text.
	/// </summary>
	bool CanCopy { get; }
	bool CanCut { get; }
	bool CanDelete { get; }
	
	bool CanScrollView {
		get;
	}

	bool CanRegroup { get; }

	bool CanPublish { get; }

	int LayerIndex { get; }

	ITimeManager TimeParent { get; }

	/// <summary>
	/// Appearance is read-only while InternalAppearance is settable. Other appearances come from
	/// GetAppearance with an AppearanceReason, from a PaintState, or from a key listed by
	/// GetDefaultShapeAppearanceKeys.
	/// </summary>
	IAppearance Appearance { get; }

	IAppearance InternalAppearance { get; set; }

	IShapeAnimations Animations { get; }

	/// <summary>
	/// Placeholder is settable and also has SetPlaceholder. ResetPlaceholderStates and
	/// ResetPlaceholderText restore placeholder content.
	/// </summary>
	IPlaceholder Placeholder { get; set; }

	bool HasTriggers { get; }

	bool LivePreviewing { get; }

	bool ChildSelected { get; }

	bool HasDragDropProperties { get; }

	/// <summary>
	/// Renderer is settable, but renderers can also be obtained per paint layer, paint state or
	/// shape state through the GetRenderer methods.
	/// </summary>
	IShapeRenderer Renderer { get; set; }

	/// <summary>
	/// Gets or sets the rounded corners of the shape.
	/// </summary>
	/// <remarks>
	/// Some shapes (e.g., <see cref="ImageShape"/>) do not support rounded corners,
	/// and will ignore anything set to <see cref="RoundedCorners"/>.
	/// Additionaly, custom rendered vector shapes need to specifically opt into rounded corners,
	/// by overriding this method and calling the dependcy property like so.
	///
	/// <code>
	/// [DefaultRoundedCorners]
	/// public RoundedCorners RoundedCorners {
	///		get { return GetRoundedCornersDialogProperty(); }
	///		set { SetRoundedCornersDialogProperty(value); }
	///	}
	/// </code>
	/// </remarks>
	RoundedCorners RoundedCorners { get; set; }

	bool SupportsRoundedCorners { get; }

	/// <summary>
	/// States is read-only. States are managed through InitialState, ContainsState,
	/// AddStateIfNeeded, CreateShapeStateInstance, ResetToNormalState and ResetToInitialState,
	/// whose invalidate argument defaults to true.
	/// </summary>
	IShapeStates States { get; }

	IShape TopLevelParent { get; }

	string InitialPublishState { get; }

	string InitialState { get; set; }

	ShapeRendererType ShapeRendererType {
		get;
	}

	Type RendererType {
		get;
	}

	bool AutoCheck {
		get;
	}

	string DefaultFontName { get; set; }

	bool IsScored { get; }
	bool IsNonVisual { get; }

	ITriggerCollection Triggers { get; }

	bool IsDragItem { get; }

	/// <summary>
	/// AltText is settable. Overloads read or write it per language or per asset Guid, and AI
	/// provenance is attached through SetAiAltTextData, whose argument defaults to null.
	/// </summary>
	string AltText { get; set; }

	AiAltTextGenerationData AltTextGenerationData { get; }

	Color ColorKey { get; set; }

	int Duration { get; set; }
	bool KeepOnTop { get; }
	bool KeepOnBottom { get; }
	IChildCollection Children { get; }
	/// <summary>
	/// Obsolete without a message, so any use only raises a compiler warning.
	/// </summary>
	[Obsolete]
	Guid PlaceholderGuid { get; set; }
	bool IsInitialized { get; set; }
	string TypeNameWithoutId { get; }
	int Id { get; set; }
	PlaceholderType PlaceholderType {
		get; set;
	}

	IPropertyBag AdditionalProperties { get; }
	bool Adjusted { get; set; }

	/// <summary>
	/// The false argument makes use of this member a compiler warning, not an error.
	/// </summary>
	[Obsolete("This property is no longer used and will be removed before release.", false)]
	string PlaceHolderSubType { get; set; }

	bool Interactive { get; set; }
	bool OwnsChildren { get; }

	bool HasChildren { get; }
	/// <summary>
	/// ZOrder is settable while LayerIndex is read-only. UpdateChildZOrder, KeepOnTop, KeepOnBottom
	/// and TopMost are further z-order members.
	/// </summary>
	int ZOrder { get; set; }
	bool AlwaysResume { get; }

	bool UserPlaceholderLocation {
		get; set;
	}

	bool UsesPlaceholderBounds { get; }

	PointF Origin { get; }
	bool Visible { get; }

	bool LockAspectRatio { get; set; }
	bool DrawAppearance { get; }

	IShape EditShape { get; }
	DialShapeManager DialShapeManager { get; }

	bool ShowInTimeline {
		get; set;
	}

	bool IsAccessible {
		get; set;
	}

	string HotLinkId { get; }
	bool CanFormat { get; }
	bool CanSize { get; }
	bool CanRotate { get; }

	bool CanGroup {
		get;
	}

	bool CanUngroup {
		get;
	}

	bool Pause { get; set; }

	bool ParentSelected { get; }

	bool SupportsStates { get; }

	bool DisplayAnimationsButton { get; }
	bool Transparent { get; set; }
	bool HasFirstLevelAnimations { get; }

	bool CanPublishFirstLevelAnimations(IPlayerService service);

	bool HasEntranceAnimation { get; }
	bool HasExitAnimation { get; }
	bool EntersByFirstLevel { get; }
	bool ExitsByFirstLevel { get; }

	float VisibleWidth {
		get; set;
	}

	float VisibleHeight {
		get; set;
	}

	/// <summary>
	/// Gets the name of the variable that holds Visible.
	/// </summary>
	string VisibleVarName { get; }

	bool UseHandCursor {
		get; set;
	}

	float HitTestLineWidth { get; }

	/// <summary>
	/// Gets the bounding rectangle that is used to optimize drawing.
	/// </summary>
	[Obsolete]
	RectangleF BoundingRectangle { get; }

	bool ImmediateEdit { get; }

	/// <summary>
	/// Gets the asset library asset guid. Will return <see cref="Guid.Empty"/> if the asset was not originally chosen
	/// from the asset library.
	/// </summary>
	Guid AssetLibraryAssetGuid { get; }

	/// <summary>
	/// Gets the plural trigger description for the shape.
	/// </summary>
	string PluralTriggerDescription { get; }

	ShapeGroup ShapeGroup {
		get;
	}

	bool SupportsMotionPathAnimation { get; }

	bool SupportsEmphasisAnimation { get; }

	bool SupportsMergeShapes { get; }

	bool SupportsCultureSpecificMedia { get; }
	bool HasCultureSpecificMedia { get; }

	/// <summary>
	/// Nullable: null is a third value beside true and false, so callers must handle it apart from
	/// false.
	/// </summary>
	bool? IsAccessibleToPublish { get; set; }

	string SpellingLink { get; }

	bool ShowUICues {
		get;
	}

	Size DefaultSize {
		get;
	}

	/// <summary>
	/// TabIndexesToPublish caches tab order for publishing. GetTabIndexForPublish returns an int
	/// index for a given player slide.
	/// </summary>
	TabOrderIndexPublishCache TabIndexesToPublish { get; }

	bool ThumbnailUpdateSuspended { get; }

	RectangleF LocationToAlign { get; set; }

	string CustomName { get; set; }

	bool CanMove { get; }
	bool CanHyperlink { get; }
	bool CanChangeZOrder { get; }
	bool CanChangeShapeType { get; }
	bool CanReference { get; }

	bool SupportsEntranceAnimation { get; }

	bool SupportsExitAnimation { get; }

	bool SupportsEntranceAnimationByFirstLevel { get; }

	bool SupportsExitAnimationByFirstLevel { get; }

	QuickStyleType QuickStyleType {
		get;
	}

	bool TopMost { get; }

	/// <summary>
	/// DefaultForeColor, DefaultFontStyle and DefaultCapitalizationType are settable, but
	/// DefaultFont is read-only. Size is set with SetDefaultFontSize, which takes a scaled size,
	/// and read with GetDefaultFontSize.
	/// </summary>
	ThemeColor DefaultForeColor { get; set; }
	FontStyle DefaultFontStyle { get; set; }
	GdiFont DefaultFont { get; }

	CapitalizationType DefaultCapitalizationType {
		get; set;
	}

	DrawingTheme DrawingTheme { get; }
	IPlayerContainer GetPlayerContainer { get; }

	string MorphKey {
		get; set;
	}

	#endregion

	/// <summary>
	/// Returns a mutable List, so callers can add to the result.
	/// </summary>
	List<TriggerEvent> GetCustomEvents();

	IEnumerable<IClosedCaptionedAudio> GetCaptionableAudio();
	void Center();
	/// <summary>
	/// fill defaults to false when omitted.
	/// </summary>
	void Center(RectangleF bounds, bool fill = false);
	void CenterAt(PointF p);
	void AddSelection(IList<IShape> shapes);
	void OnBeginLivePreview();
	void OnEndLivePreview();
	void SetLocation(RectangleF newLocation);
	T DefaultContextShape<T>() where T : class, IShape;
	IEnumerable<IAsset> GetAssets();
	IAsset GetAssetForLanguage(ILanguage language);
	bool HasAssetForLanguage(ILanguage language);
	/// <summary>
	/// The out flag tells the caller whether the returned alt text overrides the shape's text.
	/// </summary>
	string GetAltText(IPlayerService playerService, out bool altTextOverridesText);
	string GetAltText(Guid assetGuid);

	string GetAltTextForLanguage(ILanguage language);
	string GetAltTextForLanguage(IPlayerService playerService, ILanguage language);
	string GetAltTextForLanguage(ILanguage language, Guid assetGuid);

	/// <summary>
	/// Sets the Alt Text to the value, including AI provenance when provided.
	/// </summary>
	void SetAltText(string altText, Guid assetGuid);

	/// <summary>
	/// Sets the Alt Text to the value for the default language, including AI provenance when provided.
	/// </summary>
	void SetAltText(string altText);
	void SetAiAltTextData(AiAltTextGenerationData aiData = null);
	void SetAltTextForLanguage(ILanguage language, string value);

	int GetTabIndexForPublish(bwSlideBase slide);
	/// <summary>
	/// Publishing builds a player stage object for a slide. AddAnimations and AddMotionPaths then
	/// attach animations and motion paths to an existing stage object.
	/// </summary>
	bwStageObject GetStageObject(IPlayerService service, bwSlideBase slide);
	IList<IShape> GetInlineShapes();
	void NotifyAssetChanged();
	void SetAnimationState(PainterState animationState);
	/// <summary>
	/// Width and height are passed by reference and adjusted in place.
	/// </summary>
	void SnapToGrid(ref float width, ref float height);
	void SetDefaultShapeAppearance();
	void SetDefaultFontSize(float scaledFontSize);
	IDictionary<string, IEnumerable<string>> GetAllStateNames();
	string GetDefaultTypeName();
	string GetTextCore(string text);
	void InlineEdit(IUndoGroup undoGroup = null);
	void InlineEdit(char c, IUndoGroup undoGroup = null);
	void InlineEdit(Action<ITextDocument> action, IUndoGroup undoGroup = null);
	void AddAnimations(IPlayerService service, bwStageObject stageObject);
	void AddMotionPaths(bwStageObject stageObject);
	/// <summary>
	/// Handles is passed by reference and filled or updated in place.
	/// </summary>
	void GetSizeHandles(ref Handles handles);
	RectangleF GetBoundsFromPaintState(PaintState pstate, RectangleF defaultBounds);
	void FlipVertical();
	void Reset();

	void UpdateLocation(RectangleF oldLocation, RectangleF newLocation, BoundsArgs e);
	void ScaleStateShape(float scaleX, float scaleY);
	bool ShouldShowHandles();
	void InitLayout();
	string GetPublishPath();
	void Initialize(ISlideBase slide);
	bwObject GetSlideObjectForStateActions(object context);
	void NotifyMoved();
	string GetRestoreStatePath(IPlayerService service, ITriggerBase trigger, object context);
	DrawingTheme OverrideDrawingTheme(DrawingTheme drawingTheme);
	void SetBounds(float x, float y, float width, float height);
	/// <summary>
	/// BoundsSpecified is the Windows Forms flag set naming which of x, y, width and height to
	/// apply.
	/// </summary>
	void SetBounds(float x, float y, float width, float height, System.Windows.Forms.BoundsSpecified specified);
	void SetBounds(System.Drawing.RectangleF bounds);
	bool ShouldApplyTransparentFill(VectorDataArgs e);
	void SetRotation(float rotation);
	void AddStateIfNeeded(string stateName);

	/// <summary>
	/// Returns a bool, so a caller can tell whether the shape added anything to the data object.
	/// </summary>
	bool AddToClipboardData(System.Windows.Forms.IDataObject data);
	void OnMoving(MoveReason moveReason);
	void OnMoved(MoveReason moveReason);
	void CopyFrom(IShape source);
	void NotifyPainted();
	void NotifyPainting();
	void NotifyTextChanged();
	void MovedBy(IShape focusedShape);
	void OnShapeButtonClicked(ShapeButtonClickEventArgs e);
	/// <summary>
	/// dirtyThumbnail defaults to true.
	/// </summary>
	void InvalidateParent(bool dirtyThumbnail = true);
	int GetDepth();
	void FlipHorizontal();
	IDialData GetDefaultShapeDialData();
	IAppearance GetAppearanceFromPaintState(PaintState pstate);
	IShapeRenderer GetRendererFromPaintState(PaintState paintState);
	IShapeRenderer GetRendererFromShapeState(IShapeStateInfo shapeState, PaintState paintState);
	RectangleF GetBoundsFromVectorData(VectorDataArgs args);
	GraphicsPath GetPath();
	void SetPath(GraphicsPath path);

	void SetParent(IShape parent);
	void AddBlocksToSpellCheck(BlockCollection blocks);
	bool AssetIsDirty(Guid assetGuid);
	void UpdateForAsset(Guid assetGuid);
	void ResetPlaceholderStates(IShapeStateInfo shapeState);
	void ResetPlaceholderText();
	void SetPlaceholder(IPlaceholder placeHolder);
	void PerformThemeColorsChanged();
	void PerformThemeFontsChanged();
	string GetCantCopyReason(string defaultReason);
	IShape GetDefaultShape();
	void AddShowMotionPaths(bwActShow showAction);
	void AddHideMotionPaths(bwActHide hideAction);
	IScrollableControl GetScrollableControl(PaintLayerEventArgs e = null);
	void OnSlideTriggersChanged(EventArgs e);
	ITriggerBase FindTriggerByAction(Triggers.Action actionName, Guid targetGuid);
	void ResetGuids(IShape shape);
	void OnSlideBackgroundChanged(EventArgs e);
	void UpdateAsset(Guid oldAssetGuid, IAsset newAsset);
	void UpdateExtraData(object extraDataObject, Guid guid);
	void Resize(Size oldSize, Size newSize);
	IEnumerable<Guid> GetExtraDataGuids(IProject project);
	object GetExtraDataObject(Guid guid);
	List<Guid> GetAssetGuids();
	/// <summary>
	/// Each takes a DrawingTheme; theme changes are signalled separately through
	/// PerformThemeColorsChanged and PerformThemeFontsChanged.
	/// </summary>
	void HardcodeThemeFonts(DrawingTheme drawingTheme);
	void HardcodeThemeColors(DrawingTheme drawingTheme);
	/// <summary>
	/// RenameVariable, UpdateVariable, GetVariablesUsed and GetVariableGuids cover the shape's
	/// variable references.
	/// </summary>
	void RenameVariable(IVariable variable, string oldName, string newName);
	void PerformLayout();
	void PerformLayout(IShape affectedShape, string affectedProperty);
	void PerformLayout(RectangleF layoutRectangle);
	void UpdateTopBottomShapes();
	void MaintainFontSizes(System.Drawing.SizeF newSize, System.Drawing.SizeF oldSize);
	void Paste(ShapePasteEventArgs e);
	bool SupportsEvent(string eventId);
	void ResetText();
	IAppearance GetAppearance(AppearanceReason reason);
	IList<VariableReferenceItem> GetVariablesUsed();
	IEnumerable<IShape> GetShapeWithStateShapes();
	/// <summary>
	/// Suspends layout until a matching ResumeLayout. ResumeLayout has an overload taking
	/// performLayout explicitly.
	/// </summary>
	void SuspendLayout();
	void ResumeLayout();
	void ResumeLayout(bool performLayout);
	/// <summary>
	/// Pairs with ResumeThumbnailUpdate, whose overload takes updateShape and updateSlide, the
	/// latter defaulting to true. ThumbnailUpdateSuspended reports the current state.
	/// </summary>
	void SuspendThumbnailUpdate();
	void ResumeThumbnailUpdate();
	void PasteWithFormatting(PasteFormatting pasteFormatting, DrawingTheme drawingTheme);
	bool IsPartOfDragOperation(bwStageObject stageObj);
	List<IPlayerShape> GetPlayerShapes(IPlayerService service);
	bool IsDropTarget();
	bool IsDropTarget(bwStageObject stageObj);
	void SelectOnly(ulong reason);
	void SetLocation(PointF location);
	bwEvent GetReleaseEvent();
	void NotifyLocationChanged(RectangleF oldLocation, RectangleF newLocation);
	/// <summary>
	/// Show and hide actions are built as lists of player actions. One hide overload takes the
	/// shape and a context object instead of a relative id.
	/// </summary>
	IList<bwAction> CreateShowActions(IPlayerService service, bwStageObject stageObject, string relativeId);
	IList<bwAction> CreateHideActions(IPlayerService service, IShape shape, bwStageObject stageObj, object context);
	IList<bwAction> CreateHideActions(IPlayerService service, bwStageObject stageObject, string relativeId);
	IList<IShape> GetShapesToUncheck();
	IShape GetShapeFromAdornment(ShapeStateAdornment adornment);
	void ApplyOriginOffset(MetafileEventArgs e);
	string GetId(string name);
	IShapeStateInfo GetDefaultState();
	RectangleF RectangleToStage(RectangleF r);
	IShape VisibleContextShape();
	T VisibleContextShape<T>() where T : class, IShape;
	int GetActualStartTime();
	int GetActualEndTime();
	int GetActualStartTimeForLanguage(ILanguage language);
	int GetActualEndTimeForLanguage(ILanguage language);
	void UpdateSlideSize(Size newSize);
	void ClearCache();
	/// <summary>
	/// Save and restore take the same arguments, including a variables storage context.
	/// GetRestoreStatePath also has a restore-related role.
	/// </summary>
	List<bwAction> GetSaveStateActions(IPlayerService service, bwObject obj, ITriggerBase trigger, object context, object variablesStorageContext);
	List<bwAction> GetRestoreStateActions(IPlayerService service, bwObject obj, ITriggerBase trigger, object context, object variablesStorageContext);
	List<bwAction> GetObjectStateActions(IPlayerService service, bwStageObject stageObj, string stateName, string relativeId);
	List<bwAction> GetObjectToggleStateActions(IPlayerService service, bwStageObject stageObj, string stateName, string relativeId);
	void Delete(DeleteReason reason);
	/// <summary>
	/// Three typed Clone overloads sit beside ICloneable.Clone, taking a target collection or clone
	/// event arguments.
	/// </summary>
	IShape Clone(IShapeCollection shapes);
	IShape Clone(CloneEventArgs e);
	IShape Clone(ShapeCloneEventArgs e);
	void ReportIssues();
	/// <summary>
	/// Overloads add an invalidate flag, or a visual-change flag with a DirtyReason.
	/// </summary>
	void MakeDirty();
	void MakeDirty(bool invalidate);
	void MakeDirty(bool visualChange, DirtyReason reason);
	void CopyTo(List<IShape> list);
	/// <summary>
	/// Returns an IDisposable for a using block. makeDirty and visualChange both default to false.
	/// </summary>
	IDisposable BeginUpdating(bool makeDirty = false, bool visualChange = false);

	[Obsolete]
	void BeginSizeLock();

	[Obsolete]
	void EndSizeLock();

	void ClearThumbnail();
	void UpdateChildZOrder();
	bool ContainsIndirectly(IShape child);

	/// <summary>
	/// Gets a value indicating whether or not the shape should be shown when conditional locations are being
	/// evaluated. A shape should not be shown if it is null relative to this state.
	/// </summary>
	bool ShouldShowConditionally(bwStageObject stageObj);

	/// <summary>
	/// Attempts to find the placeholder with the same Guid.
	/// </summary>
	[Obsolete("Do no use. No longer supported")]
	IPlaceholder FindPlaceholder();

	/// <summary>
	/// Sets the state to null (e.g., Normal) and perform other state specific cleanup.
	/// </summary>
	void ResetToNormalState();

	/// <summary>
	/// Creates an instance of the specified state. The state is not initialized. The caller is responsible for loading and initializing the state.
	/// This is mostly used for state thumbnails.
	/// </summary>
	IShapeState CreateShapeStateInstance(string stateName);

	IShapeState CreateShapeStateInstance(System.Xml.Linq.XElement xelement, IXContext context);

	/// <summary>
	/// Invalidation takes a rectangle, a DirtyReason, or both.
	/// </summary>
	void Invalidate(RectangleF r);
	void Invalidate(DirtyReason reason);
	void Invalidate(RectangleF r, DirtyReason reason);
	void ResetToInitialState(bool invalidate = true);
	/// <summary>
	/// Each child notification has a single-shape overload and a read-only list overload for
	/// batches.
	/// </summary>
	void NotifyChildMoved(IShape child, MoveReason moveReason);
	void NotifyChildMoved(IReadOnlyList<IShape> children, MoveReason moveReason);
	void NotifyChildAdded(IShape child);
	void NotifyChildAdded(IReadOnlyList<IShape> children);
	void NotifyChildRemoved(IShape child);
	void NotifyChildRemoved(IReadOnlyList<IShape> children);

	bool SupportsAction(Triggers.Action action);
	bool SupportsEffect(VisualEffect effect);
	bool SupportsFontStyle(global::Zaldaren.Windows.Forms.Spelling.EditorFontStyle fstyle);
	bool SupportsParagraphStyle(global::Zaldaren.Windows.Forms.Spelling.EditorParagraphStyle pstyle);
	void SpellingLinkClicked(SpellingLinkClickedEventArgs e);
	void ConvertRtfTextToDocumentState();
	void NotifyScoringDataChanged();
	IShapeRenderer GetRenderer(PaintLayerEventArgs e);
	void ResumeThumbnailUpdate(bool updateShape, bool updateSlide = true);
	IShape EditingContextShape();
	T EditingContextShape<T>() where T : class, IShape;
	void Change(bool invalidate = true);
	void NotifyGotFocus();
	void NotifyLostFocus();
	bool GetAnyChildSelectedInHierarchy();
	void ConvertToDial();
	void RemoveDial();
	float GetDefaultFontSize();
	List<Guid> GetVariableGuids();
	void UpdateVariable(IVariable oldVariable, IVariable newVariable);
	IList<object> GetDefaultShapeAppearanceKeys();
	IAppearance GetDefaultShapeAppearance(object key);
	bool ContainsState(string stateName);
	/// <summary>
	/// includeText defaults to true; SetPainterState applies a PainterState back.
	/// </summary>
	PainterState GetPainterState(bool includeText = true);
	void SetPainterState(PainterState pstate);

	/// <summary>
	/// Marked obsolete with a message but without the error flag, so use only warns.
	/// </summary>
	[Obsolete("Do not use. PerformLayout will now automatically update.")]
	T TopLevelShape<T>() where T : class, IShape;
	string GetGroupId();
	ITextFormatter GetTextFormatter(EditEventArgs e);
	void AddHistory(string actionName);
	bool UpgradeAutofit();
	void DowngradeAutofit();
	void ScaleText(float scale);
	void SetDefaultId(int id);
	string InternalTextForLanguage(ILanguage language);
	string GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme = null);
	bool HasTextForLanguage(ILanguage language);
	IMotionPath GetDefaultMotionPath();
	void OnDeserializationComplete(object sender);
	bool ValidateInternalState();
	bool RoundedCornersIsDefault();
	void ResetRoundedCorners();
	void SetLocalizableTranslationUnits(LocalizationAnalytics.LocalizableTranslationUnits units);
	IDictionary<string, object> CreateAnalyticsProperties();

	/// <summary>
	/// Change notifications are raised as events. AppearanceChanged and Restored use their own
	/// handler types.
	/// </summary>
	event EventHandler Moved;
	event EventHandler Rotated;
	event EventHandler LocationChanged;
	event EventHandler TextChanged;
	event AppearanceChangeEventHandler AppearanceChanged;
	event EventHandler SizeChanged;
	event EventHandler NameChanged;
	event ShapeRestoredEventHandler Restored;
}
