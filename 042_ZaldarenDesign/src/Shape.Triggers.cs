/*
 * Gives a shape its part in the trigger system, together with cloning, undo restore, resize
 * snapshots, dial conversion and change events. Every clone overload ends in the virtual
 * Clone(ShapeCloneEventArgs), which puts the copy into a shape collection. Restore records
 * location, rotation, display name and alt text before the base class rewinds the state. It then
 * compares old and new values and raises only the notifications for values that changed. Handlers
 * are kept in the Events list and go through the owning slide when there is one, while many
 * trigger queries pass on to the slide, its root slide, the Triggers collection or each entry in
 * States.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
#pragma warning disable SA1204

namespace Zaldaren.Design
{
    using Action = Zaldaren.Design.Triggers.Action;
    using Resources = Zaldaren.Design.Properties.Resources;

    public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IClipboardProjectDataProvider, ITriggerProvider, IArrangedElement, ITrigger, IResizeable, IResizeableProvider, IAccessibleShape, IShape, IShapeItem, IAssetReferenceDataSource, IAssetUser, IShapePrivateData, IScoringDataProvider, IIssueProviders, IIssueProvider, ITriggerBranching, IVariableUser, IProjectNode, IAiSubInput, IRequireUpdatesAfterCopy, IPlayerShape
    {
        #region Methods

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned shape.</returns>
        public override object Clone()
        {
            // Passes empty clone arguments on, and the next overload pairs them with this shape's
            // own Shapes collection as the target.
            return this.Clone(CloneEventArgs.Empty);
        }

        /// <summary>
        /// Clones into a collection the caller picks, such as another slide's shapes, with empty
        /// clone arguments. Whether an ID is reassigned then depends on the Reason that
        /// CloneEventArgs.Empty carries.
        /// </summary>
        public IShape Clone(IShapeCollection shapes)
        {
            var cloneEventArgs = new ShapeCloneEventArgs(CloneEventArgs.Empty, shapes);
            return Clone(cloneEventArgs);
        }

        public IShape Clone(CloneEventArgs e)
        {
            var cloneEventArgs = new ShapeCloneEventArgs(e, this.Shapes);
            return this.Clone(cloneEventArgs);
        }

        /// <summary>
        /// Every other overload ends here. The copy is added to e.Shapes before its Children are
        /// cleared, so the clone starts with no child shapes whatever base.Clone carried over. A
        /// new default ID is set only when the reason is CloneReason.Copy and this shape has a
        /// collection. Any other reason keeps the ID that base.Clone produced.
        /// </summary>
        public virtual IShape Clone(ShapeCloneEventArgs e)
        {
            var shape = (Shape)base.Clone();

            e.Shapes.Add(shape);
            shape.Children.Clear();

            if (e.Reason == CloneReason.Copy && this.Shapes != null)
            {
                this.Shapes.SetDefaultID(shape);
            }

            return shape;
        }

        /// <summary>
        /// Factory hook: an override can return a larger state type, which SaveRestorePoint and
        /// MovedOnRestore then fill and compare.
        /// </summary>
        protected virtual ShapeRestoreState GetRestoreState()
        {
            return new ShapeRestoreState();
        }

        /// <summary>
        /// Records the pre-restore location and rotation. An override that skips this base leaves
        /// Bounds and Rotation at their defaults, so MovedOnRestore would compare against those.
        /// </summary>
        protected virtual void SaveRestorePoint(ShapeRestoreState rState)
        {
            rState.Bounds = this.Location;
            rState.Rotation = this.Rotation;
        }

        /// <summary>
        /// True when location or rotation differs from the snapshot. Example: the same Location
        /// with rotation 0 saved and 90 now gives true, while identical values give false, and
        /// Restore then skips every move, size and layout notification.
        /// </summary>
        protected virtual bool MovedOnRestore(ShapeRestoreState rstate)
        {
            if (this.Location.Equals(rstate.Bounds) == false)
            {
                return true;
            }

            return this.Rotation.Equals(rstate.Rotation) == false;
        }

        /// <summary>
        /// The shape's own part of an undo snapshot (the keys its older binary form used): what
        /// Restore compares and notifies about, location, rotation, name and alt text.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base data is written first, then the five keys that SetObjectData reads back under
            // the same names.
            base.GetObjectData(info, context);
            info.AddValue("location", _location);
            info.AddValue("rotation", _rotation);
            info.AddValue("name", name);
            info.AddValue("customName", customName);
            info.AddValue("alttext", alttext);
        }

        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            // The base class sees each entry first. After that the || chain stops at the first
            // helper that returns true, and false tells the caller that none of these five keys
            // took the entry.
            return Serialization.GetRectangleF(entry, c, "location", ref _location)
                || Serialization.GetSingle(entry, c, "rotation", ref _rotation)
                || Serialization.GetString(entry, c, "name", ref name)
                || Serialization.GetString(entry, c, "customName", ref customName)
                || Serialization.GetString(entry, c, "alttext", ref alttext);
        }

        public override void Restore(IHistoryState state)
        {
            // A disposed shape is only logged, and the restore still runs in full.
            if (base.IsDisposed)
            {
                Logger.Warning("Shape.Restore called on disposed shape {ShapeGuid} ({ShapeType})", this.Guid, GetType().Name);
            }

            // The snapshot is taken before base.Restore, so MovedOnRestore can compare the old
            // values against the restored ones.
            var rState = this.GetRestoreState();
            this.SaveRestorePoint(rState);

            if (HasLayer)
            {
                // The layer's location is saved before the rewind as well.
                this.Layer.SaveLocation();
            }

            // Captured before the rewind and compared after it, to decide whether name and
            // alt-text notifications are sent.
            var displayName = DisplayName;
            var altText = AltText;

            // Rewinds to the history state, and ClearLayerPath runs right after it.
            base.Restore(state);
            ClearLayerPath();

            if (MovedOnRestore(rState))
            {
                // Move notifications use MoveReason.Reset. The layer gets its own Moving/Moved
                // pair around setting rotation first and then location.
                this.OnMoving(MoveReason.Reset);
                this.OnMoved(MoveReason.Reset);

                if (HasLayer)
                {
                    this.Layer.NotifyMoving(MoveReason.Reset, null);
                    this.Layer.Rotation = Rotation;
                    this.Layer.Location = Location;
                    this.Layer.NotifyMoved(MoveReason.Reset, null);
                }

                // Size is checked on its own. A pure move, such as a 100x50 shape whose X shifts,
                // skips NotifySizeChanged, and only a real size change also calls MakeDirty(true).
                var size = Size;
                if (size.Equals(rState.Bounds.Size) == false)
                {
                    this.NotifySizeChanged();
                    this.MakeDirty(true);
                }

                if (this.Parent != null)
                {
                    // The parent is laid out again for the Bounds property, then the stage context
                    // resizes when the shape has a layer.
                    LayoutTransaction.DoLayout(this.Parent, this, "Bounds");
                }

                if (HasLayer)
                {
                    this.Layer.StageContext?.Resize();
                }
            }

            // Runs whether or not the shape moved.
            base.NotifyTimeChanged();

            // Uses the captured old display name, so handlers get both old and new names.
            if (displayName != DisplayName)
            {
                this.NotifyNameChanged(displayName, DisplayName);
            }

            // Ordinal comparison, so a change only in letter case still counts as an alt-text
            // change.
            if (!string.Equals(altText, AltText, StringComparison.Ordinal))
            {
                ApplicationDispatcher.Messages.Dispatch(new Messages.AltTextChanged(this));
            }

            this.MakeDirty();

            // Without a slide, neither the thumbnail refresh nor the slide trigger change happens.
            var slide = this.Slide;

            if (slide != null)
            {
                slide.NotifyThumbnailChanged();

                // Only shapes that have triggers mark the slide's triggers as changed, and they
                // pass false.
                if (HasTriggers)
                {
                    (slide as ITrigger).Change(false);
                }
            }

            if (this.TimeLayerContext != null)
            {
                this.TimeLayerContext.Invalidate();
            }

            // Listeners get rState, which holds the location and rotation from before the restore.
            this.OnRestored(new ShapeRestoredEventArgs(this, rState));
        }

        #endregion

        #region Trigger Methods

        /// <summary>
        /// The owner is whatever the Triggers collection exposes as ITrigger, which is not
        /// necessarily this shape.
        /// </summary>
        ITrigger ITriggerProvider.Owner
        {
            get
            {
                return this.Triggers.ITrigger;
            }
        }

        /// <summary>
        /// Shapes give every trigger an empty group name.
        /// </summary>
        string ITriggerProvider.TriggerGroupName(ITriggerBase trigger)
        {
            return string.Empty;
        }

        void ITriggerProvider.NotifyTriggerChange()
        {
            this.NotifyTriggerChanged();
        }

        /// <summary>
        /// The shapes offered to triggers come from the slide, so Slide must be set when this is
        /// read.
        /// </summary>
        IShapeCollection ITriggerProvider.Shapes
        {
            get
            {
                return this.Slide.Shapes;
            }
        }

        /// <summary>
        /// ToList builds a new list on each call, so callers can change the returned list without
        /// touching TriggerActions.Items.
        /// </summary>
        public virtual List<TriggerAction> GetSupportedActions()
        {
            // Action.noAction is never offered as a choice.
            return TriggerActions.Items.Where(value => value.Action != Action.noAction).ToList();
        }

        List<IShape> ITriggerProvider.GetAvailableShapes()
        {
            return GetAvailableShapes();
        }

        /// <summary>
        /// Collects the shapes a trigger can target. Motion paths are never included, and the
        /// IndexOf check keeps each shape at most once. On a sub-slide, this shape is left out of
        /// its own slide's shapes, then the owner slide's shapes follow without that exclusion.
        /// Example: a sub-slide holding A, this and path P, with an owner slide holding B and A,
        /// gives A then B.
        /// </summary>
        public List<IShape> GetAvailableShapes()
        {
            var availableShapes = new List<IShape>();
            if (Slide is ISubSlide)
            {
                foreach (var shape in Slide.Shapes)
                {
                    if (shape != this && (shape is IMotionPath) == false && availableShapes.IndexOf(shape) == -1)
                    {
                        availableShapes.Add(shape);
                    }
                }

                // The hard casts require the sub-slide's Owner to be an ISubSlides; any other
                // owner throws InvalidCastException.
                foreach (var shape in ((ISubSlides)((ISubSlide)Slide).Owner).Slide.Shapes)
                {
                    if ((shape is IMotionPath) == false && availableShapes.IndexOf(shape) == -1)
                    {
                        availableShapes.Add(shape);
                    }
                }
            }
            else
            {
                // On an ordinary slide the shape itself is not excluded.
                foreach (var shape in Slide.Shapes)
                {
                    if ((shape is IMotionPath) == false && availableShapes.IndexOf(shape) == -1)
                    {
                        availableShapes.Add(shape);
                    }
                }
            }

            return availableShapes;
        }

        /// <summary>
        /// Only forwards InternalCanHaveTriggers, which a derived shape can override to return
        /// false.
        /// </summary>
        bool ITriggerProvider.CanHaveTriggers => InternalCanHaveTriggers;

        protected virtual bool InternalCanHaveTriggers => true;

        #endregion

        #region IArrangedElement Members

        SizeF IArrangedElement.GetPreferredSize(SizeF proposedSize)
        {
            // Has no size preference and returns the proposed size unchanged.
            return proposedSize;
        }

        void IArrangedElement.PerformLayout(IArrangedElement affectedElement, string propertyName)
        {
            this.PerformLayout(new LayoutEngineEventArgs(affectedElement, propertyName));
        }

        void IArrangedElement.SetBounds(RectangleF bounds, BoundsSpecified specified)
        {
            // For RectangleF, Top equals Y, so the whole rectangle goes to SetBoundsCore with
            // empty BoundsArgs.
            this.SetBoundsCore(bounds.X, bounds.Top, bounds.Width, bounds.Height, specified, BoundsArgs.Empty);
        }

        /// <summary>
        /// Location rotated by Rotation through ImagingHelper. IArrangedElement.Bounds reports this
        /// value, while IShapeItem.Bounds reports the unrotated Location.
        /// </summary>
        public RectangleF RotatedLocation
        {
            get
            {
                return ImagingHelper.RotateRectangle(this.Location, this.Rotation);
            }
        }

        RectangleF IArrangedElement.Bounds
        {
            get
            {
                return this.RotatedLocation;
            }
        }

        IArrangedElementCollection<IShape> IArrangedElement.Children
        {
            get
            {
                // The cast binds before ??, so a null Children falls back to the empty collection
                // and layout code can iterate without a null check.
                return (IArrangedElementCollection<IShape>)Children ?? ArrangedElementCollection<IShape>.Empty;
            }
        }

        IArrangedElement IArrangedElement.Container
        {
            get
            {
                return this.Parent as IArrangedElement;
            }
        }

        RectangleF IArrangedElement.DisplayRectangle
        {
            get
            {
                // Local coordinates with origin 0,0 instead of Location. Example: a 200x80 shape
                // at (50,30) gives (0,0,200,80).
                return new RectangleF(
                    0,
                    0,
                    this.Width,
                    this.Height);
            }
        }

        /// <summary>
        /// Same box as DisplayRectangle, but virtual so a derived shape can report a different one.
        /// </summary>
        public virtual RectangleF BoundingRectangle
        {
            get
            {
                return new RectangleF(
                    0,
                    0,
                    this.Width,
                    this.Height);
            }
        }

        bool IArrangedElement.ParticipatesInLayout
        {
            get
            {
                // A shape whose layout is suspended is left out of its container's layout.
                return IsLayoutSuspended == false;
            }
        }
        #endregion

        List<Guid> ITrigger.SpecialVariableGuids()
        {
            // Null when the slide has no root slide; Slide itself must not be null.
            return Slide.RootSlide?.SpecialVariableGuids();
        }

        #region ITrigger Implementation

        ISlide ITrigger.RootSlide
        {
            get
            {
                return Slide.RootSlide;
            }
        }

        /// <summary>
        /// Highlighting passes to the slide, and nothing happens when the slide is null or not an
        /// ITrigger.
        /// </summary>
        void ITrigger.HighlightShape(IShape shape)
        {
            (Slide as ITrigger)?.HighlightShape(shape);
        }

        void ITrigger.HighlightShapes(IEnumerable<IShape> shapes)
        {
            (Slide as ITrigger)?.HighlightShapes(shapes);
        }

        bool ITrigger.AssignsValueToVariable
        {
            get
            {
                return false;
            }
        }

        public virtual void OnSlideTriggersChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Searches only this shape's own Triggers, not the triggers of its states.
        /// </summary>
        public virtual ITriggerBase FindTriggerByAction(Action actionName, Guid targetGuid)
        {
            return Triggers.FindTriggerByAction(actionName, targetGuid);
        }

        /// <summary>
        /// Marks the shape dirty, raises this shape's Changed event, and invalidates when value is
        /// true. It then passes the same flag to the slide. A null Slide is skipped, but a non-null
        /// slide that is not an ITrigger makes the cast throw.
        /// </summary>
        void ITrigger.Change(bool value)
        {
            MakeDirty();

            Change(value);
            ((ITrigger)Slide)?.Change(value);
        }

        void ITrigger.AddHistory(string name)
        {
            AddHistory(name);
        }

        #region Custom Triggers

        public virtual List<TriggerEvent> GetCustomEvents()
        {
            // Null by default, and SupportsEvent treats null and an empty list the same way.
            return null;
        }

        #endregion

        public virtual IEnumerable<IClosedCaptionedAudio> GetCaptionableAudio()
        {
            return [];
        }

        /// <summary>
        /// This default id is one that SupportsEvent reports as supported.
        /// </summary>
        public virtual string DefaultTriggerEvent => "OnClick";
        public virtual bool UseDefaultTriggerEvent => false;

        /// <summary>
        /// Case-insensitive lookup of built-in event ids. Listed ids return a fixed answer,
        /// OnDialTurns depends on the dial, and any other id is checked against GetCustomEvents.
        /// Example: "onclick" gives true, "OnNextButtonClick" gives false, and an unlisted
        /// "OnSwipe" gives true only if a custom event has that Id.
        /// </summary>
        public virtual bool SupportsEvent(string eventId)
        {
            if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnClickFailure", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnKeyPress", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnHover", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnMouseHover", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnNextButtonClick", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnStateChange", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnDrop", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnIntersect", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnStopIntersect", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnStart", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnEnd", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnSliderMoves", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnEntersSlide", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnLeavesSlide", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            if (string.Compare(eventId, "OnDialTurns", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Reading DialData creates the dial data on first use, so this check can allocate
                // it. A dial type of None means OnDialTurns is not supported.
                return DialData.DialType != Enums.DialType.None;
            }

            // A null or empty custom list gives false for every unlisted id.
            var customEvent = GetCustomEvents();

            return customEvent is { Count: > 0 } && customEvent.Any(value => string.Compare(eventId, value.Id, StringComparison.OrdinalIgnoreCase) == 0);
        }

        public virtual bool SupportsAction(Action action)
        {
            // Accepts every action by default; an override can narrow this.
            return true;
        }

        IAssets ITrigger.Assets
        {
            get
            {
                return Project.Assets;
            }
        }

        bool ITrigger.Edit()
        {
            // Does nothing and reports false.
            return false;
        }

        List<TriggerAction> ITrigger.SupportedActions()
        {
            return GetSupportedActions();
        }

        bool ITrigger.Pause
        {
            get
            {
                return Pause;
            }
        }

        bool ITrigger.ImmediateAction
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IResizeable Members

        object IResizeable.Save()
        {
            // Snapshot for a resize pass: raw bounds, text, slide size, the default font size with
            // the slide size it belongs to, four state flags and the line and arrow-head scales.
            return new ShapeResizeState
            {
                Bounds = _location,
                Text = InternalText,
                SlideSize = slidesize,
                AppearanceDefaultFontSize = Appearance.GetDefaultFontSize(),
                AppearanceDefaultFontSlideSize = Slide.Size,
                UserDefinedLocation = GetState(Shape.STATE_USERDEFINEDLOCATION),
                UserDefinedSize = GetState(Shape.STATE_USERDEFINEDSIZE),
                UserPlaceholderLocation = GetState(Shape.STATE_USERPLACEHOLDERLOCATION),
                Resized = GetState(Shape.STATE_RESIZED),
                LineWidthScale = Appearance.LineStyle.LineWidthScale,
                ArrowHeadScale = Appearance.LineStyle.ArrowHeadScale,
            };
        }

        void IResizeable.Restore(object state)
        {
            // The cast requires an object produced by Save. The font size is restored first, and
            // _location and slidesize are written as fields directly.
            var resizeState = (ShapeResizeState)state;

            Appearance.SetDefaultFontSize(resizeState.AppearanceDefaultFontSize);
            slidesize = resizeState.SlideSize;
            InternalText = resizeState.Text;
            _location = resizeState.Bounds;
            SetState(Shape.STATE_USERDEFINEDLOCATION, resizeState.UserDefinedLocation);
            SetState(Shape.STATE_USERDEFINEDSIZE, resizeState.UserDefinedSize);
            SetState(Shape.STATE_USERPLACEHOLDERLOCATION, resizeState.UserPlaceholderLocation);
            SetState(Shape.STATE_RESIZED, resizeState.Resized);

            // The shape is marked dirty before the line and arrow-head scales are put back.
            this.MakeDirty();
            Appearance.LineStyle.LineWidthScale = resizeState.LineWidthScale;
            Appearance.LineStyle.ArrowHeadScale = resizeState.ArrowHeadScale;
        }

        public virtual void AddResizeableObjects(IResizeableService service)
        {
            // Registers this shape first, then lets the States collection register its own
            // resizeable objects, so a resize pass also reaches the states.
            service.Add(this);

            ((IResizeableProvider)States).AddResizeableObjects(service);
        }

        #endregion

        #region IShapeItem Members

        void IShapeItem.Invalidate()
        {
            // Does nothing when there is no layer.
            this.Layer?.Invalidate();
        }

        public void ClearShadowCache()
        {
            // Needs both HasLayer and a non-null layer; otherwise there is no cache to clear.
            if (HasLayer)
            {
                this.Layer?.ClearShadowCache();
            }
        }

        public virtual IEnumerable<IPotentialIssue> GetIssues(CancellationToken cancellationToken)
        {
            // The base shape reports no issues of its own; its states are covered by
            // GetIssueProviders.
            return [];
        }

        IEnumerable<IIssueProvider> IIssueProviders.GetIssueProviders(CancellationToken cancellationToken)
        {
            // This is a lazy iterator, so the check runs only when enumeration starts. The shape
            // itself comes first, then the providers of each state, with the token checked before
            // each one.
            cancellationToken.ThrowIfCancellationRequested();

            yield return this;

            if (HasStates)
            {
                foreach (var provider in States.AsReadOnly().SelectMany(state => ((IIssueProviders)state).GetIssueProviders(cancellationToken)))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    yield return provider;
                }
            }
        }

        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
        {
            // States are checked before the shape's own triggers, a state with null Triggers is
            // skipped, and the first match returns true at once.
            if (HasStates)
            {
                foreach (var shapeState in States)
                {
                    if (shapeState.Triggers != null && shapeState.Triggers.HasBranching(triggerBranchingType))
                    {
                        return true;
                    }
                }
            }

            return this.Triggers.HasBranching(triggerBranchingType);
        }

        RectangleF IShapeItem.Bounds
        {
            get
            {
                return Location;
            }
        }
        #endregion

        #region Dial Methods

        /// <summary>
        /// Created on first read and kept in dialData. RemoveDial reads the field directly to tell
        /// whether it exists yet.
        /// </summary>
        public IDialData DialData => this.dialData ??= new DialData(this);

        public DialShapeManager DialShapeManager => dialShapeManager;

        public IDialData GetDefaultShapeDialData()
        {
            // A state shape reads the dial data of the shape that owns its state, because its
            // Slide is that IShapeState. The cast throws if Slide is something else.
            return IsStateShape == false ? DialData : ((IShapeState)Slide).Shape.DialData;
        }

        public void ConvertToDial()
        {
            // Records a history entry, then sets the type to Dial, which creates the dial data if
            // needed.
            this.AddHistory(Resources.ConvertToDial);
            this.DialData.DialType = Enums.DialType.Dial;
        }

        /// <summary>
        /// When no dial data exists yet, reading DialData creates it and only its type is set to
        /// None. Otherwise the existing data is added to an undo group and reset to its defaults
        /// inside that group.
        /// </summary>
        public void RemoveDial()
        {
            this.AddHistory(Resources.RemoveDial);

            if (this.dialData == null)
            {
                this.DialData.DialType = Enums.DialType.None;
                return;
            }

            using (var undoGroup = this.UndoManager.BeginUndoGrouping(Resources.RemoveDial))
            {
                undoGroup.Add(this.dialData);
                this.dialData.ResetToDefaults();
            }
        }

        private bool IsDialShape()
        {
            // For state shapes this uses the owning shape's dial data, so a state counts as a dial
            // when its owner is one.
            return this.GetDefaultShapeDialData().DialType != Enums.DialType.None;
        }

        #endregion

        private void FireEvent(object eventId, EventArgs e)
        {
            this.FireEvent(eventId, e, null);
        }

        private void FireEvent(object eventId, EventArgs e, EventHandler callBack)
        {
            // Looks up the handler stored under eventId, and nothing fires when none was added.
            var handler = this.Events[eventId];
            if (handler != null)
            {
                this.FireEvent(this, handler, e, callBack);
            }
        }

        internal void FireEvent(object sender, Delegate handler, EventArgs e)
        {
            this.FireEvent(sender, handler, e, null);
        }

        internal void FireEvent(object sender, Delegate handler, EventArgs e, EventHandler callBack)
        {
            // With a slide, the handler and callBack go to the slide's FireEvent. Without one, the
            // handler runs directly through DynamicInvoke and callBack is not used.
            var slide = this.Slide;

            if (slide != null)
            {
                slide.FireEvent(sender, handler, e, callBack);
            }
            else
            {
                handler.DynamicInvoke(sender, e);
            }
        }

        #region Events - Changed

        /// <summary>
        /// Event that is fired when a property has changed that requires the project to be marked as dirty.
        /// </summary>
        public event EventHandler Changed
        {
            add
            {
                this.Events.AddHandler(EventChanged, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventChanged, value);
            }
        }

        protected virtual void OnChanged(EventArgs e)
        {
            this.FireEvent(EventChanged, e);
        }

        /// <summary>
        /// Raises Changed, then invalidates unless invalidate is false. ITrigger.Change passes its
        /// own flag through here.
        /// </summary>
        public void Change(bool invalidate = true)
        {
            this.OnChanged(EventArgs.Empty);

            if (invalidate)
            {
                this.Invalidate();
            }
        }
        #endregion

        #region Events - GotFocus
        public event EventHandler GotFocus
        {
            add
            {
                this.Events.AddHandler(EventGotFocus, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventGotFocus, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnGotFocus(EventArgs e)
        {
            this.FireEvent(EventGotFocus, e);
        }

        public void NotifyGotFocus()
        {
            this.OnGotFocus(EventArgs.Empty);
        }
        #endregion

        #region Events - LostFocus
        public event EventHandler LostFocus
        {
            add
            {
                this.Events.AddHandler(EventLostFocus, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventLostFocus, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnLostFocus(EventArgs e)
        {
            // Handlers run first, then the shape is reset to its initial state.
            this.FireEvent(EventLostFocus, e);
            this.ResetToInitialState(true);
        }

        public void NotifyLostFocus()
        {
            this.OnLostFocus(EventArgs.Empty);
        }
        #endregion

        #region Events - SizeChanged
        public event EventHandler SizeChanged
        {
            add
            {
                this.Events.AddHandler(EventSizeChanged, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventSizeChanged, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnSizeChanged(EventArgs e)
        {
            // ScaleStateShapes runs before the SizeChanged handlers, and the thumbnail is cleared
            // after them.
            this.ScaleStateShapes();
            this.FireEvent(EventSizeChanged, e);
            this.ClearThumbnail();
        }

        protected internal void NotifySizeChanged()
        {
            this.OnSizeChanged(EventArgs.Empty);
            // The layer's own size notification comes after the shape's event and receives false.
            this.layer?.NotifySizeChanged(false);
        }

        #endregion

        #region Events - TextChanged
        public event EventHandler TextChanged
        {
            add
            {
                this.Events.AddHandler(EventTextChanged, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventTextChanged, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnTextChanged(EventArgs e)
        {
            this.FireEvent(EventTextChanged, e);

            // A text change on a title placeholder tells the slide its name changed, but only
            // while the slide's name is empty.
            if (this.Slide is ISlide slide && slide.NameIsEmpty && PlaceholderType == Enums.PlaceholderType.Title)
            {
                slide.NotifyNameChanged();
            }

            // Before the shape is initialized, neither the text message nor issue reporting runs,
            // though the event itself still fires.
            if (IsInitialized)
            {
                ApplicationDispatcher.Messages.Dispatch(new Messages.TextChanged(this));
                ReportIssues();
            }
        }

        public void NotifyTextChanged()
        {
            this.OnTextChanged(EventArgs.Empty);
        }
        #endregion

        #region Events - NameChanged
        public event EventHandler NameChanged
        {
            add
            {
                this.Events.AddHandler(EventNameChanged, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventNameChanged, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnNameChanged(NameChangedEventArgs e)
        {
            // For a shape inside a state, the owning shape's time layer is invalidated and its
            // accessible name refreshed; otherwise this shape's own layer is. Both paths need a
            // TimeLayerContext.
            if (this.Slide is IShapeState state)
            {
                state.Shape.TimeLayerContext.Layer.Invalidate();
                state.Shape.TimeLayerContext.Layer.NotifyAccessibleNameChanged();
            }
            else
            {
                this.TimeLayerContext.Layer.Invalidate();
                this.TimeLayerContext.Layer.NotifyAccessibleNameChanged();
            }

            this.FireEvent(EventNameChanged, e);
            // The reactive subject gets a new value for this shape after the event handlers have
            // run.
            Reactive.Subjects.WhenShapeNameChanged.OnNext(Reactive.ShapeNameObservableValue.Create(this));
        }

        protected internal void NotifyNameChanged(string oldName, string newName)
        {
            // The event always fires, but the NameChanged message is dispatched only after
            // initialization.
            this.OnNameChanged(new NameChangedEventArgs(oldName, newName));

            if (IsInitialized)
            {
                ApplicationDispatcher.Messages.Dispatch(new Messages.NameChanged(this));
            }
        }
        #endregion

        #region Events - Editing
        public event EventHandler Editing
        {
            add
            {
                this.Events.AddHandler(EventEditing, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventEditing, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEditing(EventArgs e)
        {
            // Thumbnail updates stay suspended until OnEdited calls ResumeThumbnailUpdate.
            this.SuspendThumbnailUpdate();

            this.FireEvent(EventEditing, e);
        }

        protected internal void NotifyEditing()
        {
            this.OnEditing(EventArgs.Empty);
        }
        #endregion

        #region Events - Edited
        public event EventHandler Edited
        {
            add
            {
                this.Events.AddHandler(EventEdited, value);
            }

            remove
            {
                this.Events.RemoveHandler(EventEdited, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEdited(EventArgs e)
        {
            this.ResumeThumbnailUpdate(true, true);

            this.FireEvent(EventEdited, e);
        }

        protected internal void NotifyEdited()
        {
            this.OnEdited(EventArgs.Empty);
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// Hit testing uses the line width from the shape's appearance; an override can widen it.
        /// </summary>
        public virtual float HitTestLineWidth => this.Appearance.LineStyle.LineWidth;

        #endregion

        #region HardCode Theme Methods

        /// <summary>
        /// Fixes theme colors on the shape's own Appearance and on InternalAppearance when present.
        /// For each state it also fixes the state's appearance and recurses into the state's child
        /// shapes through their overrides.
        /// </summary>
        public virtual void HardcodeThemeColors(DrawingTheme drawingTheme)
        {
            Appearance.HardcodeThemeColors(drawingTheme);

            this.InternalAppearance?.HardcodeThemeColors(drawingTheme);

            if (this.HasStates == false)
            {
                return;
            }

            foreach (var state in States)
            {
                state.Appearance.HardcodeThemeColors(drawingTheme);

                foreach (var shape in state.Shapes)
                {
                    shape.HardcodeThemeColors(drawingTheme);
                }
            }
        }

        /// <summary>
        /// Unlike colors, fonts are only pushed down to shapes inside states; the shape's own
        /// appearance is not touched here.
        /// </summary>
        public virtual void HardcodeThemeFonts(DrawingTheme drawingTheme)
        {
            if (this.HasStates == false)
            {
                return;
            }

            foreach (var state in States)
            {
                foreach (var shape in state.Shapes)
                {
                    shape.HardcodeThemeFonts(drawingTheme);
                }
            }
        }

        #endregion

        #region RTF Methods

        public virtual void ConvertRtfTextToDocumentState()
        {
            // Shapes without states have nothing to convert; otherwise each state converts its own
            // text.
            if (this.HasStates == false)
            {
                return;
            }

            foreach (var state in this.States)
            {
                state.ConvertRtfTextToDocumentState();
            }
        }

        #endregion

        #region Validation Methods

        public virtual bool ValidateInternalState()
        {
            // Valid by default; an override can report an inconsistent internal state.
            return true;
        }

        #endregion

        #region Analytics
        public virtual IDictionary<string, object> CreateAnalyticsProperties()
        {
            // The int casts truncate toward zero, so Left 12.7 becomes 12 and -3.9 becomes -3.
            // shape_type is the full runtime type name, namespace included.
            return new Dictionary<string, object>
            {
                { "shape_type", GetType().ToString() },
                { "shape_left", (int)Left },
                { "shape_top", (int)Top },
                { "shape_width", (int)Width },
                { "shape_height", (int)Height }
            };
        }
        #endregion
    }
}
