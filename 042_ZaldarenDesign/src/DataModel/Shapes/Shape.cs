/*
 * Implements the shared base of every drawing shape, whose flags, renderer, scoring, dial and text
 * scale data live in a generic ShapeModel held by Model. Renderer access is redirected to the
 * shape currently being edited (a state's shape, for instance), and renderer swaps go through the
 * undo manager. Copying a painter state across shapes rebuilds the state list while keeping
 * per-state text. Asset, variable and consumer-naming members walk states, appearance and
 * triggers. Placeholder lookup climbs through state owners and parents, and it feeds the chains
 * that resolve default font name, size, style, capitalization, theme and fore color.
 */
namespace Zaldaren.Design.DataModel.Shapes
{
    using Zaldaren.Collections;
    using Zaldaren.Design.Ai;
    using Zaldaren.Design.Animations;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Controls.Dials;
    using Zaldaren.Design.Shapes.Layout;
    using Zaldaren.Design.TabOrder;
    using Zaldaren.Design.Triggers;
	using Zaldaren.Drawing;
	using Zaldaren.Globalization;
	using Zaldaren.Model;
    using Zaldaren.Timeline.DataModel.Model;
    using Zaldaren.Timeline.Model;
    using Zaldaren.Video;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Windows.Forms;
	using Zaldaren.DataModel;
	using Zaldaren.DataModel.Collections;
	using Zaldaren.DataModel.Design.Renderers.Shapes;
	using Zaldaren.DataModel.Design.Shapes;
	using Zaldaren.DataModel.Enums;
	using Zaldaren.DataModel.SimpleTypes;
	using Zaldaren.Design.DataModel.Animations;
	using Zaldaren.Design.DataModel.Renderers.Shapes;
	using Zaldaren.Design.DataModel.Triggers;
	using Zaldaren.Design.Properties;
	using Zaldaren.Design.Shapes.Controls;
	using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
	using Zaldaren.Drawing.Imaging;
	using Zaldaren.Drawing.Text;
	using Zaldaren.Undo;
	using Zaldaren.Utility;
	using ShapeAnimations = Zaldaren.Design.DataModel.Animations.ShapeAnimations;


	/// <summary>
    /// Abstract drawing shape implementors should derived directly from this class
    /// </summary>
    /// <typeparam name="TModel">The type of the model.</typeparam>
    [Serializable]
    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape,
        Zaldaren.Model.IShapeItem,
        Zaldaren.Collections.ICollectionItem,
        System.Runtime.Serialization.ISerializable,
        System.ICloneable,
        Zaldaren.Runtime.Serialization.IXSerializable,
        Zaldaren.Runtime.Serialization.IXElementCreator,
        System.Runtime.Serialization.IDeserializationCallback,
        System.IDisposable,
        Zaldaren.Model.IHistoryData,
        Zaldaren.Timeline.Model.ITimeCollectionItem,
        Zaldaren.Timeline.Model.ITimeManagerCollectionItem,
        IAssetUser,
        Zaldaren.Model.IAssetConsumer,
        Zaldaren.Globalization.ITranslationItemsProvider,
        IScoringDataProvider,
        IManifestFeatureData,
        Zaldaren.Design.Ai.IAiSubInputProvider,
        Zaldaren.Design.ErrorList.Issues.IIssueProviders,
        Zaldaren.Design.Accessibility.IAccessibilityIssueProviderSource,
        Zaldaren.Design.ErrorList.Issues.IIssueProvider,
        Zaldaren.Timeline.Interfaces.Model.ITime,
        Zaldaren.Timeline.Interfaces.Model.ITimeManager,
        IAssetReferenceDataSource,
        IAppearanceCallback,
        Zaldaren.Player.IPlayerShape,
        Zaldaren.Design.Triggers.ITriggerProvider,
        Zaldaren.Design.Shapes.Layout.IArrangedElement,
        Zaldaren.Design.Triggers.ITrigger,
        IResizeable,
        IResizeableProvider,
        IShapeStateInfo,
        IClipboardProjectDataProvider,
        IAccessibleShape,
        IShapePrivateData,
        Zaldaren.Model.IThumbnailFactory,
        Zaldaren.Model.IThumbnailSource,
        Zaldaren.Runtime.Serialization.IDeserializationComplete,
        Zaldaren.Design.Triggers.ITriggerBranching,
        Zaldaren.Design.Triggers.IVariableUser,
        Zaldaren.Globalization.ITranslationNode,
        Zaldaren.Design.Ai.IAiSubInput
		where TModel : ShapeModel, new()
	{
        protected internal const float DefaultBaseFontSize = 12f;
        private const float DefaultTitleFontSize = 24f;
        private const float DefaultSubtitleFontSize = 18f;
        private const float DefaultBodyFontSize = 14f;
        private const string ResumeVariableName = "_resume";
        protected const float IMAGERENDER_UPSCALE_FACTOR = 2f;

        private IShapeRenderer renderer;
        private ShapeScoringData scoringdata;
        private DialData dialData;
        private DialShapeManager dialShapeManager;
        private GdiFont defaultfont;
        private IHistoryState livestate;
        private int livepreviewcount;
        private int locksizecount;
        private DragDropProperties dragDropProperties;
        private ShapeAnimations animations;
        private Zaldaren.Design.DataModel.Triggers.TriggerCollection _triggers;
        private Hyperlink hyperlink;
        private ShapeAppearance _appearance;
        [Zaldaren.Runtime.Serialization.SerializationTestIgnore]
        private IShapeStateInfo editingcontextstate;
        private ShapeStates _shapestates;
        private AssetReference assetReference;
        private IShapeCollection shapes;
        private IPlaceholder placeholder;
        private TabOrderIndexPublishCache tabIndexesToPubilsh;
        private int cachedExitDuration;
        private bool inheritedopacitycheck;
        private bool inheritedcolorkeycheck;
        private ShapeLayer layer;
        private bool updatinglocation;
        private Guid updateLocationUndoGroupGuid;
        private Guid updateLocationUndoRedoTokenId;
        private bool inheritedrotationcheck;
        private bool adjusted;
        private PropertyBag propertyBag;
        internal IShape parent;
        private ChildCollection children;
        [Zaldaren.Runtime.Serialization.SerializationTestIgnore]
        private bool thumbnailchangedcalled;
        private int thumbnailupdatecount;
        private int layoutsuspendcount;
        private ShapePadding _padding;
        private bool performinglayout;
        private LayoutEngineEventArgs cachedLayoutEventArgs;
        private bool isLegacy;
        private Zaldaren.Timeline.Interfaces.Model.ITimeManager cachedTimeParent;
        private Zaldaren.Timeline.Interfaces.Model.ITimeManager cachedRootTimeParent;
        [Zaldaren.Runtime.Serialization.SerializationTestIgnore]
        internal int thumbnailversion;
        internal ThumbnailProvider _thumbnail;

        public abstract string PluralTriggerDescription { get; }

        protected abstract override string DefaultTypeName { get; }

        public virtual bool CanDelete
        {
            get
            {
                // Starts from the parent, not this shape. Deletion is refused as soon as any
                // ancestor has a placeholder that is not empty. A null placeholder yields null
                // from the ?. chain, which is not equal to false, so that ancestor is skipped.
                IShape ps = this.Parent;
                while (ps != null)
                {
                    if (ps.Placeholder?.IsEmpty == false)
                        return false;
                    ps = ps.Parent;
                }
                return true;
            }
        }

        protected bool GetState(int flag)
        {
            // Tests the bits of Model.State. With State 6 and flag 4, 6 & 4 = 4, so the result is
            // true. A multi-bit flag counts as set when any one of its bits is set.
            return (Model.State & flag) != 0;
        }

        protected bool GetState(ShapeStateFlags flag)
        {
            return (Model.State & (int)flag) != 0;
        }

        protected void SetState(int flag, bool value)
        {
            // Sets the bits with OR and clears them with AND NOT. With State 6, flag 2 and false,
            // 6 & ~2 = 4. Other bits are left untouched.
            Model.State = value ? Model.State | flag : Model.State & ~flag;
        }

        protected void SetState(ShapeStateFlags flag, bool value)
        {
            SetState((int)flag, value);
        }



        private IShapeRenderer InternalRenderer
        {
            get
            {
                // Creates the renderer through CreateRendererInstance on first read and caches it
                // in the field. Later reads reuse it until the field is nulled again.
                return renderer ?? (renderer = CreateRendererInstance());

            }
            set
            {
                    // The lambda puts a given renderer back and keeps Model.Renderer in step with
                    // it. A null renderer clears the model entry. A model-backed renderer replaces
                    // the model's renderer children with a deep clone (Clone(true)) of its
                    // element, then nulls the field so the next read builds a fresh instance. Any
                    // other renderer is kept in the field and the model is left alone. The layer
                    // path and cache are then dropped and the shape marked dirty, so the old
                    // drawing is not reused.
                    UndoExtensions.RegisterUndo(this, oldValue =>
                    {
                        this.renderer = oldValue;
                        if(this.renderer == null)
                        {
                            Model.Renderer = null;

                        }
                        else
                        {
                            IModelElementProvider em = oldValue as IModelElementProvider;
                            if (em != null)
                            {
                                Model.Renderer.RemoveAllChildren();
                                Model.Renderer.Append(em.Model.Clone(true));
                                this.renderer = null;

                            }

                        }
                        ClearLayerPath();
                        MakeDirty(true);
                    }, () => this.renderer, value, Resources.FormatPicture);

            }
        }

        public IShapeRenderer GetRendererFromPaintState(PaintState paintState)
        {
            // Uses a bit test. If the paint state includes DrawToLayer or PreviewInsert (for
            // example DrawToLayer alone), this shape's own renderer is used and the
            // editing-context redirection in Renderer is bypassed. Otherwise Renderer is used.
            return (paintState & (PaintState.DrawToLayer | PaintState.PreviewInsert)) > 0 ? InternalRenderer : Renderer;
        }

        public virtual IShapeRenderer GetRendererFromShapeState(IShapeStateInfo shapeState, PaintState paintState)
        {
            // The base version ignores shapeState and decides from the paint state only.
            return GetRendererFromPaintState(paintState);
        }

        public virtual IShapeRenderer Renderer
        {
            get
            {
                // When another shape is the editing context, reads go to that shape's renderer, so
                // the visible and edited shape share one renderer.
                IShape currentShape = EditingContextShape();
                if (currentShape != this)
                    return currentShape.Renderer;
                return InternalRenderer;
            }
            set
            {
                IShape currentShape = EditingContextShape();
                // Writes are redirected the same way as reads, so the renderer change lands on the
                // shape being edited.
                if (currentShape != this)
                {
                    currentShape.Renderer = value;
                    return;
                }
                // Comparing first avoids registering an undo step and dirtying the layer when the
                // same renderer is assigned again.
                if (InternalRenderer != value)
                    InternalRenderer = value;
            }
        }

        public RoundedCorners RoundedCorners { get; set; }

        public bool SupportsRoundedCorners
        {
            // Rounded corners are not supported at this level: the flag is false, the check always
            // reports default, and reset does nothing.
            get { return false; }
        }

        public bool RoundedCornersIsDefault()
        {
            return true;
        }

        public void ResetRoundedCorners()
        {
        }

        private void ClearLayerPath()
        {
            // Does nothing when the shape has no layer. Otherwise it clears both the layer's path
            // and its cache.
            Layer?.SetPath(null);
            Layer?.ClearCache();
        }

        public IShapeRenderer GetRenderer(PaintLayerEventArgs e)
        {
            // Only a state-tagged paint that draws to a layer takes this shape's own renderer.
            // Every other paint goes through the editing-context-aware Renderer.
            if(e.Tag is IShapeState)
                if( e.Contains(PaintState.DrawToLayer))
                    return InternalRenderer;

            return this.Renderer;
        }

        private bool ShouldSerializeRenderer()
        {
            // Serializes the renderer only once it has been created or assigned, following the
            // ShouldSerialize naming convention used by component model serialization.
            return this.renderer != null;
        }

        public virtual ShapeRendererType ShapeRendererType
        {
            get
            {
                // The base returns None, so RendererType stays null unless a derived shape
                // overrides this.
                return ShapeRendererType.None;
            }
        }

        public virtual System.Type RendererType
        {
            get
            {
                // Maps a non-None renderer kind to its concrete type through the factory.
                if (ShapeRendererType != ShapeRendererType.None)
                    return ShapeRendererFactory.TypeFromShapeRendererType(ShapeRendererType);
                return null;
            }
        }

        public IScoringData GetScoringDataInstance()
        {
            // Lazily wraps Model.ScoringData and caches the wrapper for later calls.
            return scoringdata ?? (scoringdata = new ShapeScoringData(this, Model.ScoringData));
        }

        public bool HasScoringData
        {
            get
            {
                // Answers from the model element rather than from the cached wrapper.
                return Model.HasElement<ShapeScoringDataModel>();
            }
        }

        private bool ShouldSerializeScoringData()
        {
            return HasScoringData;
        }

        public void NotifyScoringDataChanged()
        {
            // Raises the virtual hook. The base hook is empty, so only derived shapes react.
            OnScoringDataChanged(EventArgs.Empty);
        }

        protected virtual void OnScoringDataChanged(EventArgs e)
        {

        }

        public virtual PainterState GetPainterState(bool includeText = true)
        {
            // Captures this shape's painter state, with or without text as requested.
            return new PainterState(this, includeText);
        }

        public void SetAnimationState(PainterState animationState)
        {
            Animations.SetAnimationState(animationState);
        }

        public virtual void SetPainterState(PainterState pstate)
        {
            // The whole copy is one undo group, and the state changes run inside a batch operation
            // on the project. First, the text of each state whose default shape is a text box is
            // saved when it differs from this shape's own text. A shape with no states but with
            // text saves it under "Normal". Next, the old states are set aside and the list is
            // cleared. Then appearance, opacity and color key are copied from the source, and the
            // states are rebuilt from the source's states. Saved texts are put back at the end.
            using (UndoManager.BeginUndoGrouping(Resources.ApplyObjectFormatTransactionName, null))
            {
                using (new BatchOperation(@"SetPaintState.States",Project))
                {
                    Dictionary<string, string> texts = new Dictionary<string, string>();
                    foreach (IShapeState state in States)
                    {
                        if (state.DefaultShape is ITextBoxBase)
                        {
                            string text = ((IShape)state.DefaultShape).InternalText;

                            if (text != this.InternalText)
                                texts[state.Name] = text;
                        }
                    }
                    if (States.Count == 0 && !string.IsNullOrEmpty(InternalText))
                        texts["Normal"] = InternalText;



                    var oldstates = new List<IShapeState>(States);
                    States.Clear();

                    this.InternalAppearance.CopyFrom(pstate.Appearance);
                    this.Opacity = pstate.Opacity;
                    this.ColorKey = pstate.ColorKey;


                    // When the source has states but this shape cannot hold them, the source's
                    // default-state shape supplies the look instead of the source itself.
                    if (pstate.Shape.HasStates && !this.SupportsStates)
                    {
                        IShapeStateInfo default_state = pstate.Shape.GetDefaultState();
                        if (default_state != null)
                        {
                            IShape default_shape = default_state.ShapeOnState;
                            if (default_shape != null)
                            {
                                this.InternalAppearance.CopyFrom(default_shape.Appearance);
                                this.Opacity = default_shape.Opacity;
                                this.ColorKey = default_shape.ColorKey;
                            }
                        }
                    }
                    if (this.SupportsStates)
                    {
                        for (int x = 0; x < pstate.Shape.States.Count; x++)
                        {
                            IShapeState state = pstate.Shape.States[x];
                            // States was cleared above, so this only finds a name already added
                            // earlier in this loop. For example, a second source state named
                            // "Hover" replaces the first.
                            if (this.States.Contains(state.Name))
                                this.States.Remove(this.States[state.Name]);
                            bool createasnondefaultstate = false;
                            // Reuses an old state object whose name matches case-insensitively. A
                            // state that is created new is reset to default and, when it is not
                            // the default, marked as non-default before copying.
                            IShapeState newstate = oldstates.Find(s => string.Compare(s.Name, state.Name, StringComparison.CurrentCultureIgnoreCase) == 0);
                            if (newstate == null)
                            {
                                newstate = this.States.Add(state.Name);
                                newstate.ResetDefault();
                                createasnondefaultstate = !newstate.IsDefault;
                            }
                            else
                                States.Add(newstate);
                            newstate.CopyFromState(state, createasnondefaultstate);
                        }

                        // Make sure we didnt miss any
                        foreach (IShapeState oldstate in oldstates)
                        {
                            if (!this.States.Contains(oldstate.Name))
                            {
                                States.Add(oldstate);
                                if (oldstate.IsDefault)
                                {
                                    IShape oldstatedefaultshape = oldstate.DefaultShape;
                                    if (oldstatedefaultshape != null)
                                    {
                                        oldstatedefaultshape.InternalAppearance.CopyFrom(InternalAppearance);
                                    }
                                }

                            }
                        }

                        foreach (IShapeState ns in this.States)
                        {
                            // textString stays empty when no text was saved under this state's
                            // name. It is written to the text box only when the painter state
                            // includes text, and then the text box copies formatting from the
                            // source state's default shape.
                            var textString = string.Empty;
                            if (ns.DefaultShape is ITextBoxBase defautlShape)
                            {
                                if (texts.ContainsKey(ns.Name))
                                    textString = texts[ns.Name];
                                IShapeState oldstate = pstate.Shape.States[ns.Name];
                                if (oldstate != null)
                                {
                                    IShape oldshape = oldstate.DefaultShape;
                                    if (oldshape != null)
                                    {
                                        if (pstate.IncludeText)
                                            defautlShape.InternalText = textString;
                                        defautlShape.SetPainterState(oldshape, GetPainterStateText(defautlShape), pstate.IncludeText);
                                    }
                                }
                            }
                            ns.ClearThumbnail();
                        }
                    }
                }

                // After rebuilding, the editing context goes to the default state when there are
                // states, or else to this shape. The slide thumbnail is also cleared.
                this.ClearThumbnail();
                if (HasStates)
                    EditingContextState = States.Default as IShapeStateInfo;
                else
                    EditingContextState = this;
                Slide.ClearThumbnail(true);
            }
        }

        private string GetPainterStateText(ITextBoxBase newShape)
        {
            // Picks the text in this order: the target shape's own text if it has any; otherwise
            // this shape's InternalText when EditText has no plain text; otherwise EditText.
            if (!string.IsNullOrEmpty(((IShape)newShape).InternalText))
                return ((IShape)newShape).InternalText;
            if (string.IsNullOrEmpty(TextEditor.GetPlainText(EditText)))
                return InternalText;


            return EditText;

        }

        private string RestoreStateKeyBase
        {
            get
            {
                // Joins the unique key of the slide's Guid and the shape's Guid with "_".
                // VisibleVarName adds "_showing" to that base.
                return CommonUtils.GetUniqueKey(this.Slide.Guid) + "_" + CommonUtils.GetUniqueKey(this.Guid);
            }
        }

        public string VisibleVarName
        {
            get
            {
                return RestoreStateKeyBase + "_showing";
            }
        }

        public IDialData DialData
        {
            get
            {
                // Lazily wraps Model.DialData and caches the wrapper.
                return dialData ?? (dialData = new DialData(this, Model.DialData));
            }
        }

        public DialShapeManager DialShapeManager
        {
            get
            {
                // Built on first use from a wrapper around this shape and the shape's undo
                // manager.
                return dialShapeManager ?? (dialShapeManager = new DialShapeManager(new DialConvertibleShapeWrapper(this), UndoManager));
            }
        }

        public IDialData GetDefaultShapeDialData()
        {
            // A shape that lives inside a state uses the dial data of the shape that owns the
            // state.
            if (!IsStateShape)
                return DialData;
            return (Slide as IShapeState).Shape.DialData;
        }

        public void ConvertToDial()
        {
            using (UndoManager.BeginUndoGrouping(Resources.ConvertToDial, null))
            {
                // Marks the shape as a standard dial inside one undo group.
                DialData.DialType = DialType.Standard;
            }
        }

        public void RemoveDial()
        {
            using (UndoManager.BeginUndoGrouping(Resources.RemoveDial, null))
            {
                // If the dial data was never created, reading DialData creates it and its type is
                // set to None. Otherwise the existing data is reset to defaults inside a nested
                // undo group.
                if (dialData == null)
                {
                    DialData.DialType = DialType.None;
                }
                else
                {
                    using (UndoManager.BeginUndoGrouping(Resources.RemoveDial, null))
                    {
                        DialData.ResetToDefaults();
                    }
                }
            }
        }

        public IEnumerable<IShape> GetShapeWithStateShapes()
        {
            // Yields this shape first. It then goes depth-first through each state's shapes,
            // including their own state shapes, in state order.
            yield return this;

            foreach(IShapeState state in States)
            {
                foreach (IShape childshape in state.Shapes)
                {
                    foreach (IShape shape in childshape.GetShapeWithStateShapes())
                        yield return shape;
                }
            }
        }

        public virtual QuickStyleType QuickStyleType
        {
            get
            {
                return QuickStyleType.Shape;
            }
        }

        public virtual ShapeGroup ShapeGroup
        {
            get { return ShapeGroup.None; }
        }

        public virtual bool ShowUICues
        {
            get { return false; }
        }

        public virtual ITextFormatter GetTextFormatter(EditEventArgs e)
        {
            return null;
        }
        /// <summary>
        /// Generates the list of variables used by this shape
        /// </summary>

        public virtual IList<VariableReferenceItem> GetVariablesUsed()
        {
            // Combines the variables used by triggers, by every state and, when the shape is a
            // dial, by the dial. The dial entry is described with the shape's display name.
            List<VariableReferenceItem> list = new List<VariableReferenceItem>(Triggers.GetVariablesUsed());

            if (HasStates)
            {
                foreach (IShapeState state in States)
                    list.AddRange(state.GetVariablesUsed());
            }

            if (this.DialData.DialType != DialType.None)
                list.Add(new VariableReferenceItem(DialData.Variable.Guid, Guid, string.Format(Resources.DialVariableReferenceString, DisplayName), this));

            return list;
        }

        bool IVariableUser.CanDelete(IVariable var, out string deleteMessage)
        {
            // The message is formatted before the check. Deletion is allowed when the shape is not
            // a dial, or when the variable is not the dial's variable.
            deleteMessage = string.Format(Resources.CantDeleteDialVariableWhileInUse, var.Name, Name, Slide.Name);
            if (DialData.DialType == DialType.None)
                return true;
            return var.Guid != DialData.Variable.Guid;
        }

        public virtual bool AssetIsDirty(Guid assetGuid)
        {
            // The base reports no dirty asset, and UpdateForAsset below does nothing. Derived
            // shapes override both.
            return false;
        }

        public virtual void UpdateForAsset(Guid assetGuid)
        {
        }

        public virtual void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            // Swaps this shape's own asset only when it matches the old one. The replacement is
            // then passed on to states, appearance (when it uses assets) and triggers.
            if (AssetGuid == replacementAssetInfo.OldAsset.Guid)
                this.Asset = replacementAssetInfo.NewAsset;

            States?.ReplaceAsset(replacementAssetInfo);
            (InternalAppearance as IAssetUser)?.ReplaceAsset(replacementAssetInfo);
            Triggers?.ReplaceAsset(replacementAssetInfo);
        }

        protected virtual void AddAssetReference(IAssetUsageCalculator calculator, Guid assetGuid)
        {
            calculator.AddReference(this, assetGuid);
        }

        public virtual void AddAssetReference(IAssetUsageCalculator calculator)
        {
            // Counts references in states, appearance and triggers, then this shape's own asset
            // through the protected overload that derived shapes may override.
            States.AddAssetReference(calculator);
            (InternalAppearance as IAssetUser)?.AddAssetReference(calculator);
            Triggers?.AddAssetReference(calculator);
            AddAssetReference(calculator, AssetGuid);
        }

        public virtual Guid AssetLibraryAssetGuid
        {
            get
            {
                // Prefers this shape's own asset. With no asset (Guid.Empty), it falls back to the
                // appearance's asset.
                if (this.AssetGuid != Guid.Empty)
                    return this.AssetGuid;
                return Appearance.AssetLibraryAssetGuid;
            }
        }

        public string ConsumerName
        {
            get
            {
                // Builds a " > "-separated location path. A shape inside a state gives the owning
                // shape's layer name (or the base layer name), the owning shape's name, and the
                // state name. A shape on a sub-slide or on a 360-degree media backing slide gives
                // that slide's name and then the shape name. Any other shape gives the base layer
                // name and then the shape name.
                StringBuilder sb = new StringBuilder();
                if(Slide is IShapeState state)
                {
                    sb.Append(state.Shape.Slide is ISubSlide subSlide ? subSlide.DisplayName : Resources.BaseLayerMediaLibraryConsumerName);
                    sb.Append(" > ");
                    sb.Append(state.Shape.DisplayName);
                    sb.Append(" > ");
                    sb.Append(state.ConsumerSlideName);
                    return sb.ToString();
                }
                else if(Slide is ISubSlide subSlide)
                {
                    sb.Append(subSlide.ConsumerSlideName);
                    sb.Append(" > ");
                    sb.Append(DisplayName);
                    return sb.ToString();
                }
                else if (Slide is IThreeSixtyDegreeMediaBackingSlide backingSlide)
                {
                    sb.Append(backingSlide.DisplayName);
                    sb.Append(" > ");
                    sb.Append(DisplayName);
                    return sb.ToString();
                }        

                sb.Append(Resources.BaseLayerMediaLibraryConsumerName);
                sb.Append(" > ");
                sb.Append(DisplayName);
                return sb.ToString();
            }
        }

        public IndexPath IndexPath
        {
            get
            {
                // Appends Index to the slide's index path, or to an empty path when there is no
                // slide. A slide path [2,0] and Index 3 give [2,0,3].
                return (Slide?.IndexPath ?? IndexPath.Empty).IndexPathByAddingIndex(Index);
            }
        }

        public IAssetConsumerSlide ConsumerSlide
        {
            get
            {
                // Reports the root slide, so shapes inside states or sub-slides are credited to
                // the top slide.
                return Slide.RootSlide;
            }
        }

        public bool IsContainedWithinScene(object scene)
        {
            // Compares the scene of the root slide by reference.
            return ((IShapeContainer)Slide.RootSlide).Scene == scene;
        }

        public bool IsContainedWithinSlide(object slide)
        {
            // Two locations match when they share the same root slide, so sub-slides of one slide
            // count as the same slide.
            return (Slide.RootSlide == (slide as ISlideBase).RootSlide);
        }

        void IAssetConsumer.Navigate()
        {
            // Shows this shape in the project navigator.
            ProjectNavigator.ShowShape(this, true);
        }

        public override string GetAbsoluteKey(object context)
        {
            // jump first to the slide
            StringBuilder sb = new StringBuilder();
            // The key starts with the slide key and a ".". Each ancestor, going outward, is
            // inserted at the same position, so the outermost ancestor ends up first. With slide
            // S, parent P and grandparent G, the text goes "S." to "S.P." to "S.G.P.", and adding
            // this shape's key X gives "S.G.P.X".
            sb.Append(Slide.GetAbsoluteKey(context));
            sb.Append(".");

            if (HasParent)
            {
                int len = sb.Length;
                for (IShape parent = Parent; parent != null; parent = parent.Parent)
                {
                    sb.Insert(len, ".");
                    sb.Insert(len, parent.UniqueKey);
                }
            }

            sb.Append(UniqueKey);
            return sb.ToString();
        }

        public virtual string GetPublishPath()
        {
            // The publish path is the shape's key relative to its own slide.
            return Slide.GetRelativeKey(this, Slide);
        }

        /// <summary>
        /// Needed to set appearance on a parent if the shape doesnt have a placeholder but the child does.
        /// </summary>
        public virtual IPlaceholder FindPlaceholder()
        {
            // A shape inside a state asks the owning shape. If the placeholder found there is
            // itself a shape with states, the default state's shape is returned when it is a
            // placeholder.
            if(this.Slide is IShapeState state && state.Shape != null && IsStateShape)
            {
                IPlaceholder ph = state.Shape.FindPlaceholder();
                if(ph is IShape shape && shape.HasStates)
                {
                    if(shape.GetDefaultState().ShapeOnState is IPlaceholder phstate)
                    {
                        return phstate;
                    }
                }
                return ph;
            }
            
            IPlaceholder placeholder = this.Placeholder;
            // Otherwise the shape's own placeholder is used. Without one, the parents are searched
            // from nearest to farthest, and null is returned when none has a placeholder.
            if (placeholder != null || Parent == null)
                return placeholder;
            var parent = Parent as IShape;
            while (parent != null)
            {
                placeholder = parent.Placeholder;
                if (placeholder != null)
                    return placeholder;
                parent = parent.Parent as IShape;
            }

            return null;
        }

        public virtual string DefaultFontName
        {
            get
            {
                // The font name is resolved in this order: appearance, then placeholder, then
                // "+major" for title placeholders and "+minor" for everything else. The setter
                // ignores the value.
                if (!string.IsNullOrEmpty(Appearance?.DefaultFontName))
                    return Appearance.DefaultFontName;

                IPlaceholder placeholder = FindPlaceholder();
                if (placeholder != null)
                    return placeholder.DefaultFontName;

                if(PlaceholderType == PlaceholderType.Title)
                {
                    return "+major";
                }

                return "+minor";

            }
            set
            {
            }
        }

        public virtual float GetDefaultFontSize()
        {
            // A non-zero appearance size wins, then the placeholder's size. Otherwise a per-type
            // constant is multiplied by the model's scale factor: a Body shape with factor 1.5
            // gets 14 × 1.5 = 21.
            if (Appearance.GetDefaultFontSize() != 0)
                return Appearance.GetDefaultFontSize();

            IPlaceholder placeholder = FindPlaceholder();
            if (placeholder != null)
                return placeholder.GetDefaultFontSize();

            switch (PlaceholderType)
            {
                case PlaceholderType.Title:
                    return DefaultTitleFontSize * ((ShapeModel)Model).BuiltInDefaultTextScaleFactor;
                case PlaceholderType.SubTitle:
                    return DefaultSubtitleFontSize * ((ShapeModel)Model).BuiltInDefaultTextScaleFactor;
                case PlaceholderType.Body:
                    return DefaultBodyFontSize * ((ShapeModel)Model).BuiltInDefaultTextScaleFactor;
                default:
                    return DefaultBaseFontSize * ((ShapeModel)Model).BuiltInDefaultTextScaleFactor;
            }
        }

        public virtual void ScaleDefaultFontSize(float scale)
        {
            // With an explicit appearance size, scaling happens only when this shape is its own
            // editing context. Without one, shapes that have a placeholder are left alone. All
            // others multiply the model factor, so scaling twice by 2 turns a factor of 1 into 4.
            if (Appearance.GetDefaultFontSize().NotEqual(0))
            {
                if (this.EditingContextState == this)
                    Appearance.ScaleDefaultFontSize(scale);
            }

            else
            {
                IPlaceholder placeholder = FindPlaceholder();
                if (placeholder != null)
                    return;

                var model = Model;
                model.BuiltInDefaultTextScaleFactor *= scale;
            }
        }

        public virtual void SetDefaultFontSize(float scaledFontSize)
        {
        }

        public virtual FontStyle DefaultFontStyle
        {
            get
            {
                if (Appearance == null)
                    return FontStyle.Regular;

                // (FontStyle)(-1) marks an unset style. Without a placeholder, every placeholder
                // type resolves to Regular.
                if (Appearance.DefaultFontStyle != (FontStyle)(-1))
                    return Appearance.DefaultFontStyle;
                IPlaceholder placeholder = FindPlaceholder();
                if (placeholder != null)
                    return placeholder.DefaultFontStyle;

                switch (PlaceholderType)
                {
                    case PlaceholderType.Title:
                        return FontStyle.Regular;
                    case PlaceholderType.SubTitle:
                        return FontStyle.Regular;
                    case PlaceholderType.Body:
                        return FontStyle.Regular;
                    default:
                        return FontStyle.Regular;
                }
            }
            set
            {
            }
        }

        public virtual CapitalizationType DefaultCapitalizationType
        {
            get
            {
                // (CapitalizationType)(-1) marks unset, as for font style. After the placeholder,
                // the fallback is None.
                if (Appearance.DefaultCapitalizationType != (CapitalizationType)(-1))
                    return Appearance.DefaultCapitalizationType;

                IPlaceholder placeholder = FindPlaceholder();
                if (placeholder != null)
                    return placeholder.DefaultCapitalizationType;

                return CapitalizationType.None;
            }
            set
            {
            }
        }

        public virtual ThemeColorScheme ColorScheme
        {
            get
            {
                 // Falls back to the Normal scheme when the shape has no slide.
                 if(Slide != null)
                    return Slide.ColorScheme;
                return ThemeColorScheme.Normal;
            }
        }

        public virtual Zaldaren.Drawing.Theme.DrawingTheme DrawingTheme
        {
            get
            {
                return OverrideDrawingTheme(Slide?.DrawingTheme);
            }
        }

        public Zaldaren.Drawing.Theme.DrawingTheme OverrideDrawingTheme(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
        {

            // A null theme or a missing appearance passes the theme through unchanged. Otherwise
            // an Empty scheme is first turned into Normal, and the appearance's scheme override is
            // then applied.
            if (drawingTheme == null  || Appearance == null)
                return drawingTheme;
            return drawingTheme
                .UpdateColorScheme(drawingTheme.ThemeColorScheme == ThemeColorScheme.Empty ? ThemeColorScheme.Normal : drawingTheme.ThemeColorScheme)
                .UpdateColorScheme(Appearance.ColorSchemeOverride);

        }

        public virtual ThemeColor DefaultForeColor
        {
            get
            {
                // The fore color is resolved in this order: the appearance default if it is set,
                // then the placeholder's when the appearance has no explicit fore color, then the
                // appearance's ForeColor. The setter ignores the value.
                if (Appearance.DefaultForeColor != ThemeColor.Empty)
                    return Appearance.DefaultForeColor;

                if (!Appearance.HasForeColor)
                {
                    IPlaceholder placeholder = FindPlaceholder();
                    if (placeholder != null)
                        return placeholder.DefaultForeColor;
                }

                return Appearance.ForeColor;
            }
            set
            {
            }
        }
    }
}
