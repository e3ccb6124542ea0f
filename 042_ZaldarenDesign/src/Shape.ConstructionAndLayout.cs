/*
 * Defines how a shape is built, copied, laid out, invalidated and ordered among its siblings.
 * Construction creates the owned parts (animations, states, appearance, triggers, children, dials)
 * while layout is suspended, and copying deep-clones those parts and then rebinds their
 * back-references to the new shape. Layout runs through a suspend counter: requests that arrive
 * while it is above zero are cached and handed to the layout engine rather than run. Z-order and
 * index values are recomputed from the parent's or slide's child lists, so moving a shape
 * renumbers its siblings and re-pins keep-on-top and keep-on-bottom shapes.
 */
namespace Zaldaren.Design
{
    using Zaldaren;
    using Zaldaren.Collections;
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design.Ai;
    using Zaldaren.Design.Ai.AltText;
    using Zaldaren.Design.Animations;
    using Zaldaren.Design.ErrorList.Issues;
    using Zaldaren.Design.Localization.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Design.Shapes.Controls.Dials;
    using Zaldaren.Design.Shapes.Layout;
    using Zaldaren.Design.Shapes.MotionPaths;
    using Zaldaren.Design.Triggers;
    using Zaldaren.Drawing;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Text;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using Zaldaren.Globalization;
    using Zaldaren.Model;
    using Zaldaren.Model.Text;
    using Zaldaren.Player;
    using Zaldaren.ProjectVisitor;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Timeline.Interfaces.Model;
    using Zaldaren.Timeline.Model;
    using Zaldaren.Undo;
    using Zaldaren.Utility;
    using Zaldaren.Windows.Forms.Spelling;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Xml.Linq;
    using Control = System.Windows.Forms.Control;

    /// <summary>
    ///     Serves as the base class all shapes are derived from.
    ///     Every shape in the system is derived from this class.
    /// </summary>
    public abstract partial class Shape
    : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider, ITime, ITimeManager, IHistoryData,
    ISerializable, IAssetReferenceDataSource, IAssetConsumer, ITriggerProvider, IArrangedElement, IDisposable,
    ITrigger, IResizeable, IResizeableProvider, IAccessibleShape, IShape, IShapeItem, ICollectionItem, ICloneable,
    IXSerializable, IXElementCreator, IDeserializationCallback, ITimeCollectionItem, ITimeManagerCollectionItem,
    IAssetUser, ITranslationItemsProvider, IScoringDataProvider, IManifestFeatureData, IAiSubInputProvider,
    IIssueProviders, IIssueProvider, IShapePrivateData, IDeserializationComplete, ITriggerBranching, IVariableUser,
    ITranslationNode, IProjectNode, IAiSubInput, IRequireUpdatesAfterCopy, IPlayerShape, IShapeStateInfo,
    IThumbnailFactory
        , IThumbnailSource
    {
        /// <summary>
        /// Turns this shape into the occupant of a placeholder. Initialize(slide) runs first so
        /// that index, centering and parenting work against the right slide. Triggers are copied
        /// before the placeholder's Owner is cleared, because the copy reads the placeholder's
        /// triggers and GUID.
        /// </summary>
        public void Initialize(IPlaceholder placeHolder)
        {
            // A null placeholder is rejected before any state is changed.
            if (placeHolder == null)
            {
                throw new ArgumentNullException("placeHolder");
            }

            this.Initialize(placeHolder.Slide);
            this.Index = placeHolder.Index;
            this.Placeholder = placeHolder.Placeholder;
            // The second argument is false, unlike PerformLayout(RectangleF), which passes the
            // inverse of UserPlaceholderLocation.
            this.Center(placeHolder.Location, false);
            this.Parent = placeHolder.Parent;
            this.SelectOnly(ShapeSelectionReason.Added);
            this.ApplyPlaceholderTriggers(placeHolder);
            // Clearing Owner last detaches the placeholder only after everything has been read
            // from it.
            placeHolder.Owner = null;
        }
        #region Methods

        private string alttext = string.Empty;
        private bool accessible = true;
        private RectangleF renderrect = RectangleF.Empty;
        private Guid serializedparentguid = Guid.Empty;
        /// <summary>
        /// The value 7 is the shape's initial state bit set; the bits are tested elsewhere.
        /// </summary>
        private int state = 7;
        #region Fields

        protected string name = string.Empty;
        protected SimpleReferenceCounter grouprefcounter = new SimpleReferenceCounter();
        protected string _groupid = string.Empty;
        private float opacity = float.MaxValue;
        private Color colorkey = Color.Empty;
        /// <summary>
        /// Plain object used as a lock target for layer access.
        /// </summary>
        private object layerLock = new object();
        /// <summary>
        /// Default slide size in points; a copy takes the source's value instead.
        /// </summary>
        private Size slidesize = new Size(720, 540);
        /// <summary>
        /// New shapes start at the origin with a 64 by 64 bounding box.
        /// </summary>
        protected internal RectangleF _location = new RectangleF(0f, 0f, 64f, 64f);
        private float _rotation = -1f;

        /// <summary>
        /// Copies triggers onto this shape, first from the placeholder itself and then from the
        /// placeholder it refers to, if any. Each trigger is cloned, so the placeholder's own
        /// collections are left unchanged.
        /// </summary>
        private void ApplyPlaceholderTriggers(IPlaceholder placeHolder)
        {
            foreach (var trigger in placeHolder.Triggers)
            {
                this.Triggers.Add((ITriggerBase)trigger.Clone());
            }

            if (placeHolder.Placeholder != null)
            {
                foreach (var trigger in placeHolder.Placeholder.Triggers)
                {
                    this.Triggers.Add((ITriggerBase)trigger.Clone());
                }
            }

            // After the copy, the slide rewrites references from the placeholder's GUID to this
            // shape's GUID, so cloned triggers and other slide items that targeted the placeholder
            // now target this shape.
            this.Slide.UpdateGuids(new GuidChangedEventArgs(placeHolder.Guid, this.Guid));
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="Shape" /> class.
        /// </summary>
        public Shape()
        {
            // Creating the owned members can raise layout requests. Suspending layout queues them
            // until the parts are all present.
            this.SuspendLayout();

            try
            {
                this.animations = new ShapeAnimations(this);
                this.hyperlink = new Hyperlink();
                this._shapestates = new ShapeStates(this);
                this._appearance = new Appearance(this);
                this._triggers = new TriggerCollection(this);
                this.children = new ChildCollection(this);
                this.dialShapeManager = new DialShapeManager(new DialConvertibleShapeWrapper(this), this.UndoManager);
            }
            finally
            {
                // Resuming with false drops the pending layout pass. The finally block keeps the
                // counter balanced even if a member constructor throws.
                this.ResumeLayout(false);
            }

            this.UpdateMorphKey();
        }

        /// <summary>
        /// Copy constructor. Plain values are copied directly, and owned objects are deep-cloned
        /// through ObjectCloner with the same copy options. The parent is not copied; only its GUID
        /// is kept in serializedparentguid. Cloned parts still point at the source shape until
        /// InitializeAfterClone rebinds them.
        /// </summary>
        protected Shape(Shape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.id = other.id;
            this.SerializedState = other.SerializedState;
            this.animations = ObjectCloner.CloneMember(other.animations, copyOptions);
            this.children = ObjectCloner.CloneMember(other.children, copyOptions);
            this._zorder = other._zorder;
            this._triggers = ObjectCloner.CloneMember(other._triggers, copyOptions);
            this.hyperlink = ObjectCloner.CloneMember(other.hyperlink, copyOptions);
            this.editingcontext = other.editingcontext;
            // Shape states are cloned with the STATE_LOCKED bit added to the caller's options.
            this._shapestates = ObjectCloner.CloneMember(other._shapestates, copyOptions | (CopyOptions)STATE_LOCKED);
            this._initialstate = other._initialstate;
            this._appearance = ObjectCloner.CloneMember(other._appearance, copyOptions);
            this.useHandCursor = other.useHandCursor;
            this.slidesize = other.slidesize;
            this._location = other._location;
            this._rotation = other._rotation;
            this.name = other.name;
            this.colorkey = other.colorkey;
            this.opacity = other.opacity;
            this._groupid = other._groupid;
            this._text = other._text;
            this.customName = other.customName;
            this.placeholderguid = other.placeholderguid;
            this.placeholdertype = other.placeholdertype;
            this.placeholdersubtype = other.placeholdersubtype;
            this.propertyBag = ObjectCloner.CloneMember(other.propertyBag, copyOptions);
            this.isLegacy = other.isLegacy;
            this.alttext = other.alttext;
            this.AltTextGenerationData = ObjectCloner.CloneMember(other.AltTextGenerationData, copyOptions);
            this.accessible = other.accessible;
            this.renderer = ObjectCloner.CloneMember(other.renderer, copyOptions);
            this.scoringData = ObjectCloner.CloneMember(other.scoringData, copyOptions);
            this._padding = ObjectCloner.CloneMember(other._padding, copyOptions);
            this.dragDropProperties = ObjectCloner.CloneMember(other.dragDropProperties, copyOptions);
            this.dialData = ObjectCloner.CloneMember(other.dialData, copyOptions);
            this.builtInDefaultTextScaleFactor = other.builtInDefaultTextScaleFactor;
            this.legacyThemeColorsOverride = ObjectCloner.CloneMember(other.legacyThemeColorsOverride, copyOptions);
            this.legacyThemeFontsOverride = ObjectCloner.CloneMember(other.legacyThemeFontsOverride, copyOptions);
            this.legacyColorSchemeOverride = ObjectCloner.CloneMember(other.legacyColorSchemeOverride, copyOptions);
            this.localizedTextString = ObjectCloner.CloneMember(other.localizedTextString, copyOptions);
            this.localizedAltTextString = ObjectCloner.CloneMember(other.localizedAltTextString, copyOptions);
            this.issueData = ObjectCloner.CloneMember(other.issueData, copyOptions);
            this.roundedCorners = ObjectCloner.CloneMember(other.roundedCorners, copyOptions);

            // The asset reference is not cloned. The new shape gets its own reference that points
            // at the same primary asset.
            if (other.assetReference != null)
            {
                this.AssetReference.PrimaryAsset = other.assetReference.PrimaryAsset;
            }

            if (other.parent != null)
            {
                this.serializedparentguid = other.parent.Guid;
            }

            // Must run after all the clones above, because it rebinds their Shape or callback
            // members to this instance and creates any that came back null.
            this.InitializeAfterClone();

            if (this.children != null)
            {
                // The cloned child collection gets its owner set to this shape so later child
                // operations resolve to the copy.
                this.children.Shape = this;
            }

            // Puts the copy into its initial state; false is passed through to
            // ResetToInitialState.
            this.ResetToInitialState(false);
        }

        /// <summary>
        /// Nested suspend counter, changed with Interlocked. Only the 0 to 1 transition calls
        /// OnLayoutSuspended, so two nested SuspendLayout calls raise the hook once.
        /// </summary>
        public void SuspendLayout()
        {
            if (Interlocked.Increment(ref this.layoutsuspendcount) == 1)
            {
                this.OnLayoutSuspended();
            }
        }

        public void ResumeLayout()
        {
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Decrements the counter. A layout pass runs only when the count reaches exactly zero and
        /// performLayout is true. For example, after two suspends, the first resume leaves 1 and
        /// does nothing, and the second runs PerformLayout. An unmatched resume that drives the
        /// count below zero resets it to 0 without laying out.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            var num = Interlocked.Decrement(ref this.layoutsuspendcount);
            if (num < 0)
            {
                this.layoutsuspendcount = 0;
            }
            else if (num == 0 && performLayout)
            {
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Hook called once per outermost SuspendLayout; empty in the base class.
        /// </summary>
        internal virtual void OnLayoutSuspended()
        {
        }

        internal bool IsLayoutSuspended
        {
            get { return this.layoutsuspendcount > 0; }
        }

        #endregion

        #region IShape Members

        #region Drawing

        private float builtInDefaultTextScaleFactor = 1f;

        /// <summary>
        ///     Gets all inline shapes associated with this shape, including this shape.
        /// </summary>
        /// <returns>A collection of all inline shapes.</returns>
        public virtual IList<IShape> GetInlineShapes()
        {
            return new List<IShape> { this };
        }

        #endregion

        #region IShape Members

        /// <summary>
        ///     Invalidates the specified region of this shape.
        /// </summary>
        /// <param name="r">A RectangleF structure, specifying the region in local (shape) coordinates.</param>
        /// <overloads>Invalidates the shape.</overloads>
        public virtual void Invalidate(RectangleF r)
        {
            this.Invalidate(r, DirtyReason.Unknown);
        }

        /// <summary>
        /// Clears the slide thumbnail unless thumbnail updates are suspended, a live preview is
        /// running, or the reason is an editing-context or non-visual change. The rectangle is then
        /// forwarded to the layer, if one exists. Unlike the whole-shape overload, this one does
        /// not call OnInvalidated and does not exempt DisplayLanguageChange.
        /// </summary>
        public virtual void Invalidate(RectangleF r, DirtyReason reason)
        {
            if (!this.ThumbnailUpdateSuspended && !this.LivePreviewing && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual)
            {
                this.Slide?.ClearThumbnail(false);
            }

            if (this.HasLayer)
            {
                this.Layer.Invalidate(r);
            }


        }

        /// <summary>
        ///    Invalidates the entire shape.
        /// </summary>
        public void Invalidate()
        {
            this.Invalidate(DirtyReason.Unknown);
        }

        /// <summary>
        /// Defaults to the size of the shape's bounding box.
        /// </summary>
        public virtual SizeF AssetSize
        {
            get { return this.Location.Size; }
        }

        /// <summary>
        /// Whole-shape invalidation. It skips the thumbnail for the same reasons as the rectangle
        /// overload plus display-language changes, invalidates the whole layer, and then raises the
        /// OnInvalidated hook.
        /// </summary>
        public virtual void Invalidate(DirtyReason reason)
        {
            if (!this.ThumbnailUpdateSuspended && !this.LivePreviewing && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual && reason != DirtyReason.DisplayLanguageChange)
            {
                this.Slide?.ClearThumbnail(false);
            }

            if (this.HasLayer)
            {
                this.Layer.Invalidate();
            }

            this.OnInvalidated(EventArgs.Empty);
        }

        protected virtual void OnInvalidated(EventArgs e)
        {
        }

        public virtual EnhMetafile GetEnhMetafile(MetafileEventArgs e)
        {
            return this.Layer.GetEnhMetafile(e);
        }

        /// <summary>
        /// Only state shapes adjust the metafile offset. The offset moves the state's drawing so
        /// that it lines up with the default state as placed on the slide.
        /// </summary>
        public virtual void ApplyOriginOffset(MetafileEventArgs e)
        {
            if (this.IsStateShape)
            {
                var stateInfo = this.Slide as IShapeStateInfo;
                var offset = stateInfo.OriginOffset;

                // A single-state shape that is not an adornment starts from no offset instead of
                // the state's origin offset.
                if (!stateInfo.IsAdornment && (stateInfo as IShapeState).Shape.States.Count == 1)
                {
                    offset = PointF.Empty;
                }

                var shapeOnSlide = stateInfo.ShapeOnSlide;
                var rotation = shapeOnSlide.Rotation;
                var defaultShape = shapeOnSlide.States.Default.Shape;

                // Without a default state shape, the origin offset or the empty offset from above
                // is applied unchanged.
                if (defaultShape != null)
                {
                    var defaultRect = ImagingHelper.NormalizeRectangle(defaultShape.Location);
                    var stateRect = ImagingHelper.NormalizeRectangle(this.Location);
                    var slideRect = ImagingHelper.NormalizeRectangle(shapeOnSlide.Location);

                    // Moves the state rectangle by the gap between the default state's position
                    // and the on-slide shape, and then by the state origin. For example, with
                    // default at (10,10), slide shape at (10,10), state at (15,12), zero origin
                    // and no rotation, the offset comes out as (5,2).
                    stateRect.Offset(defaultRect.X - slideRect.X, defaultRect.Y - slideRect.Y);
                    stateRect.Offset(stateInfo.Origin);

                    var stateLocation = stateRect.Location;
                    var defaultLocation = defaultRect.Location;

                    // When the shape is rotated, both corners are rotated about their own
                    // rectangle's centre to get where they appear on screen.
                    if (rotation != 0f)
                    {
                        stateLocation = ImagingHelper.RotatePoint(stateLocation, ImagingHelper.CenterPt(stateRect), rotation);
                        defaultLocation = ImagingHelper.RotatePoint(defaultLocation, ImagingHelper.CenterPt(defaultRect), rotation);
                    }

                    offset.X = stateLocation.X - defaultLocation.X;
                    offset.Y = stateLocation.Y - defaultLocation.Y;

                    // The screen-space difference is rotated back by the negative angle into the
                    // shape's unrotated frame, which is the frame the metafile offset is applied
                    // in.
                    if (rotation != 0f)
                    {
                        offset = ImagingHelper.RotatePoint(offset, PointF.Empty, -rotation);
                    }
                }

                e.OffsetX += offset.X;
                e.OffsetY += offset.Y;
            }
        }

        /// <summary>
        /// Only shapes with non-empty text add a block, so shapes without text never appear in
        /// spell checking.
        /// </summary>
        public virtual void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            if (!string.IsNullOrEmpty(this.Text))
            {
                var block = new TextBlock(this);
                blocks.Add(block);
            }
        }

        public virtual string SpellingLink
        {
            get { return this.Slide.SpellingContextLinkText; }
        }

        public virtual void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            ProjectProvider.Current.SpellingLinkClicked(this, e);
        }

        public bool IsGrouped
        {
            get { return this.Parent is IGroup; }
        }

        /// <summary>
        /// Walks up from the immediate parent group and returns the outermost enclosing group,
        /// stopping at the first ancestor that is not a group.
        /// </summary>
        public IGroup TopGroup
        {
            get
            {
                var group = this.Parent as IGroup;

                while (true)
                {
                    var parentGroup = group.Parent as IGroup;

                    if (parentGroup == null)
                    {
                        break;
                    }

                    group = parentGroup;
                }

                return group;
            }
        }

        /// <summary>
        /// Delegates to the character overload, with '\0' as the character argument.
        /// </summary>
        public virtual void InlineEdit(Zaldaren.Undo.IUndoGroup undoGroup = null)
        {
            this.InlineEdit('\0', undoGroup);
        }

        /// <summary>
        ///     Starts editing the shape inline e.g. on the design surface.
        /// </summary>
        public void InlineEdit(char c, Zaldaren.Undo.IUndoGroup undoGroup = null)
        {
            this.Layer.InlineEdit(c, undoGroup);
        }

        public void InlineEdit(Action<ITextDocument> action, IUndoGroup undoGroup = null)
        {
            this.Layer.InlineEdit(action, undoGroup);
        }

        /// <summary>
        ///     Gets a value indicating whether this shape can be put into inline editing mode.
        /// </summary>
        /// <value><b>True</b> if this shape can be put into inline editing mode; otherwise, <b>false</b>.</value>
        public virtual bool CanInlineEdit
        {
            // True only when every bit of STATE_USERPLACEHOLDERLOCATION is set in the layer's
            // SizeHandles value.
            get { return ((int)this.Layer.SizeHandles & STATE_USERPLACEHOLDERLOCATION) == STATE_USERPLACEHOLDERLOCATION; }
        }

        /// <summary>
        ///     Gets a value indicating whether this shape should go into immediate editing mode when added
        ///     to the design surface.
        /// </summary>
        /// <value>
        ///     <b>True</b> if this shape should go into editing mode when added to the design surface; otherwise,
        ///     <b>false</b>.
        /// </value>
        public virtual bool ImmediateEdit
        {
            get
            {
                return true;
            }
        }

        #endregion IShape Members

        #region IGeometry Members

        private IShapePadding _padding = ShapePadding.Empty;

        /// <summary>
        /// The shape is marked dirty only when the assigned value differs from the current padding
        /// under the != comparison.
        /// </summary>
        public IShapePadding Padding
        {
            get { return this._padding; }
            set
            {
                if (value != this.Padding)
                {
                    this._padding = value;
                    this.MakeDirty(true);
                }
            }
        }

        #endregion IGeometry Members

        #endregion IShape Members
        #endregion
        #region ILayoutEngine Members

        /// <summary>
        /// Reentrancy guard: a layout request raised while this method is running returns at once
        /// instead of recursing. A shape with a placeholder and no children lays out to the
        /// placeholder's rectangle; otherwise it lays out to its own location.
        /// </summary>
        public virtual void PerformLayout()
        {
            if (this.performinglayout)
            {
                return;
            }
            this.performinglayout = true;
            try
            {
                if (this.Placeholder != null && !this.HasChildren)
                {
                    this.PerformLayout(this.Placeholder.Location);
                }
                else
                {
                    this.PerformLayout(this.Location);
                }
            }
            finally
            {
                this.performinglayout = false;
            }
        }

        /// <summary>
        /// Centres on the given rectangle. The second argument is true only when the user has not
        /// placed the shape themselves.
        /// </summary>
        public virtual void PerformLayout(RectangleF layoutRectangle)
        {
            this.Center(layoutRectangle, !this.UserPlaceholderLocation);
        }

        /// <summary>
        /// Checks this shape and every ancestor up the Parent chain, and returns true as soon as
        /// any of them is disposing.
        /// </summary>
        internal bool GetAnyDisposingInHierarchy()
        {
            var testShape = this as IShape;
            while (testShape != null)
            {
                if (testShape.IsDisposing)
                {
                    return true;
                }
                else
                {
                    testShape = testShape.Parent;
                }
            }
            return false;
        }

        internal void PerformLayout(Zaldaren.Design.Shapes.Layout.LayoutEngineEventArgs args)
        {
            if (!this.GetAnyDisposingInHierarchy())
            // we can't do this object anymore because its already disposing.
            // some view fixups could cause another performlayout to come back here. Therefore
            // we can't do this object anymore because its already disposing else we will get nullrefs.
            {
                // While suspended, only the first request's arguments are cached, but every
                // request is still passed to the layout engine's suspended-args handling.
                if (this.IsLayoutSuspended)
                {
                    if (this.cachedLayoutEventArgs == null)
                    {
                        this.cachedLayoutEventArgs = args;
                    }
                    LayoutEngine.ProcessSuspendedLayoutEventArgs(this, args);
                    return;
                }
                // The counter is forced to 1 during OnLayout so that layout requests raised by the
                // layout itself are queued, not run. It is reset to 0, not decremented, because
                // this branch is reached only with no suspension active.
                this.layoutsuspendcount = 1;
                try
                {
                    this.OnLayout(args);
                }
                finally
                {
                    this.layoutsuspendcount = 0;
                    if (this.Parent != null)
                    {
                        // After this shape lays out, its parent is asked to lay out with the
                        // affected property prefixed by "Child.", so a change to "Bounds" arrives
                        // as "Child.Bounds".
                        LayoutTransaction.DoLayout(this.Parent, this, "Child." + args.AffectedProperty);
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void PerformLayout(IShape affectedShape, string affectedProperty)
        {
            this.PerformLayout(new Zaldaren.Design.Shapes.Layout.LayoutEngineEventArgs(affectedShape, affectedProperty));
        }

        #endregion

        #region IArrangedElement Members

        public virtual bool CanChangeZOrder
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Clone

        /// <summary>
        /// Repairs object graph links after cloning or deserialization. Missing renderer, dial
        /// data, dial manager, hyperlink, states, appearance and triggers are created, and existing
        /// ones have their owner pointer set to this shape. The placeholder link is cleared, so a
        /// copy never shares its source's placeholder.
        /// </summary>
        private void InitializeAfterClone()
        {
            // A renderer is created only when none was cloned and a renderer type is defined.
            if (this.renderer == null && this.RendererType != null)
            {
                this.renderer = ShapeRendererCreator.Create(this.RendererType, new object[] { this });
            }

            if (this.renderer != null)
            {
                this.renderer.Shape = this;
            }

            if (this.dialData == null)
            {
                this.dialData = new DialData(this);
            }
            else
            {
                this.dialData.SetShape(this);
            }

            if (this.dialShapeManager == null)
            {
                this.dialShapeManager = new DialShapeManager(new DialConvertibleShapeWrapper(this), this.UndoManager);
            }

            if (this.animations != null)
            {
                this.animations.Shape = this;
            }

            if (this.scoringData != null)
            {
                this.scoringData.Shape = this;
            }

            if (this.hyperlink == null)
            {
                this.hyperlink = new Hyperlink();
            }

            if (this._shapestates == null)
            {
                this._shapestates = new ShapeStates(this);
            }

            this._shapestates.Shape = this;

            if (this._appearance == null)
            {
                this._appearance = new Appearance(this);
            }

            this._appearance.Callback = this;
            this.placeholder = null;

            if (this._triggers == null)
            {
                this._triggers = new TriggerCollection(this);
            }

            this._triggers.ITrigger = this;
            this.roundedCorners?.SetShape(this);
        }

        /// <summary>
        /// The explicit ITime repaint request marks the shape dirty through MakeDirty(true).
        /// </summary>
        void ITime.RepaintViews()
        {
            this.MakeDirty(true);
        }

        #endregion

        public virtual bool CanMove
        {
            get
            {
                return this.Layer.CanMove;
            }
        }

        public virtual bool CanSize
        {
            get
            {
                return this.Layer.CanSize;
            }
        }

        public virtual bool CanRotate
        {
            get
            {
                return this.Layer.CanRotate;
            }
        }

        public virtual bool CanFormat
        {
            get
            {
                return true;
            }
        }

        public virtual bool CanGroup
        {
            get
            {
                // Non-visual shapes and any shape with a dial type cannot be grouped.
                return !this.IsNonVisual && this.DialData.DialType == DialType.None;
            }
        }

        public virtual bool CanRegroup
        {
            get
            {
                // Only an ungrouped shape can be regrouped, and the shape collection must also
                // agree.
                return !this.IsGrouped && this.Shapes.CanRegroup(this);
            }
        }

        public virtual bool CanUngroup
        {
            get
            {
                return this.IsGrouped;
            }
        }

        #region ITime Members

        #region Animations

        /// <summary>
        /// Returns 0 when the shape does not support entrance animation or has no duration set.
        /// Otherwise it returns the duration's milliseconds truncated to an int, so 1500.7 ms reads
        /// as 1500.
        /// </summary>
        public override int EntranceAnimationDurationMs
        {
            get
            {
                return
                    (int?)
                    (this.SupportsEntranceAnimation ? this.Animations.EntranceDuration.GetValueOrDefault().TotalMilliseconds : default(double?)) ?? 0;
            }
            set
            {
                // The setter is a no-op when entrance animation is unsupported or the value
                // already matches, so no empty undo step is recorded.
                if (!this.SupportsEntranceAnimation || (this.Animations.EntranceDuration.HasValue && this.Animations.EntranceDuration.Value.TotalMilliseconds == value))
                {
                    return;
                }
                using (var undoGroup = this.UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
                {
                    // The animations object is added to the undo group before it is changed, so
                    // undo can restore the earlier duration.
                    undoGroup.Add(this.Animations);
                    this.Animations.EntranceDuration = TimeSpan.FromMilliseconds(value);
                }

            }
        }

        public override int ExitAnimationDurationMs
        {
            get
            {
                // Same rules as the entrance getter: 0 when unsupported or unset, otherwise
                // truncated milliseconds.
                return (int?)(this.SupportsExitAnimation ? this.Animations.ExitDuration.GetValueOrDefault().TotalMilliseconds : default(double?)) ?? 0;
            }
            set
            {
                if (!this.SupportsExitAnimation || (this.Animations.ExitDuration.HasValue && this.Animations.ExitDuration.Value.TotalMilliseconds == value))
                {
                    return;
                }
                using (var undoGroup = this.UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
                {

                    undoGroup.Add(this.Animations);
                    this.Animations.ExitDuration = TimeSpan.FromMilliseconds(value);
                }
            }
        }

        public override int DefaultMotionPathDurationMs
        {
            get
            {
                // Without a default motion path the duration is null and reads as 0.
                TimeSpan? duration = this.GetDefaultMotionPath()?.AnimationDuration;

                return (int?)duration.GetValueOrDefault().TotalMilliseconds ?? 0;
            }
            // Does nothing when there is no default motion path or the duration already equals the
            // value; otherwise it changes the duration inside one undo group.
            set
            {
                var motionPath = this.GetDefaultMotionPath();

                if (motionPath != null)
                {
                    if (motionPath.AnimationDuration.TotalMilliseconds != value)
                    {
                        using (var undoGroup = this.UndoManager.BeginUndoGrouping(Properties.Resources.AnimationDurationTransactionName))
                        {

                            undoGroup.Add(motionPath);
                            motionPath.AnimationDuration = TimeSpan.FromMilliseconds(value);
                        }
                    }
                }
            }
        }

        public override bool HasEmphasisAnimation
        {
            get
            {
                return this.Animations.EmphasisAnimations.Any();
            }
        }

        #endregion

        /// <summary>
        /// Cached result, recomputed whenever TimeParent differs from the parent seen at the last
        /// computation. Walking up through ITime parents until it reaches the slide, it keeps the
        /// last sub-slide it meets, which is the outermost one. If there is none, the slide is the
        /// root. The walk also stops at the first parent that is not ITime.
        /// </summary>
        public override ITimeManager RootTimeParent
        {
            get
            {
                if (this.cachedRootTimeParent == null || this.TimeParent != this.cachedTimeParent)
                {
                    this.cachedRootTimeParent = null;

                    ITimeManager timeParent = this.TimeParent;
                    while (timeParent != this.Slide)
                    {
                        ISubSlide sss = timeParent as ISubSlide;

                        if (sss != null)
                        {
                            this.cachedRootTimeParent = sss as ITimeManager;
                        }

                        var itime = timeParent as ITime;

                        if (itime == null)
                        {
                            break;
                        }

                        timeParent = itime.TimeParent;
                    }

                    if (this.cachedRootTimeParent == null)
                    {
                        this.cachedRootTimeParent = this.Slide as ITimeManager;
                    }

                    this.cachedTimeParent = this.TimeParent;
                }

                return this.cachedRootTimeParent;
            }
        }

        public override ITimeManager TimeParent
        {
            get
            {
                // With a parent, the parent is the time parent; this is null if that parent is not
                // an ITimeManager. Top-level shapes use the slide.
                if (this.Parent != null)
                {
                    return this.Parent as ITimeManager;
                }
                return this.Slide as ITimeManager;
            }
        }

        public override IList<ITime> GetChildrenAsITime()
        {
            return this.Children.OfType<ITime>().ToList();
        }

        public override bool CanShow
        {
            get
            {
                // Hidden from the timeline when either the base rule or ShowInTimeline says no.
                return base.CanShow && this.ShowInTimeline;
            }
        }

        #endregion

        #region Arrangement

        #region Resizing

        #region Z Order

        /// <summary>
        /// -1 means not yet numbered. The ZOrder getter treats it as a request to renumber the
        /// sibling list.
        /// </summary>
        private int _zorder = -1;

        #endregion
        public int ZOrder
        {
            get
            {
                // A stale value is recomputed by asking the parent, or else the slide, to renumber
                // all its children. If the shape has neither a parent nor a slide, -1 is returned.
                if (this._zorder == -1)
                {
                    if (this.Parent != null)
                    {
                        this.Parent.UpdateChildZOrder();
                    }
                    else if (this.Slide != null)
                    {
                        this.Slide.UpdateChildZOrder();
                    }
                }

                return this._zorder;
            }
            set
            {
                this._zorder = value;
            }
        }

        /// <summary>
        /// Gives each child its position in Children as its z-order, from 0 upward.
        /// </summary>
        public virtual void UpdateChildZOrder()
        {
            var reader = this.Children.AsReadOnly();

            for (var i = 0; i < reader.Count; i++)
            {
                reader[i].ZOrder = i;
            }
        }

        /// <summary>
        /// True when this shape is a strict ancestor of child. The walk starts at child's parent,
        /// so a shape does not count as containing itself.
        /// </summary>
        public bool ContainsIndirectly(IShape child)
        {
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }

            while (child != null)
            {
                child = child.Parent;
                if (child == this)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Depth-first, pre-order count. Each shape visited bumps the index before it is compared;
        /// then its children are searched, then each state's top-level shapes. For top-level [A, B]
        /// where A has child A1, starting from -1, A gets 0, A1 gets 1 and B gets 2.
        /// </summary>
        private bool GetLayerIndex(IList shapes, ref int index)
        {
            foreach (IShape shape in shapes)
            {
                ++index;

                if (shape == this)
                {
                    return true;
                }

                if (this.GetLayerIndex(shape.Children.ToArray(), ref index))
                {
                    return true;
                }

                foreach (IShapeState state in shape.States)
                {
                    var stateList = new ArrayList();
                    foreach (IShape s in state.Shapes)
                    {
                        if (s.Parent == null)
                        {
                            stateList.Add(s);
                        }
                    }

                    if (this.GetLayerIndex(stateList, ref index))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public int LayerIndex
        {
            get
            {
                int layerIndex = -1;
                var container = this.Slide;
                if (container != null)
                {
                    // For a shape inside a state, numbering starts from the slide of the shape
                    // that owns the state, so state contents are counted among that slide's
                    // shapes.
                    var stateSlide = container as IShapeState;
                    if (stateSlide != null)
                    {
                        container = stateSlide.Shape.Slide;
                    }

                    var list = new ArrayList();
                    foreach (IShape shape in container.Shapes)
                    {
                        if (shape.Parent == null)
                        {
                            list.Add(shape);
                        }
                    }

                    // The result stays -1 when there is no slide or this shape is never reached in
                    // the traversal.
                    this.GetLayerIndex(list, ref layerIndex);
                }
                return layerIndex;
            }
        }

        /// <summary>
        /// Returns the slide's shapes that have no parent, in slide order.
        /// </summary>
        private List<IShape> ShapesOnSlide
        {
            get
            {
                var result = new List<IShape>();

                foreach (var item in this.Slide.Shapes)
                {
                    if (item.Parent == null)
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
        }

        public override int Index
        {
            get
            {
                return this.ZOrder;
            }
            // For a top-level shape, value is a position among top-level shapes only, and it is
            // mapped to that shape's position in the full collection. For example, with Shapes [A,
            // A1, B] where A1 is A's child, value 1 maps to index 2. A value past the top-level
            // count moves the shape to the end.
            set
            {
                if (this.Parent == null)
                {
                    var shapesOnSlide = this.ShapesOnSlide;
                    var newIndex = this.Shapes.Count - 1;

                    if (value < shapesOnSlide.Count)
                    {
                        newIndex = this.Shapes.IndexOf(shapesOnSlide[value]);
                    }

                    base.Index = newIndex;
                    // Renumbers z-order after the move, then re-pins keep-on-top and
                    // keep-on-bottom shapes so the move cannot place a shape across them.
                    this.UpdateChildZOrder();
                    this.UpdateTopBottomShapes();
                }


                if (this.Parent != null)
                {
                    // For a child shape the value is clamped into [0, last child index] before the
                    // move; an empty child list gives a maximum of 0.
                    var maxIndex = Math.Max(0, this.Parent.Children.Count - 1);
                    var newIndex = Math.Min(Math.Max(value, 0), maxIndex);

                    this.Parent.Children.MoveTo(this, newIndex);
                    this.Parent.UpdateChildZOrder();
                    this.Shapes.MakeDirty();
                }

                // Both branches end by refreshing the timeline layer view, if one exists.
                this.Shapes.TimeLayersStageContext?.Invalidate();
            }
        }

        #endregion        

        private Guid placeholderguid = Guid.Empty;
        private string placeholdersubtype = string.Empty;

        /// <summary>
        /// Runs only when this shape is itself unpinned. Moves keep-on-bottom shapes to indices 0,
        /// 1 and so on in list order, and keep-on-top shapes to the last index and downward, so the
        /// first top item ends up last. For pinned items that are Shapes, the guard also stops
        /// recursion, since their Index setter calls this method again and it returns at once.
        /// </summary>
        public void UpdateTopBottomShapes()
        {
            if (!this.KeepOnTop && !this.KeepOnBottom)
            {
                List<IShape> topItems = this.ShapesOnSlide.FindAll(item => item.KeepOnTop);
                List<IShape> bottomItems = this.ShapesOnSlide.FindAll(item => item.KeepOnBottom);

                var newIndex = 0;
                foreach (IShape item in bottomItems)
                {
                    item.Index = newIndex;
                    ++newIndex;
                }

                newIndex = this.Shapes.Count - 1;
                foreach (IShape item in topItems)
                {
                    item.Index = newIndex;
                    --newIndex;
                }
            }
        }
        #endregion

        private bool useHandCursor = true;
        private string _initialstate = string.Empty;
        /// <summary>
        /// New shapes start in the "Normal" editing context; a copy takes its source's value.
        /// </summary>
        private string editingcontext = "Normal";
        private string _text = string.Empty;

        /// <summary>
        /// The thumbnail cache is excluded from serialization and from serialization tests. It is
        /// not copied by the copy constructor, so each instance keeps its own cache.
        /// </summary>
        [NonSerialized]
        [SerializationTestIgnore]
        private readonly ThumbnailCache thumbnailCache = new ThumbnailCache();
    }
}
