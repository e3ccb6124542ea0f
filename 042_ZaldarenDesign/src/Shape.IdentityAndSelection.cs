/*
 * Partial part of the abstract Shape that covers identity, naming, ownership and selection. It
 * builds the set of manifest feature names a shape needs, lists and guards the variables it uses,
 * builds dotted keys from the slide and parent chain, and keeps the GUIDs of triggers, states and
 * scoring feedback in step when a GUID changes. Names and type names join a base string with a
 * numeric id suffix, and each change is reported through NotifyNameChanged with the name from
 * before the change. A nestable size-lock counter stops ScaleStateShapes from running again while
 * it rescales the shapes of sibling states. Selection goes to stage layers, timeline layers or
 * both, inside a suspended thumbnail update.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Linq.Expressions;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Globalization;
using Zaldaren.Design.Shapes;
using Zaldaren.Collections.Generic;
using System.Collections.Concurrent;
using Zaldaren.Caching;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text.Forms;

namespace Zaldaren.Design
{
    public abstract partial class Shape : TimeCollectionItem, IClipboardProjectDataProvider, IAppearanceCallback

    {

        /// <summary>
        /// Builds a new set on every read, so a caller can change the result without affecting the
        /// shape. A feature name is added only when the shape uses something beyond the defaults: a
        /// custom name, asset features, emphasis animations, trigger features, a text scale other
        /// than 1, suppressed issues, or non-default rounded corners. Because the result is a
        /// HashSet, a name reported by both the asset and several triggers appears once.
        /// </summary>
        public virtual System.Collections.Generic.ISet<string> ManifestFeatureNames
        {
            get
            {
                var result = new System.Collections.Generic.HashSet<string>();

                // Reads the backing field rather than CustomName, so a display name that comes
                // only from the asset does not add the custom-name feature.
                if (!string.IsNullOrEmpty(customName))
                {
                    result.Add(Zaldaren.Model.ManifestFeatures.CustomShapeName.FeatureName);
                }

                if (this.Asset is IManifestFeatureData asset)
                {
                    result.UnionWith(asset.ManifestFeatureNames);
                }

                if (this.Animations.EmphasisAnimations.Any())
                {
                    result.Add(Zaldaren.Model.ManifestFeatures.EmphasisAnimations.FeatureName);
                }

                // Each trigger is cast to IManifestFeatureData, so every trigger in the collection
                // has to implement it for this union to succeed.
                result.UnionWith(Triggers.SelectMany(trigger => ((IManifestFeatureData)trigger).ManifestFeatureNames));

                // Treats the scale factor as different from 1 only beyond a tolerance of 0.00001,
                // so tiny floating-point noise around 1 adds no feature.
                if (Zaldaren.Utility.FloatingPointHelper.NotEqual(builtInDefaultTextScaleFactor, 1, 0.00001))
                {
                    result.Add(Zaldaren.Model.ManifestFeatures.UseNewFontScaling.FeatureName);
                }

                if (IssueData.HasSuppressedIssues)
                {
                    result.Add(Zaldaren.Model.ManifestFeatures.SuppressedAccessibilityIssues.FeatureName);

                }

                // Rounded corners count only on shapes that support them, and only when their
                // value differs from the default.
                if(SupportsRoundedCorners && !RoundedCornersIsDefault()) 
                {
                    result.Add(Zaldaren.Model.ManifestFeatures.RoundedCorners.FeatureName);
                }

                return result;
            }
        }
        private IssueData issueData;
        /// <summary>
        /// Created on first read, so this property never returns null and even a plain query such
        /// as HasSuppressedIssues allocates the data.
        /// </summary>
        public IssueData IssueData { get { return this.issueData ?? (this.issueData = new IssueData()); } }

        public virtual bool ShowUICues
        {
            get
            {
                return false;
               
            }
        }

        public virtual ITextFormatter GetTextFormatter(EditEventArgs e)
        {
            return null;
        }

        /// <summary>
        /// Gathers references in a fixed order: the triggers first, then each state when the shape
        /// has states, then one entry for the dial variable when the shape is a dial. A new list is
        /// returned on each call, and a variable used in several places appears once for each use.
        /// </summary>
        public virtual IList<VariableReferenceItem> GetVariablesUsed()
        {
            System.Collections.Generic.List<VariableReferenceItem> variables = new System.Collections.Generic.List<VariableReferenceItem>(this.Triggers.GetVariablesUsed());

            if (this.HasStates)
            {
                foreach (var shapeState in this.States)
                {
                    variables.AddRange(shapeState.GetVariablesUsed());
                }
            }

            if (this.DialData.DialType != Zaldaren.Enums.DialType.None)
            {
                // The dial entry records the variable's GUID, this shape's GUID, a description
                // formatted with DisplayName, and the shape itself as the user.
                variables.Add(new VariableReferenceItem(this.DialData.Variable.Guid, this.Guid, string.Format(Zaldaren.Design.Properties.Resources.DialVariableReferenceString, this.DisplayName), this));
            }

            return variables;
        }
        /// <summary>
        /// Refuses deletion only for the variable the dial is bound to. Any variable is deletable
        /// when the shape is not a dial. The out message is formatted on every call, including
        /// calls that return true, and formatting it reads Slide.Name.
        /// </summary>
        bool IVariableUser.CanDelete(IVariable var, out string deleteMessage)
        {
            deleteMessage = string.Format(Zaldaren.Design.Properties.Resources.CantDeleteDialVariableWhileInUse, var.Name, this.Name, this.Slide.Name);

            if (this.DialData.DialType == Zaldaren.Enums.DialType.None)
                return true;

            return var.Guid != this.DialData.Variable.Guid;
        }

        /// <summary>
        /// Result is the slide key, a dot, the ancestors' unique keys from outermost to innermost
        /// each followed by a dot, then this shape's key. Each parent is inserted at the same index
        /// i, just after the slide's dot, so walking upward pushes nearer parents to the right. For
        /// slide key S, grandparent G, parent P and shape X: "S." becomes "S.P.", then "S.G.P.",
        /// and the final append gives "S.G.P.X".
        /// </summary>
        public override string GetAbsoluteKey(object context)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(this.Slide.GetAbsoluteKey(context));
            sb.Append(".");
            
            if (this.HasParent)
            {
                //Prepend parent keys working up the tree. 
                var i = sb.Length;
                for (var parent = this.Parent; parent is not null; parent = parent.Parent)
                {
                    // The dot goes in first and the key second at the same index, so the dot ends
                    // up after the key.
                    sb.Insert(i, ".");
                    sb.Insert(i, parent.UniqueKey);
                }
            }
            sb.Append(this.UniqueKey);

            return sb.ToString();
        }

        /// <summary>
        /// The path is this shape's key relative to its own slide, as computed by the slide.
        /// </summary>
        public virtual string GetPublishPath()
        {
            return this.Slide.GetRelativeKey(this, this.Slide);
        }
        /// <summary>
        /// The parent link is cleared before base removal runs. After that, a dial variable no
        /// longer used anywhere is removed, the slide is told that its triggers changed, and
        /// finally the Removed message is broadcast.
        /// </summary>
        protected override void OnRemoved(EventArgs e)
        {
            this.Parent = null;
            base.OnRemoved(e);

            // Need to clean up if this shape had a variable associated with it.
            if (dialData is not null)
            {// If the dial variable is no longer used. It should be deleted from the project.
                dialData.RemoveVariableIfUnusedElsewhere();
            }

            // Only shapes with triggers notify the slide. The notice is skipped while disposing
            // and when the shape has no slide.
            if(!IsDisposing && HasTriggers && Slide is not null)
            {
                ((Zaldaren.Design.Triggers.ITrigger)Slide).Change(false);    
            }

            ApplicationDispatcher.Messages.Dispatch<Shape.Messages.Removed>(new Shape.Messages.Removed(this));
        }

        /// <summary>
        /// Selection state is held by the stage layer, so a shape without a layer is never
        /// selected.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return this.HasLayer && this.Layer.Selected;
            }
        }

        public virtual void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            this.Project.OnShapeButtonClicked(e);
        }
        /// <summary>
        /// Scales from the layer's OldLocation rather than the current Location and keeps the
        /// top-left corner. For example, old bounds of 100x50 at (10,20), scaled by 2 and 0.5,
        /// become 200x25 at (10,20). Because the base is OldLocation, repeating a call with the
        /// same factors gives the same bounds.
        /// </summary>
        public virtual void ScaleStateShape(float scaleX, float scaleY)
        {
            RectangleF old = this.Layer.OldLocation;
            RectangleF newRect = new RectangleF(old.Left, old.Top, (float)(old.Width * scaleX), (float)(old.Height * scaleY));
            this.Location = newRect;
        }

        /// <summary>
        /// If the shape this slide is on has states, then the other state shapes should be scaled to the same size, if necessary.
        /// </summary>
        private void ScaleStateShapes()
        {
            // While the lock count is above zero this method does nothing, so a nested call made
            // during the rescale is ignored. The lock is released in finally even if a state shape
            // throws.
            if (!SizeLocked)
            {
                BeginSizeLock();
                try
                {
                    IShape visibleShape = this.VisibleContextShape();

                    // Rescaling is driven only from a shape that is not itself part of a state,
                    // that has states, and that is not this shape.
                    if (visibleShape != null && !visibleShape.IsPartOfState && visibleShape.HasStates && visibleShape != this)
                    {
                        foreach (IShapeState state in visibleShape.States)
                        {
                            IShape defShape = ((IShapeStateInfo)state).ShapeOnState;
                            if (defShape != null && defShape != this)
                            {
                                // Only state shapes that were sized by the user, or that are the
                                // default shape, are rescaled. Other states keep their own size.
                                if (defShape.UserDefinedSize || defShape.IsDefaultShape)
                                {
                                    // The factor is the current size over the layer's previous
                                    // size: a width of 150 against an old width of 100 gives 1.5.
                                    // The result is passed through ImagingHelper.Clamp before it
                                    // is applied.
                                    System.Drawing.SizeF factor = new System.Drawing.SizeF((float)(this.Width / (float)this.Layer.OldLocation.Width), (float)(this.Height / (float)this.Layer.OldLocation.Height));
                                    factor = Zaldaren.Drawing.Imaging.ImagingHelper.Clamp(factor);
                                    // Locking the target shape makes any ScaleStateShapes run on
                                    // it during its resize return at once, so the rescale does not
                                    // cascade.
                                    defShape.BeginSizeLock();
                                    try
                                    {
                                        defShape.ScaleStateShape(factor.Width, factor.Height);
                                    }
                                    finally
                                    {
                                        defShape.EndSizeLock();
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    EndSizeLock();
                }
            }
        }
        
        /// <summary>
        /// Issue reporting is skipped while dirty-marking or layout is suspended, so batched edits
        /// do not each send a ReportIssues message.
        /// </summary>
        public void ReportIssues()
        {
            if (!IsMakeDirtySuspended && !IsLayoutSuspended)
                ApplicationDispatcher.Messages.Dispatch<Shape.Messages.ReportIssues>(new Shape.Messages.ReportIssues(this));
        }
        
        #region Guid's

        /// <summary>
        /// Sends one GUID change to the base item, the triggers, every state, and the scoring
        /// feedback reference, so references held in any of them follow the renamed item.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);

            //update our trigger guid's
            this.InternalTriggers.UpdateGuids(e);

            //update our states guid's
            if (this.States != null)
            {
                foreach (IShapeState state in this.States)
                    state.UpdateGuids(e);
            }

            if (HasScoringData)
            {
                IScoringData scoringData = GetScoringDataInstance();
                // An empty old GUID is ignored, so an unset feedback GUID is never rewritten to
                // the new value.
                if (e.OldGuid != Guid.Empty && e.OldGuid == scoringData.FeedbackGuid)
                {
                    scoringData.FeedbackGuid = e.NewGuid;    
                }
            }
        }
        /// <summary>
        /// Works on the shape passed in, not on this one. Each state gets a fresh GUID, resets its
        /// own nested GUIDs, and then receives the old-to-new change so that references inside it
        /// point at the new value.
        /// </summary>
        public virtual void ResetGuids(IShape shape)
        {
            //update our states guid's
            if (shape.States != null)
            {
                foreach (IShapeState state in shape.States)
                {
                    System.Guid oldGuid = state.Guid;

                    System.Guid newGuid = Guid.NewGuid();
                    state.Guid = newGuid;
                    state.ResetGuids(state);

                    state.UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
                }
            }
        }

        /// <summary>
        /// When a shape that is not part of a state gets a new GUID and is a dial, its variable is
        /// reset. Copies that live inside states keep their variable.
        /// </summary>
        protected override void OnGuidChanged(Zaldaren.Collections.GuidChangedEventArgs e)
        {
            base.OnGuidChanged(e);

            //If this is not a part of a state, then if we are dial, we should update the variable too.
            if (!this.IsPartOfState)
            {
                if (dialData is not null && dialData.DialType != Zaldaren.Enums.DialType.None)
                {
                    dialData.ResetVariable();
                }
            }
        }
        #endregion

        #region Size Locking

        /// <summary>
        /// Nesting depth of BeginSizeLock calls. Interlocked keeps increments and decrements
        /// atomic.
        /// </summary>
        private int locksizecount;

        public void BeginSizeLock()
        {
            Interlocked.Increment(ref locksizecount);
        }
        public void EndSizeLock()
        {
            // A decrement below zero is reset to 0, so an unmatched EndSizeLock cannot leave a
            // negative count that would cancel out a later BeginSizeLock.
            if (Interlocked.Decrement(ref locksizecount) < 0)
            {
                locksizecount = 0;
            }
        }
        public bool SizeLocked
        {
            get { return locksizecount > 0; }
        }
        #endregion

        #region IDragDropShape Members

        private IDragDropProperties dragDropProperties;
        /// <summary>
        /// Created on first read. The setter accepts null, which makes HasDragDropProperties false
        /// again.
        /// </summary>
        public IDragDropProperties DragDropProperties
        {
            get { return this.dragDropProperties ?? (this.dragDropProperties = new DragDropProperties()); }
            set { this.dragDropProperties = value; }
        }

        /// <summary>
        /// Follows the ShouldSerialize naming pattern, so serializers that honour it skip the
        /// property until it has been created or assigned. Because the getter creates the value,
        /// even a read makes it serialize.
        /// </summary>
        private bool ShouldSerializeDragDropProperties()
        {
            return HasDragDropProperties;
        }

        public bool HasDragDropProperties
        {
            get { return dragDropProperties is not null; }
        }

        /// <summary>
        /// A trigger whose event string is exactly "OnDrop" (ordinal, case-sensitive) makes the
        /// shape a drag item. Otherwise the slide decides.
        /// </summary>
        public virtual bool IsDragItem
        {
            get
            {
                foreach (ITriggerBase trigger in this.Triggers)
                {
                    if (string.Compare(trigger.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) == 0)
                    {
                        return true;
                    }
                }
                return this.Slide.IsDragItem(this);
            }
        }
        public bool IsDropTarget()
        {
            return this.Slide.IsDropTarget(this);
        }
        #endregion

        #region IStageDataProvider Members
        /// <summary>
        /// For a shape that lives on a state (its slide is an IShapeState), this is the shape that
        /// owns the state. Otherwise it is this shape.
        /// </summary>
        protected IShape RootShape
        {
            get
            {
                IShapeState state = this.Slide as IShapeState;
                if (state is not null)
                    return state.Shape;

                return this;
            }
        }
        /// <summary>
        /// The fill transparency applies only when the appearance has a transparent fill and the
        /// shape is interactive in some way: its root has triggers or takes part in the drag, it is
        /// a state shape, it is clickable on the root slide, or it is a dial.
        /// </summary>
        public virtual bool ShouldApplyTransparentFill(VectorDataArgs e)
        {
            //only show transparency for shapes with triggers or shapes that may need it (triggers, states, dial, ect..).
            return (RootShape.HasTriggers || RootShape.IsPartOfDragOperation(e.StageObject) || this.IsStateShape || this.Slide.RootSlide.IsClickableShape(RootShape) || this.IsDialShape()) && e.Appearance.HasTransparentFill;
        }
        /// <summary>
        /// Returns false when the layer has no layer collection. Otherwise handles are shown for a
        /// visible shape that is selected itself, has a selected motion path that belongs to it,
        /// has a selected descendant, or is a dial.
        /// </summary>
        public virtual bool ShouldShowHandles()
        {
            if (this.Layer.Layers is null)
                return false;

            bool motionPathShapeIsSelected = this.Layer.Layers.OfType<MotionPathLayer>().Select(motionPathLayer => motionPathLayer.Shape as IMotionPath).Any(motionPath => motionPath.Selected && motionPath.Shape == this);

            return Visible && (motionPathShapeIsSelected || Selected || GetAnyChildSelectedInHierarchy() || IsDialShape());
        }
        #endregion

        #region IHyperlinkHost Members
        public virtual bool CanHyperlink
        {
            get
            {
                return true;
            }
        }

        private IHyperlink hyperlink;
        /// <summary>
        /// Read-only from outside. The field is assigned only in CopyFrom.
        /// </summary>
        public IHyperlink Hyperlink { get { return this.hyperlink; } }
        #endregion

        #region IReferenceHost Members
        public virtual bool CanReference
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Returns null while painting the default shape of the state carried in e.Tag, so that the
        /// shape paints unscrolled. Otherwise the search starts from the visible context shape.
        /// </summary>
        public IScrollableControl GetScrollableControl(PaintLayerEventArgs e = null)
        {
            //If we are painting a shape from a state, we should return null so we can
            // show this shape in it's normal state.
            if(e is not null)
            {
                IShapeState w = e.Tag as IShapeState;
                if (w is not null && w.DefaultShape == this)
                {
                    return null;
                }
            }

            return GetScrollableControl(VisibleContextShape());
        }
        /// <summary>
        /// Starts at the given shape's parent, not the shape itself, and returns the first ancestor
        /// that implements IScrollableControl, or null when none does.
        /// </summary>
        private IScrollableControl GetScrollableControl(IShape scrollableShape)
        {
            //If we are painting a shape from a state, we should return null so 
            // we can show this shape in it's normal state.
            IShapeState w = scrollableShape.Slide as IShapeState;
            if (w is not null && w.DefaultShape == this)
            {
                return null;
            }

            IShape parent = scrollableShape.Parent;
            while (parent is not null && !(parent is IScrollableControl))
            {
                parent = parent.Parent;
            }
            return (IScrollableControl)parent;
        }
        /// <summary>
        /// Converts Location to coordinates relative to the scrollable ancestor of the top-level
        /// shape, with the vertical scroll offset removed. For example, Y 300 with
        /// AutoScrollPosition.Y -50 and a control Top of 100 gives 300 + 50 - 100 = 250. X only
        /// subtracts Left, because no horizontal scroll offset is applied.
        /// </summary>
        public RectangleF LocationInScrollableParent
        {
            get
            {
                RectangleF location = Location;
                IScrollableControl scrollableControl = GetScrollableControl(this.TopLevelShape<IShape>());
                if (scrollableControl != null)
                {
                    location.Y = location.Y - scrollableControl.AutoScrollPosition.Y;
                    location.Y -= ((IShape)scrollableControl).Top;
                    location.X -= ((IShape)scrollableControl).Left;
                }

                return location;
            }
        }


        protected Zaldaren.Caching.IProjectResourceCache Cache
        {
            get { return this.Project?.Cache; }
        }

        /// <summary>
        /// A shape not in any collection falls back to ProjectProvider.Current.
        /// </summary>
        public IProject Project
        {
            get
            {
                if (this.Shapes is null)
                    return ProjectProvider.Current;
                return this.Shapes.Project;
            }
        }


        /// <summary>
        /// Asset usage is decremented while the old owner is still attached. OnOwnerChanged
        /// increments it again once the new owner is set.
        /// </summary>
        protected override void OnOwnerChanging(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanging(e);

            //When ever a shape is removed or adding, we need to update our resource consumption.
            if (this.Assets is not null)
                new AssetUsageCountCalculator().DecrementUsageCountsForAssetUser(this);

        }
        protected override void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            base.OnOwnerChanged(e);

            // The cached collection is refreshed only for a non-null owner. When the owner becomes
            // null, the last collection stays cached.
            if (Owner is not null)
            {
                this.shapes = Owner as IShapeCollection;
            }
                
            //When ever a shape is removed or adding, we need to update our resource consumption.
            if(e.Reason != OwnerChangeReason.Construction && Owner is not null && this.Assets is not null)
                new AssetUsageCountCalculator().IncrementUsageCountsForAssetUser(this);

            // OwnerChanged is broadcast only for owner changes outside construction and disposal.
            if (e.Reason != OwnerChangeReason.Construction && !IsDisposing)
            {
                ApplicationDispatcher.Messages.Dispatch<Shape.Messages.OwnerChanged>(new Shape.Messages.OwnerChanged(this));
                
            }
        }

        public virtual void UpdateAfterCopy()
        {
            if(Children is IRequireUpdatesAfterCopy r)
            {
                r.UpdateAfterCopy();
            }
        }

        /// <summary>
        /// Cached owning collection. The Shapes getter fills it lazily from Owner, and
        /// OnOwnerChanged refreshes it.
        /// </summary>
        IShapeCollection shapes;

        /// <summary>
        /// Gets or sets the shape collection that <b>contains</b> this shape.
        /// </summary>
        public virtual IShapeCollection Shapes
        {
            get
            {
                return shapes ?? (shapes = Owner as IShapeCollection);
            }
            set
            {
                // Changing the collection re-parents the shape through Owner and then points the
                // layer at the new collection's layers, so stage selection uses the right layer
                // set.
                if(this.Shapes != value)
                {
                    this.Owner = value;
                    if(HasLayer && value is not null)
                    {
                        Layer.Layers = value.Layers;
                    }
                }
                
            }
        }

        /// <summary>
        /// Adds the placeholder's and the slide's versions to the shape's own. For example, 3 + 2 +
        /// 5 gives 10, so a change in any of the three changes the reported version.
        /// </summary>
        public override int Version
        {
            get
            {
                int version = base.Version;

                IPlaceholder placeholder = FindPlaceholder();
                if (placeholder is not null)
                {
                    version += placeholder.Version;
                }

                if (Slide is not null)
                {
                    version += Slide.Version;
                }

                return version;
            }
        }
        /// <summary>
        /// Null when the shape is in no collection. Subclasses can override this to supply a
        /// different containing slide.
        /// </summary>
        protected virtual ISlideBase GetSlideCore()
        {
            if (this.Shapes is null)
                return null;

            return this.Shapes.Slide;
        }


        /// <summary>
        /// Gets the containing slide (note: not the owning slide <see cref="Shapes"/>) or owner state <see cref="shape"/> for the shape.
        /// </summary>
        public ISlideBase Slide
        {
            get
            {
                return GetSlideCore();
            }
        }
        /// <summary>
        /// Shapes filled with the slide background are dirtied and repainted. The default shape of
        /// each state, and the state itself, are dirtied too when that default shape uses the slide
        /// fill.
        /// </summary>
        public virtual void OnSlideBackgroundChanged(EventArgs e)
        {

            //If this shape had a "background" fill, then we need to dirty and repaint.
            if (this.Appearance.FillType == Zaldaren.Enums.FillType.Slide)
                this.MakeDirty(true);

            //This shape may have states with background colors;
            foreach (IShapeState state in this.States)
            {
                IShape defShape = state.DefaultShape;
                if (defShape is not null && defShape.Appearance.FillType == Zaldaren.Enums.FillType.Slide)
                {
                    defShape.MakeDirty(true);
                    state.MakeDirty(true);
                }
            }
        }
        /// <summary>
        /// Releases the layer, triggers, states and appearance this shape owns, after clearing the
        /// cache and font. Each field is set to null so later code sees it as gone.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            Serilog.Log.Debug("Shape disposed {ShapeGuid} ({ShapeType})", Guid, GetType().Name);

            this.ClearCache();

            this.ClearFont();

            if (this.layer is not null)
            {
                layer.Dispose();
                this.layer = null;
            }

            if (this._triggers is not null)
            {
                _triggers.Dispose();
                this._triggers = null;
            }

            if (this._shapestates is not null)
            {
                _shapestates.Dispose();
                this._shapestates = null;
            }

            if (this._appearance is not null)
            {
                _appearance.Dispose();
                this._appearance = null;
            }

        }

        protected override void DisposeUnmanagedResources()
        {
        }

        #region Public Properties

        /// <summary>
        /// Gets the default TypeName to display if the user has not customized the TypeName.
        /// </summary>
        /// <returns></returns>
        public string GetDefaultTypeName()
        {
            return (this.DefaultTypeName);
        }

        /// <summary>
        /// The getter appends the id when it is positive: "Button" with id 3 reads "Button 3". The
        /// setter compares against that full text and then sets id to -1, so an explicitly set type
        /// name carries no suffix.
        /// </summary>
        public override string TypeName
        {
            get
            {
                string result = this.TypeNameWithoutId;
                if (id > 0)
                {
                    result += " " + id.ToString();
                }
                return result;
            }
            set
            {
                if (this.TypeName != value)
                {
                    string oldName = this.Name;

                    base.TypeName = value;
                    id = -1;
                    NotifyNameChanged(oldName, Name);
                }
            }
        }
        /// <summary>
        /// Gets the typename without any extra formatting.
        /// </summary>
        public virtual string TypeNameWithoutId
        {
            // Fallback order: the type name set on the base, then DefaultTypeName, then, for a
            // shape with no ShapeGroup, its class name with spaces added, and otherwise the
            // group's name.
            get
            {
                //User has specified a typename, use it.
                string result = base.TypeName;

                //If the user hasn't explicitly declared a typename then get the value from the attribute of the shape type.
                if (string.IsNullOrEmpty(result))
                {
                    //This attribute would have been declared on the class.
                    result = DefaultTypeName;
                    if (string.IsNullOrEmpty(result))
                    {
                        if(ShapeGroup == ShapeGroup.None)
                        {
                            result = Zaldaren.Windows.Forms.Common.SpaceText(this.GetType().Name);
                        }
                        else
                        {
                            result = this.ShapeGroup.ToString();
                        }
                        
                    }
                }



                return result;
            }
        }

        /// <summary>
        /// The group type defaults to the runtime type. Subclasses can report another type.
        /// </summary>
        protected internal virtual Type GetGroupType()
        {
            return GetType();
        }

        public Type Type
        {
            get
            {
                return this.GetType();
            }
        }

        /// <summary>
        /// Gets the default name to display if the user has not customized the name.
        /// </summary>
        protected virtual string DefaultName
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.Shape;
            }
        }

        /// <summary>
        /// The default shape of a state reports the owning shape's DisplayName instead of its own.
        /// Otherwise the type name is used, and Name only when the type name is empty.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                //We want states to return the shape's name instead of "State_1"
                IShapeState state = this.Slide as IShapeState;
                if (state is not null && state.DefaultShape == this)
                {
                    return state.Shape.DisplayName;
                }

                //Favor the Typename over the name.
                if (string.IsNullOrEmpty(TypeName))
                {
                    //Fall back to "Name"
                    return this.Name;
                }
                return this.TypeName;
            }
        }

        /// <summary>
        /// The name as set by the user or null if the name is "null" or empty.
        /// </summary>
        public string CustomName
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Asset?.DisplayName))
                    return this.Asset.DisplayName;

                if (!string.IsNullOrWhiteSpace(customName))
                    return customName;

                return string.Empty;
            }
            set
            {
                customName = value;
            }
        }
        /// <summary>
        /// Standard Name property.
        /// </summary>
        public override string Name
        {
            // With no stored name, DefaultName is used. A positive id is appended: an empty name,
            // a DefaultName of "Shape" and id 2 give "Shape 2".
            get
            {
                string result = this.name;


                if (string.IsNullOrEmpty(result))
                {
                    result = this.DefaultName;
                }

                if (id > 0)
                {
                    result += " " + id.ToString();
                }

                return result;
            }
            set
            {
                // The setter compares the raw field, not the formatted name. It resets id to -1,
                // and for an empty name it asks the collection to assign a default id, which
                // requires Shapes to be set.
                if (this.name != value)
                {
                    string oldName = this.Name;

                    this.name = value;
                    id = -1;

                    //If name is empty, allow the shape collection to set the Id for us.
                    if (string.IsNullOrEmpty(this.name))
                    {
                        this.Shapes.SetDefaultID(this);
                    }

                    NotifyNameChanged(oldName, this.Name);
                }
            }
        }




        /// <summary>
        /// Every change of id is reported with the full names from before and after, because the id
        /// is part of Name and TypeName.
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    string oldName = this.Name;
                    id = value;

                    NotifyNameChanged(oldName, this.Name);
                }
            }
        }
        public void SetDefaultId(int id)
        {
            Id = id;
        }
        #endregion

        #region IShape Members

        /// <summary>
        /// Copies the source's GUID too, so the copy carries the same identity. Id is copied before
        /// TypeName. TypeName is copied only when the id is -1, because the TypeName setter resets
        /// id to -1 and would wipe a positive copied id, and because a positive id would add its
        /// suffix to the copied text.
        /// </summary>
        public virtual void CopyFrom(IShape source)
        {
            this.Guid = source.Guid;

            this.Location = source.Location;

            this.Appearance.CopyFrom(source.Appearance);

            this.Parent = source.Parent;

            this.Index = source.Index;

            this.Rotation = source.Rotation;

            this.Text = source.Text;

            this.Id = source.Id;

            MorphKey = source.MorphKey;
            if (Id == -1)
            {
                TypeName = source.TypeName;
            }


            this.AltText = source.AltText;

            this.IsAccessible = source.IsAccessible;

            this.Asset = source.Asset;

            this.ColorKey = source.ColorKey;

            this.Duration = source.Duration;

            this.StartTime = source.StartTime;

            this.GroupId = source.GroupId;

            this.Hidden = source.Hidden;

            this.Opacity = source.Opacity;

            this.ShowUntilEnd = source.ShowUntilEnd;

            this.Transparent = source.Transparent;

            this.UseHandCursor = source.UseHandCursor;

            this.Animations.CopyFrom(source.Animations);
            this.Triggers.CopyFrom(source.Triggers);
            dialData.CopyFrom(source.PrivateData.DialData);

            //Source is likley to be null as the Source.Hyperlink property creates a new Hyperlink instance. This is only
            // here to support this operation and the hyperlink should be loaded from the xml serialized data.
            this.hyperlink = source.Hyperlink;

        }
        #endregion

        /// <summary>
        /// Returns name, size, and location.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // N0 rounds to whole numbers with the current culture's group separators, so a shape
            // reads like "Shape 2 (1,200x50) (X:10;Y:20)" under en-US.
            return $"{Name} ({Width:N0}x{Height:N0}) (X:{Left:N0};Y:{Top:N0})";
        }

        #region Select

        /// <summary>
        /// Clears the other selections and selects this shape on both the stage and the timeline.
        /// </summary>
        public virtual void SelectOnly(ulong reason)
        {
            SetSelected(LayersSelection.Both, true, true,reason);
        }

        /// <summary>
        /// This overload never clears the existing selection.
        /// </summary>
        private void SetSelected(LayersSelection selection, bool select, ulong reason)
        {
            SetSelected(selection, select, false, reason);
        }

      

        /// <summary>
        /// The thumbnail update is suspended for the whole change and resumed in finally. A value
        /// of LayersSelection that is not handled throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetSelected(LayersSelection selection, bool select, bool clear, ulong reason)
        {
            this.SuspendThumbnailUpdate();
            try
            {
                switch (selection)
                {
                    case LayersSelection.Stage:
                        SetSelectedLayers(select, clear, reason);
                        break;
                    case LayersSelection.Timeline:
                        SetSelectedTimeLayers(select, clear, reason);
                        break;
                    case LayersSelection.Both:
                        SetSelectedLayers(select, clear, reason);
                        SetSelectedTimeLayers(select, clear, reason);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(selection));
                }
            }
            finally
            {
                this.ResumeThumbnailUpdate(false, false);
            }
        }

        /// <summary>
        /// Clear takes priority over select. The clear branch empties the layer's selection group
        /// and then selects this layer even when select is false.
        /// </summary>
        private void SetSelectedLayers(bool select, bool clear, ulong reason)
        {
            SuspendThumbnailUpdate();

            try
            {
                if (HasLayer)
                {

                    if (clear)
                    {
                        var layers = this.Layer.Layers;
                        if(layers is not null)
                        {
                            // Clearing and selecting happen inside one BeginSelection/EndSelection
                            // pair tagged with reason, and EndSelection runs even if either step
                            // throws.
                            layers.BeginSelection(reason);
                            try
                            {
                                layers.ClearSelection(Layer.SelectionGroup, reason);
                                this.Layer.Select(reason);
                            }
                            finally
                            {
                                layers.EndSelection();
                            }
                        }
                    }
                    else if (select)
                    {
                        Layer.Select(reason);
                    }
                    else
                    {
                        this.Layer.Deselect(reason);
                    }
                }

                // The parent is repainted without dirtying its thumbnail.
                InvalidateParent(dirtyThumbnail: false);
            }
            finally
            {
                ResumeThumbnailUpdate(false, true);
            }
        }


        /// <summary>
        /// With clear set, matching time layers are selected first when select is true, and then
        /// ClearSelection runs with the same predicate, all in one selection batch. A matching time
        /// layer is one whose context Time is this shape. Each item is cast to TimeLayer.
        /// </summary>
        private void SetSelectedTimeLayers(bool select, bool clear,ulong reason)
        {
            //the timeline hasn't been initialized, so skip this method.
            if (this.Shapes is null)
                return;

            SuspendThumbnailUpdate();
            try
            {
                if (clear)
                {
                    // The clear and select paths act only when TimeLayers is the concrete
                    // TimelineLayers type. The deselect path below uses whatever TimeLayers
                    // returns.
                    if (this.Shapes.TimeLayers is Zaldaren.Timeline.View.TimelineLayers timeLayers)
                    {
                        timeLayers.BeginSelection(reason);
                        try
                        {
                            if (select)
                            {
                                timeLayers.Select(item => ((Zaldaren.Timeline.View.Layers.TimeLayer)item).TimeLayerContext.Time == this, reason, true);
                            }
                            timeLayers.ClearSelection(item => ((Zaldaren.Timeline.View.Layers.TimeLayer)item).TimeLayerContext.Time == this, reason);
                        }
                        finally
                        {
                            timeLayers.EndSelection();
                        }
                    }
                }
                else if (select)
                {
                    if (this.Shapes.TimeLayers is Zaldaren.Timeline.View.TimelineLayers timeLayers)
                    {
                        timeLayers.BeginSelection(reason);
                        try
                        {
                            timeLayers.Select(item => ((Zaldaren.Timeline.View.Layers.TimeLayer)item).TimeLayerContext.Time == this, reason, false);
                        }
                        finally
                        {
                            timeLayers.EndSelection();
                        }
                    }
                }
                else
                {
                    var timeLayers = this.Shapes.TimeLayers;
                    if(timeLayers is not null)
                    {
                        timeLayers.BeginSelection(reason);
                        try
                        {
                            timeLayers.Deselect(item => ((Zaldaren.Timeline.View.Layers.TimeLayer)item).TimeLayerContext.Time == this, reason);
                        }
                        finally
                        {
                            timeLayers.EndSelection();
                        }
                    }
                    
                }

                InvalidateParent(false);
            }
            finally
            {
                ResumeThumbnailUpdate(false, true);
            }
        }
        #endregion

        /// <summary>
        /// returns true if any children are selected. Only checks the siblings of this shape.
        /// </summary>
        public bool ChildSelected
        {
            // Looks only at direct children. Deeper descendants are covered by
            // GetAnyChildSelectedInHierarchy.
            get
            {
                return IsAnyShapeSelected(Children.AsReadOnly());
            }
        }

        /// <summary>
        /// Returns true if any immediate parent is selected. Only checks parents.
        /// </summary>
        public bool ParentSelected
        {
            get
            {
                // Walks every ancestor up to the root and returns at the first selected one.
                for (IShape parent = this.Parent; parent is not null; parent = parent.Parent)
                {
                    if (parent.Selected)
                        return true;
                }

                return false;
            }
        }

        internal bool IsAnyShapeSelected(IReadOnlyList<IShape> shapes)
        {
            for (int j = 0; j < shapes.Count; j++)
            {
                if (shapes[j].Selected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if any child in the hierarchy is selected.
        /// </summary>
        /// <returns></returns>
        public bool GetAnyChildSelectedInHierarchy()
        {
            // Depth-first over children and their descendants, stopping at the first selected
            // shape.
            foreach (var child in Children.AsReadOnly())
            {
                if (child.Selected)
                {
                    return true;
                }
                if (child.GetAnyChildSelectedInHierarchy())
                {
                    return true;
                }
            }
            return false;
        }




        /// <summary>
        /// With dirtyThumbnail false, the parent's thumbnail update is suspended around Invalidate,
        /// so the repaint does not mark its thumbnail stale. Nothing happens for a shape without a
        /// parent.
        /// </summary>
        public void InvalidateParent(bool dirtyThumbnail = true)
        {
            IShape parent = this.Parent;
            if (parent is not null)
            {
                if (!dirtyThumbnail)
                    parent.SuspendThumbnailUpdate();
                try
                {
                    this.Parent.Invalidate();
                }
                finally
                {
                    if (!dirtyThumbnail)
                        parent.ResumeThumbnailUpdate();
                }
            }
        }

        public bool Visible
        {
            get
            {
                // The slide can only hide a shape further. A hidden or non-interactive shape stays
                // invisible whatever the slide says.
                bool visible = !Hidden && Interactive;

                //Override the appearance and visibility if we are controlled by the current owner slides.
                if(this.Slide is not null)
                {
                    visible = visible && this.Slide.GetShapeVisible(this);
                }

                return visible;
            }
        }


        #region State and Privates

        public bool IsEditing
        {
            // Stored as a flag bit through GetState/SetState, like the other state flags.
            get { return GetState(STATE_EDITING); }
            set { SetState(STATE_EDITING, value); }
        }


        /// <summary>
        /// Returns true if this shape should be hidden; either by setting <see cref="IShape.Hidden"/> to true, or if the parent hides this shape. Does not check <see cref="TimelineShape.Hidden"/> nor <see cref="TimelineShape.ShowUntilEnd"/> or the timeline flag <see cref="TimeCollectionItem.Hidden"/>
        /// </summary>
        public bool InternalHidden
        {
            get
            {
                // Hidden if the shape's own flag is set or, recursively, if any ancestor's
                // InternalHidden is true.
                bool hidden = GetState(STATE_HIDDEN);
                if (Parent is not null)
                {
                    return hidden || Parent.InternalHidden;
                }
                else
                {
                    return hidden;
                }
            }
        }

        public override bool CanShowDuringConditionalEndTime
        {
            get
            {
                // A shape that is hidden through itself or an ancestor, or that is non-visual,
                // never shows during a conditional end time.
                return base.CanShowDuringConditionalEndTime && !InternalHidden && !IsNonVisual;
            }
        }

        public bool IsInitialized
        {
            // Flag bit that marks the shape as initialized, kept with the other state flags.
            get { return GetState(STATE_INITIALIZED); }
            set { SetState(STATE_INITIALIZED, value); }
        }

       

        #endregion
    }
}
