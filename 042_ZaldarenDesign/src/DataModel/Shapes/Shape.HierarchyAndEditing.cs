/*
 * Implements the editing side of a shape: vertical flipping inside an undo group, deletion that
 * can leave a placeholder behind, the parent/child hierarchy, dirty and invalidate propagation,
 * selection of children, centring, move notifications, initialisation from a slide or placeholder,
 * copy/paste placement and the Can* capability checks. The parent link is stored as a guid in the
 * model and resolved lazily through the shared shape collection. It only counts when the parent's
 * own child list still names this shape. Thumbnail and layout updates use nesting counters, so
 * each Suspend must be paired with a Resume; only the outermost Resume clears the thumbnail or
 * performs layout. MakeDirty and Invalidate either feed the slide's thumbnail and dirty state or
 * fall back to the project's, depending on the DirtyReason.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.DataModel.Renderers.Shapes;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing.Imaging;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Renderers.Shapes;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Animations;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel;

using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Drawing.Text;


namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape 
        where TModel : ShapeModel, new()
    {
        #region Image Flipping

        /// <summary>
        /// Mirrors the shape top-to-bottom by swapping the Location's top and bottom edges, and
        /// maps the rotation so the shape appears reflected. Tracing the rotation mapping: 30
        /// becomes 150, 90 becomes 270, 120 becomes 60, 200 becomes 340 and 300 becomes 240.
        /// </summary>
        public void FlipVertical()
        {
            using (var ig = UndoManager.BeginUndoGrouping(Resources.FlipObject))
            {                
                // Registers this shape with the undo group before anything changes, so the whole
                // flip undoes as one step.
                ig.Add(this);

                // Records the current bounds as the layer's old location, which OnMoved and
                // MovedBy later compare against to decide whether position or size was
                // user-changed.
                Layer.SaveLocation();

                float rotation = ImagingHelper.NormalizeAngle(Rotation);
                
                if (rotation < 90)
                {
                    rotation = 180 - rotation;
                }
                else if (rotation == 90)
                {
                    rotation = 270;
                }
                else if (rotation <= 180)
                {
                    rotation = 180 - rotation;
                }
                else if (rotation < 270)
                {
                    rotation = 360 - (rotation - 180);
                }
                else if (rotation == 270)
                {
                    rotation = 90;
                }
                else
                {
                    rotation = 180 + (360 - rotation);
                }

                rotation = ImagingHelper.NormalizeAngle(rotation);

                // Quarter-turn results (90 or 270) take a separate path, because for them the
                // rotation is applied before the edge swap rather than after.
                bool changeRotation = (rotation == 90 || rotation == 270);
                bool force = false;
                
                // A negative draw height means the shape is already vertically mirrored, so this
                // flip undoes that; a non-quarter rotation is pushed by a further 180 degrees to
                // compensate.
                if (this.DrawLocation.Height < 0)                
                {

                    force = true;
                    
                    if (!changeRotation)
                    {
                        rotation += 180;                        
                    }
                }

                if (changeRotation && !force)
                {
                    Rotation = rotation;
                }

                var rect = Location;

                // Building the rectangle from (left, bottom, right, top) makes its height the
                // negative of the old height, which is what stores the mirror state; flipping
                // twice restores a positive height.
                Location = RectangleF.FromLTRB(rect.Left, rect.Bottom, rect.Right, rect.Top);
                
                if (!changeRotation || (changeRotation & force))                
                {
                    // If the new height is still negative, 180 degrees is taken off again before
                    // the rotation is applied.
                    if (DrawLocation.Height < 0)
                    {
                        rotation -= 180;
                    }

                    Rotation = rotation;
                }
            }

            // Runs after the undo group is disposed, so listeners see the move once the grouped
            // change is complete.
            this.Layer.NotifyMoved(MoveReason.PropertyChanged, null);            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created on first access as a wrapper over the model's property bag and cached, so every
        /// caller shares one wrapper.
        /// </summary>
        public IPropertyBag AdditionalProperties
        {
            get
            {
                if(propertyBag == null)
                {
                    propertyBag = new PropertyBag(this.Model.PropertyBag);
                }

                return propertyBag;
            }
        }
       
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual LayoutEngine LayoutEngine
        {
            get
            {
                // Returns the shared DefaultLayout instance unless a subclass overrides it.
                return DefaultLayout.Instance;
            }
        }

        public virtual void InitLayout()
        {
            this.LayoutEngine.InitLayout(this, BoundsSpecified.All);
        }

        #endregion
        #region IShape Members
        public bool Interactive
        {
            get
            {
                bool state = this.GetState(ShapeStateFlags.Interactive);
                return state;
            }
            set
            {
                // The interactive flag and the layer's visibility are only written when the value
                // actually changes, and they are kept equal.
                if (Interactive != value)
                {
                    SetState(ShapeStateFlags.Interactive, value);
                    Layer.Visible = value;
                }
            }
        }
        public bool HasParent
        {
            get
            {
                return Parent != null;
            }
        }

        /// <summary>
        /// Subclasses return false to stop a user delete from recreating the placeholder the shape
        /// came from.
        /// </summary>
        protected virtual bool AddPlaceholderOnDelete
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Only user-requested deletes rebuild the placeholder. The new placeholder shape gets the
        /// original subtype, is laid out at the placeholder's location, takes this shape's index,
        /// keeps the placeholder link, receives cloned triggers and has its states reset. Its
        /// parent is assigned last, which also adds it to the parent's Children through the Parent
        /// setter. The shape itself is removed afterwards by Delete().
        /// </summary>
        public virtual void Delete(DeleteReason reason)
        {
            // add the placeholder back to the end of its parent container as a visible placeholder.
            if (reason == DeleteReason.UserRequested)
            {
                IPlaceholder placeHolder = this.Placeholder;
                if (placeHolder != null && AddPlaceholderOnDelete)
                {
                    IShape newPlaceHolder = placeHolder.CreateShape(this.Slide);

                    newPlaceHolder.PlaceHolderSubType = placeHolder.PlaceHolderSubType;
                    newPlaceHolder.PerformLayout(placeHolder.Location);
                    newPlaceHolder.Index = this.Index;

                    // the guid of the placeholder will be retained
                    newPlaceHolder.SetPlaceholder(placeHolder);

                    // apply the same triggers from this shape onto the new placeholder too
                    ApplyTriggersToPlaceholder(newPlaceHolder as IPlaceholder);
                    newPlaceHolder.ResetPlaceholderStates();
                    newPlaceHolder.Parent = Parent;                    
                }
            }

            Delete();            
        }

        /// <summary>
        /// Does nothing when the new shape isn't an IPlaceholder. Each trigger is cloned so the
        /// placeholder owns independent copies.
        /// </summary>
        private void ApplyTriggersToPlaceholder(IPlaceholder placeHolder)
        {
            if (placeHolder != null)
            {
                // get the shape triggers
                foreach (ITriggerBase trigger in Triggers)
                {
                    placeHolder.Triggers.Add((ITriggerBase)trigger.Clone());
                }

                // update the guids on all slide triggers
                Slide.UpdateGuids(new GuidChangedEventArgs(Guid, placeHolder.Guid));
            }
        }

        public override void Delete()
        {
            // The parent is captured before removal because the group check below still needs it
            // afterwards.
            var parent = Parent as IGroup;

            Shapes.Remove(this);

            // A group whose Children count is one at this point is dissolved with Ungroup.
            if (parent != null && parent.Children.Count == 1)
            {
                parent.Ungroup();
            }

            // implicitly remove any motion paths for the shape
            foreach (var motionPath in Animations.MotionPaths)
            {
                motionPath.Delete();                
            }
        }

        #endregion
        #region ITimeManager members
        public override bool HasChildren
        {
            get
            {
                // Treats a null or empty child collection as having no children.
                return (this.Children != null && this.Children.Count > 0);
            }
        }

        public override bool CanMoveToDifferentRow
        {
            get
            {
                // Moving to another timeline row is allowed exactly when the z-order can change.
                return CanChangeZOrder;
            }
        }

        /// <summary>
        /// Unlike the public HasChildren, the timeline view counts only children whose CanShow is
        /// true. It returns false when GetChildrenAsITime gives null or every child is hidden.
        /// </summary>
        bool ITimeManager.HasChildren
        {
            get
            {
                bool hasChildren = false;

                IList<ITime> children = GetChildrenAsITime();

                if (children != null)
                {
                    foreach (ITime child in children)
                    {
                        if (child.CanShow)
                        {
                            hasChildren = true;
                            break;
                        }
                    }

                }

                return hasChildren;
            }
        }
        #endregion
        #region ITimeManagerCollectionItem members
        public bool OwnsChildren
        {
            get
            {
                return this.GetState(ShapeStateFlags.OwnsChildren);
            }
            set
            {
                this.SetState(ShapeStateFlags.OwnsChildren, value);
            }
        }
        #endregion

        #region IShapeItem Members

        public virtual bool TopMost
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Follows Parent links up to the root; a shape without a parent returns itself.
        /// </summary>
        public IShape TopLevel
        {
            get
            {
                IShape shape = this;

                while (shape.Parent != null)
                {
                    shape = shape.Parent;
                }

                return shape;
            }
        }


        /// <summary>
        /// Same root as TopLevel, but null when this shape is itself the root.
        /// </summary>
        public IShape TopLevelParent
        {
            get
            {
                IShape shape = TopLevel;

                if (shape == this)
                {
                    shape = null;
                }

                return shape;
            }
        }
        
        /// <summary>
        /// Writes the parent field and model guid only (Guid.Empty for null) and leaves both
        /// Children collections untouched. The Parent setter adds the collection bookkeeping.
        /// </summary>
        public void SetParent(IShape newParent)
        {
            this.parent = newParent;              
            Model.ParentGuid = parent == null ? Guid.Empty : parent.Guid;
        }

        /// <summary>
        /// Resolved lazily: when the field is empty but the model holds a parent guid, the shape is
        /// looked up in Shapes. It is accepted only if the parent's child list, either the model's
        /// ChildItemModel entries or the Children guids, still contains this shape's guid. A
        /// rejected or missing parent leaves the field null, so the lookup is retried on the next
        /// access.
        /// </summary>
        public IShape Parent
        {
            get
            {
                if (this.parent == null && Model.ParentGuid!=Guid.Empty)
                {
                    parent = Shapes?.GetShape(Model.ParentGuid);

                    // is the parent shape still heirarchically intact (might have been removed)
                    if (parent != null)
                    {                        
                        var modelParent = parent as IModelElementProvider;
                        var parentShapeModel = modelParent?.Model as ShapeModel;
                        if (parentShapeModel != null)
                        {
                            // this is an extra check to make sure the heirarchy is still intact
                            bool exists = parentShapeModel.Children.ChildElements.OfType<ChildItemModel>().FirstOrDefault(child => child.Value == this.Guid) != null;
                            if (!exists)
                            {
                                // hasn't been added back - no longer a valid parent!
                                parent = null;
                            }
                        }
                        else
                        {
                            // ensure the parent is actually a parent
                            if (!parent.Children.Guids.Contains(this.Guid))
                            {
                                parent = null;
                            }
                        }
                    }
                }

                return this.parent;
            }
            set
            {
                // The old parent must drop this shape before SetParent replaces the field,
                // otherwise the removal would target the new parent.
                if (this.Parent != value)
                {
                    if (this.Parent != null)
                    {
                        this.Parent.Children.Remove(this);
                    }

                    SetParent(value); // set new parent

                    if (this.Parent != null)
                    {
                        this.Parent.Children.Add(this);
                    }
                }
            }
        }

        public IChildCollection Children
        {
            get
            {
                // Built on first access over the model's child list and cached.
                if (children == null)
                {
                    children = new ChildCollection(this, Model.Children);
                }

                return children;
            }
        }


        public virtual bool DisplayAnimationsButton
        {
            get
            {
                // The button shows only when the top-level animations have an entrance or exit
                // animation or motion paths, and the stage has animation display turned on.
                return (  ToplevelAnimations.EntranceShapeAnimation != 0 ||
                            ToplevelAnimations.ExitShapeAnimation != 0 ||
                            ToplevelAnimations.HasMotionPaths) && DisplayAnimations;
            }
        }
        protected bool DisplayAnimations
        {
            get
            {

                var shapeLayer = this.Layer;
                Stage stage = shapeLayer?.StageContext as Stage;
                // Gives false when there is no layer or the layer's stage context isn't a Stage.
                return stage?.DisplayAnimations ?? false;
            }
        }        
        #endregion
        #region General methods
        public virtual void Reset()
        {
            this.Opacity = 100;
            this.Appearance.Reset();
        }
        public override void MakeDirty()
        {
            // Non-visual dirtying: goes through the UI-thread dispatch with visualChange false.
            this.MakeDirty(false);
        }

        public virtual void MakeDirty(bool visualChange)
        {            
            // Queued on the UI thread with DirtyReason.Unknown, so the dirty state isn't updated
            // yet when this call returns.
            this.BeginInvokeOnUiThread(() => { MakeDirty(visualChange, DirtyReason.Unknown); });
        }
        public virtual void MakeDirty(bool visualChange, DirtyReason reason)
        {
            // Does nothing once there is no project file or it has been disposed.
            if ( Project?.ProjectFile == null || Project.ProjectFile.IsDisposed)
            {                
                return;
            }

            if (visualChange)
            {
                base.MakeDirty();

                Invalidate(reason);

                // Each state's default shape is dirtied with DirtyReason.NonVisual, so it skips
                // its own thumbnail clearing and slide propagation.
                if (this.HasStates)
                {
                    foreach (var state in States)
                    {
                        var stateShape = state.DefaultShape;
                        if (stateShape != null)
                        {
                            // only mark states as non-visual changes to avoid regenerating the state thumbnail
                            stateShape.MakeDirty(visualChange, DirtyReason.NonVisual);
                        }
                    }
                }

                // The thumbnail is kept for editing-context, non-visual and position-only changes;
                // any other visual reason clears it.
                if (reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual && reason != DirtyReason.PositionChange)
                {
                    ClearThumbnail();
                }                
            }

            // Editing-context and non-visual changes, and shapes without a slide, go to the
            // project instead of the slide. The project is dirtied without thumbnail notification.
            if (this.Slide != null && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual)
            {
                Slide.MakeDirty(visualChange);
            }
            else
            {
                if (Project != null)
                {
                    Project.MakeDirty(false); // default is to make the project dirty without thumbnail notifacation.
                }
            }
        }
        #endregion
        #region Selection
        public void SelectChildren(ulong reason)
        {
            SelectChildren(true, reason);
        }
        public void DeselectChildren(ulong reason)
        {
            SelectChildren(false, reason);
        }
        /// <summary>
        /// Clears the whole layer selection first, so selecting leaves exactly the children
        /// selected, and deselecting leaves nothing selected. It iterates a read-only copy of
        /// Children, and the finally block ensures EndSelection always pairs with BeginSelection.
        /// Shapes without children are left alone.
        /// </summary>
        private void SelectChildren(bool select, ulong reason)
        {
            if (HasChildren)
            {
                Layer.Layers.BeginSelection(reason);
                try
                {
                    Layer.Layers.ClearSelection(reason);

                    foreach (IShape childItem in Children.AsReadOnly())
                    {
                        if (select)
                        {
                            childItem.Select(reason);
                        }
                        else
                        {
                            childItem.Deselect(reason);
                        }
                    }
                }
                finally
                {
                    Layer.Layers.EndSelection();
                }
            }
        }

        public override void Select(ulong reason)
        {            
            // The single-argument overloads select or deselect on both layer selections.
            Select(LayersSelection.Both, reason);
        }

        public void Select(LayersSelection selection, ulong reason)
        {            
            SetSelected(selection, true, reason);
        }

        public override void Deselect(ulong reason)
        {            
            Deselect(LayersSelection.Both, reason);
        }

        public void Deselect(LayersSelection selection, ulong reason)
        {                        
            SetSelected(selection, false, reason);
        }
        
        #endregion        
        #region ICacheable Members
        public virtual void ClearCache()
        {
            // Clears caches on the appearance, every state and the layer. The layer is touched
            // only when HasLayer says one exists.
            this.Appearance?.ClearCache();

            States?.ForEach(state =>
            {
                ((ISlideBase)state).ClearCache();
            });

            if (HasLayer)
            {
                Layer?.ClearCache();
            }

        }
        #endregion
        #region Helper methods for main form
        /// <summary>
        /// For a shape shown inside a state editor, the stage rectangle is shifted by the negative
        /// of the owning shape's origin. For example, origin (50,20) and stage 800x600 give the
        /// bounds (-50,-20,800,600). Otherwise it centres on the plain stage.
        /// </summary>
        public void Center()
        {
            IShapeState state = Slide as IShapeState;
            if (state?.Shape != null)
            {
                PointF origin = state.Shape.Origin;
                this.Center(new RectangleF(-origin.X, -origin.Y, StageSize.Width, StageSize.Height));
            }
            else
            {
                CenterOnStage();
            }
        }

        public void CenterOnStage()
        {
            // An empty stage size makes this a no-op.
            if (!this.StageSize.IsEmpty)
            {
                Center(new RectangleF(0, 0, StageSize.Width, StageSize.Height));
            }
        }

        public void Center(RectangleF bounds, bool fill = false)
        {
            Layer.Center(bounds, fill);
        }

        public void CenterAt(PointF p)
        {
            Layer.CenterAt(p);
        }

        #endregion

        #region OnMoving/OnMoved
        public virtual void OnMoving(MoveReason moveReason)
        {
            // Reports the move to the project as a one-element read-only list.
            this.Project.NotifyShapeMoving(new List<IShape>() { this }.AsReadOnly(), moveReason);
        }

        public virtual void OnMoved(MoveReason moveReason)
        {
            // Outside undo/redo, a change from the layer's saved old location marks position and
            // size as user-defined. These flags are only ever set to true here, never cleared.
            if (!UndoManager.IsUndoingOrRedoing)
            {
                RectangleF drawRect = this.Location;

                if (Layer.OldLocation.Location != drawRect.Location)
                {
                    UserDefinedLocation = true;
                }

                if (Layer.OldLocation.Size != drawRect.Size)
                {
                    UserDefinedSize = true;
                }
            }

            // After the flags, the slide is notified, then the shape's own NotifyMoved runs, then
            // the stage context resizes to fit.
            if (this.Slide != null)
            {
                Slide.NotifyShapeMoved(this, moveReason);
            }

            NotifyMoved();

            Layer.StageContext?.Resize();
        }

        /// <summary>
        /// Applies the same user-defined flag logic as OnMoved, but without notifying the slide or
        /// resizing the stage.
        /// </summary>
        public virtual void MovedBy(IShape focusedShape)
        {
            if (!UndoManager.IsUndoingOrRedoing)
            {
                RectangleF drawRect = this.Location;

                if (Layer.OldLocation.Location != drawRect.Location)
                {
                    UserDefinedLocation = true;
                }

                if (Layer.OldLocation.Size != drawRect.Size)
                {
                    UserDefinedSize = true;
                }
            }
            NotifyMoved();
        }
        #endregion
        #region Initializing/X* methods

        public void Initialize(ISlideBase slide)
        {
            if (slide != null)
            {
                // Shares the slide's shape collection, which Parent resolution and PasteLocation
                // depend on. It also stores the slide size the shape was designed for and sets the
                // index from the slide's highest selected shape.
                this.Shapes = slide.Shapes;

                Model.DesignedSlideSize = (ShapeSlideSizeModel)slide.Size;

                InitializeIndex(slide.HighestSelectedShape);
            }

            // Default sizing runs with undo registration off, so creating a shape doesn't leave an
            // undoable resize.
            using (UndoManager.DisableUndoRegistration())
            {
                InitializeShape();
            }
        }

        protected virtual void InitializeShape()
        {
            var size = this.DefaultSize;
            var rect = this.Location;
            // Keeps the current top-left corner, applies DefaultSize, and resets the user-defined
            // flags so later moves are detected afresh.
            this.Location = new RectangleF(rect.Left, rect.Top, size.Width, size.Height);
            UserDefinedLocation = false;
            UserDefinedSize = false;            
        }

        protected virtual ShapeLayer CreateShapeLayer(Layers layers, IShape shape)
        {            
            // LayerType must be a ShapeLayer with a public constructor taking (Layers, IShape).
            // Activator throws when no such constructor exists, and the cast throws for any other
            // type.
            var layer = (ShapeLayer)Activator.CreateInstance(LayerType, layers, shape);
            return layer;
        }
        
        /// <summary>
        /// Replaces a placeholder with this shape. It is first initialised on the placeholder's
        /// slide, then takes the placeholder's index, link, centre position and parent without undo
        /// registration. It becomes the only selection, inherits the triggers, and finally the
        /// placeholder's Owner is cleared.
        /// </summary>
        public void Initialize(IPlaceholder placeHolder)
        {
            if (placeHolder == null)
            {
                throw new ArgumentNullException(nameof(placeHolder));
            }

            Initialize(placeHolder.Slide);           

            using (UndoManager.DisableUndoRegistration())
            {
                Index = placeHolder.Index;
                Placeholder = placeHolder.Placeholder;
                Center(placeHolder.Location);
                Parent = placeHolder.Parent;
                SelectOnly(ShapeSelectionReason.Added);

                // apply placeholder triggers (normally done by the designer when adding)
                ApplyPlaceholderTriggers(placeHolder);                

                placeHolder.Owner = null;
            }
        }        

        /// <summary>
        /// Clones the placeholder's own triggers first, then those of the placeholder it links to,
        /// when there is one.
        /// </summary>
        private void ApplyPlaceholderTriggers(IPlaceholder placeHolder)
        {
            // get the placeholder creation triggers (cloned)
            foreach (ITriggerBase createTrigger in placeHolder.Triggers)
            {
                this.Triggers.Add((ITriggerBase)createTrigger.Clone());
            }

            // get the content library trigger (cloned)
            if (placeHolder.Placeholder != null)
            {
                foreach (ITriggerBase placeHolderTrigger in placeHolder.Placeholder.Triggers)
                {
                    this.Triggers.Add((ITriggerBase)placeHolderTrigger.Clone());
                }
            }

            // update the guids on all slide triggers
            Slide.UpdateGuids(new GuidChangedEventArgs(placeHolder.Guid, Guid));
        }

        protected virtual DrawingShapeRendererModel CreateRendererModel()
        {
            return ShapeRendererFactory.ModelFromShapeRendererType(ShapeRendererType);
        }

        protected virtual IShapeRenderer CreateRendererInstance()
        {
            // Reuses a renderer model already stored under the preset element. Only when none
            // exists is one built from ShapeRendererType and appended to the model's renderer, so
            // it is found again next time.
            var renderer = this.Model.FindElement<PresetDrawingShapeRendererModel>()?.FindElementOfType<DrawingShapeRendererModel>();

            if (renderer == null)
            {
                renderer = CreateRendererModel();

                if (renderer != null)
                {
                    this.Model.Renderer.AppendChild(renderer);
                }
            }

            // Null when neither a stored nor a newly built renderer model is available.
            if (renderer == null)
            {
                return null;
            }

            return Instances.ClassFactory.CreateShapeRenderer(this, renderer);
        }
        #endregion

        #region Thumbnail update suspension
        /// <summary>
        /// Each call must be paired with a Resume. The first suspension (count 0) resets the
        /// changed flag, and the slide is suspended at every level too, so its own count stays in
        /// step.
        /// </summary>
        public void SuspendThumbnailUpdate()
        {
            if (thumbnailupdatecount == 0)
            {
                thumbnailchangedcalled = false;
            }

            Interlocked.Increment(ref thumbnailupdatecount);

            if (this.Slide != null)
            {
                Slide.SuspendThumbnailUpdate();
            }
        }

        public void ResumeThumbnailUpdate()
        {
            ResumeThumbnailUpdate(false);
        }

        public void ResumeThumbnailUpdate(bool updateShape, bool updateSlide = true)
        {
            // An unmatched resume drives the count negative. The counter is then set back to 0 and
            // the method returns without resuming the slide.
            int count = Interlocked.Decrement(ref thumbnailupdatecount);

            if (count < 0)
            {
                // to avoid a negative situation
                thumbnailupdatecount = 0;
                return;
            }

            // if the thumbnail is marked as changed then update the thumbnail
            updateShape |= thumbnailchangedcalled;

            // update the slide thumbnail if required
            if (this.Slide != null)
            {
                // The slide is resumed at every level and asked to update if either the slide or
                // the shape needs it.
                Slide.ResumeThumbnailUpdate(updateSlide || updateShape);
            }

            // reset the changed used flag only when we've reached 0 to ensure that the thumbnail is just updated
            // once per suspension hierarchy.
            if (count == 0)
            {
                if (updateShape)
                {
                    ClearThumbnail();
                }

                thumbnailchangedcalled = false;
            }
        }

        public bool ThumbnailUpdateSuspended
        {
            get
            {
                return thumbnailupdatecount > 0;
            }
        }
        #endregion
        #region Layout suspension
        public void SuspendLayout()
        {
            // OnLayoutSuspended fires only on the transition from 0 to 1, not on nested calls.
            if (Interlocked.Increment(ref layoutsuspendcount) == 1)
            {
                OnLayoutSuspended();
            }
        }
        public void ResumeLayout()
        {
            ResumeLayout(true);
        }
        public void ResumeLayout(bool performLayout)
        {
            int count = Interlocked.Decrement(ref layoutsuspendcount);

            // Surplus resumes are clamped to zero and never perform layout.
            if (count < 0)
            {
                // to avoid a negative situation
                layoutsuspendcount = 0;
                return;
            }

            // Layout runs only when the outermost suspension ends and the caller asked for it.
            if (count == 0 && performLayout)
            {
                PerformLayout();
            }
        }

        internal virtual void OnLayoutSuspended()
        {

        }

        internal bool IsLayoutSuspended
        {
            get
            {
                return layoutsuspendcount > 0;
            }
        }        
        #endregion
        #region Invalidating
        public virtual IList<IShape> GetInlineShapes()
        {
            // A plain shape returns a new list holding only itself; overrides can return more
            // shapes.
            return new List<IShape>() { this };
        }

        public virtual void Invalidate(RectangleF r)
        {
            Invalidate(r, DirtyReason.Unknown);
        }
                
        public virtual void Invalidate(RectangleF r, DirtyReason reason)
        {          
            // The slide thumbnail is kept while thumbnails are suspended, during live preview, and
            // for editing-context or non-visual changes.
            if (!ThumbnailUpdateSuspended && !LivePreviewing && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual)
            {
                Slide?.ClearThumbnail(false);
            }

            
            // Only the given rectangle of the layer is redrawn. Unlike Invalidate(DirtyReason),
            // OnInvalidated is not raised.
            if (HasLayer)
            {                        
                Layer.Invalidate(r);
            }            
        }


        public void Invalidate()
        {
            // use begin invoke to cater for when the layer is invalidated from a thread.
            this.BeginInvokeOnUiThread(() => { Invalidate(DirtyReason.Unknown); });                       
        }


        public virtual SizeF AssetSize
        {
            get
            {
                // Reports the Location's size directly.
                return this.Location.Size;
            }
        }

        public void Invalidate(DirtyReason reason)
        {           
            // Uses the same slide-thumbnail rule as Invalidate(RectangleF, DirtyReason).
            if (!ThumbnailUpdateSuspended && !LivePreviewing && reason != DirtyReason.EditingContextChange && reason != DirtyReason.NonVisual)
            {
                Slide?.ClearThumbnail(false);
            }

            if (HasLayer)
            {
                Layer.Invalidate();
            }            

            // Raised even when there is no layer to redraw.
            OnInvalidated(EventArgs.Empty);
        }

        protected virtual void OnInvalidated(EventArgs e)
        {

        }

        #endregion
        #region Serialization
        public virtual EnhMetafile GetEnhMetafile(MetafileEventArgs e)
        {
            return Layer.GetEnhMetafile(e);
        }

        /// <summary>
        /// Only state shapes are adjusted. The starting offset is the state's OriginOffset, zeroed
        /// for a non-adornment state whose shape has a single state. When the default state has a
        /// shape, the offset is recomputed from its top-left corner and this shape's top-left
        /// corner. Both corners are brought into slide space, rotated about their rectangles'
        /// centres by the shape's rotation, subtracted, and the difference is rotated back by the
        /// negative rotation.
        /// </summary>
        public virtual void ApplyOriginOffset(MetafileEventArgs e)
        {
            if (IsStateShape)
            {
                var stateInfo = (IShapeStateInfo)Slide;
                var offset = stateInfo.OriginOffset;

                if (!stateInfo.IsAdornment && ((IShapeState)stateInfo).Shape.States.Count==1)
                {
                    offset = PointF.Empty;
                }

                var stateShape = stateInfo.ShapeOnSlide;
                float rotation = stateShape.Rotation;
                var defaultShape = stateShape.States.Default.Shape;

                if (defaultShape != null)
                {
                    var defaultRect = defaultShape.Location.NormalizeRectangle();
                    var drawingRect = this.Location.NormalizeRectangle();
                    var shapeRect = stateShape.Location.NormalizeRectangle();

                    // Moves this shape's rectangle from the state's frame into the default shape's
                    // frame, then by the state origin. With rotation 0, default and shape at
                    // (10,10), this shape at (30,40) and origin (0,0), the offset comes out as
                    // (20,30).
                    drawingRect.Offset(defaultRect.X - shapeRect.X, defaultRect.Y - shapeRect.Y);

                    drawingRect.Offset(stateInfo.Origin);

                    var shapeCenter = drawingRect.Location;
                    var originCenter = defaultRect.Location;

                    if (rotation != 0)
                    {
                        shapeCenter = ImagingHelper.RotatePoint(shapeCenter, ImagingHelper.CenterPt(drawingRect), rotation);
                        originCenter = ImagingHelper.RotatePoint(originCenter, ImagingHelper.CenterPt(defaultRect), rotation);
                    }
                    
                    offset.X = shapeCenter.X - originCenter.X;
                    offset.Y = shapeCenter.Y - originCenter.Y;

                    if (rotation != 0)
                    {
                        offset = ImagingHelper.RotatePoint(offset, PointF.Empty, -rotation);
                    }
                }

                // The offset is added to what is already in the event args, so earlier offsets
                // accumulate.
                e.OffsetX += offset.X;
                e.OffsetY += offset.Y;
            }
        }
        #endregion
        #region Spelling
        public virtual void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            // Shapes with null or empty Text add no spell-check block.
            if (!String.IsNullOrEmpty(Text))
            {
                var block = new TextBlock(this);
                blocks.Add(block);
            }
        }

        public virtual string SpellingLink
        {
            get
            {
                return Slide.SpellingContextLinkText;
            }
        }
        public virtual void SpellingLinkClicked(SpellingLinkClickedEventArgs e)
        {
            // The click is handed to the current project provider together with this shape.
            ProjectProvider.Current.SpellingLinkClicked(this, e);
        }

        #endregion

        #region Can* properties
        /// <summary>
        /// This gets whether the shape can be moved.
        /// </summary>
        public virtual bool CanMove
        {
            get
            {
                // Movement, sizing and rotation permissions come from the layer.
                return Layer.CanMove;
            }
        }

        /// <summary>
        /// This gets whether the shape can change size.
        /// </summary>
        public virtual bool CanSize
        {
            get
            {
                return Layer.CanSize;
            }
        }

        public virtual bool CanRotate
        {
            get
            {
                return Layer.CanRotate;
            }
        }

        public virtual bool CanFormat
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// This defines padding for the interior of the shape or group.
        /// This allows the children within a group or the literal values within the shapes to have padding.
        /// This padding does not represent padding for the shape/group layer.
        /// </summary>
        public IShapePadding Padding
        {
            get
            {
                // Created lazily over the model's padding and cached.
                return _padding ?? (_padding = new ShapePadding(this.Model.Padding));
            }

            set
            {
                // Compares references, so only a different instance counts as a change. A value
                // that isn't a ShapePadding leaves the field null, and the next get rebuilds it
                // from Model.Padding. The dirty call is queued on the UI thread.
                if (value != Padding)
                {
                    _padding = value as ShapePadding;
                    MakeDirty(true);
                }
            }
        }

        public virtual bool CanGroup
        {
            get
            {
                // Non-visual shapes and shapes with a dial can't be grouped.
                return !IsNonVisual && DialData.DialType == DialType.None;
            }
        }

        public virtual bool CanRegroup
        {
            get
            {
                // Already-grouped shapes can't be regrouped; otherwise the shape collection
                // decides.
                return !IsGrouped && this.Shapes.CanRegroup(this);
            }
        }


        public virtual bool CanUngroup
        {
            get
            {
                return IsGrouped;
            }
        }
        
        public bool IsGrouped
        {
            get
            {
                return Parent is IGroup;
            }
        }

        /// <summary>
        /// Starts at the direct parent group and climbs while the next parent is also a group. For
        /// example, a shape in G1 inside G2, whose parent isn't a group, returns G2.
        /// </summary>
        public IGroup TopGroup
        {
            get
            {
                var group = Parent as IGroup;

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
        public virtual string GetCantCopyReason(string defaultReason)
        {
            // State shapes always report the state-specific reason; other shapes return the
            // caller's default.
            if (IsStateShape)
            {
                return Resources.CantCopyShapeState;
            }

            return defaultReason;
        }
        public virtual bool CanCopy
        {
            get
            {                
                return true;
            }
        }

        public virtual bool CanCut
        {
            get
            {                
                // Cutting removes the shape, so it follows the delete rule.
                return CanDelete;
            }
        }

        public virtual bool CanDelete
        {
            get
            {                
                return CanDeleteChildren;
            }
        }

        /// <summary>
        /// True only when every child reports CanDelete. Each child applies the same rule to its
        /// own children, so any non-deletable descendant blocks the delete.
        /// </summary>
        protected virtual bool CanDeleteChildren
        {
            get
            {
                if (this.HasChildren)
                {
                    foreach (var shape in Children.AsReadOnly())
                    {
                        if (!shape.CanDelete)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Determines whether the shape can change its shape type (Different object types e.g. a Rectangle can change into a shape, Oval, Triangle)
        /// </summary>
        public virtual bool CanChangeShapeType
        {
            get
            {
                return true;
            }
        }
        #endregion
        #region Copy/Paste

        /// <summary>
        /// The DataFormat used for copying/cutting/pasting shapes.
        /// </summary>
        public static DataFormats.Format Format
        {
            get
            {
                return format;
            }
        }

        /// <summary>
        /// Adds this shape without checking for it, then adds each motion path only if it isn't
        /// already in the list.
        /// </summary>
        public virtual void CopyTo(List<IShape> list)
        {
            list.Add(this);
                                    
            foreach (IShape mp in Animations.MotionPaths)
            {
                if (!list.Contains(mp))
                {
                    list.Add(mp);
                }
            }
        }

        public virtual void Copy()
        {            
            DataObject data = new DataObject();

            // The shape is stored under the shared format's name with automatic format conversion
            // turned off.
            data.SetData(format.Name, false, this);
            
            ClipboardEx.SetDataObject(data, true);
        }

        public virtual bool AddToClipboardData(System.Windows.Forms.IDataObject data)
        {
            // The base shape puts nothing extra on the clipboard and returns false.
            return false;
        }

        /// <summary>
        /// Avoids pasting exactly on top of an existing shape. The rectangle steps diagonally by
        /// the grid spacing (10 without a stage context) until it matches no existing shape's
        /// Location exactly; partial overlap doesn't count. If it moved and a stage exists, it is
        /// snapped to the grid and stepped again. For example, pasting (100,100,50,50) onto a slide
        /// holding that rectangle and (110,110,50,50) gives (120,120,50,50).
        /// </summary>
        protected virtual RectangleF PasteLocation(ISlideBase slide, RectangleF location)
        {
            IShapeCollection dest = slide.Shapes;

            List<RectangleF> locations = new List<RectangleF>(dest.Count);

            foreach (IShape shape in dest)
            {
                locations.Add(shape.Location);
            }

            IImageContext iic = null;
            if (slide.Shapes.StageContext != null)
            {
                iic = slide.Shapes.StageContext;
            }

            float gridSpacing = 10;
            if (iic != null)
                gridSpacing = iic.GridSpacing.Width;

            bool moved = false;
            while (locations.Contains(location))
            {
                location.Offset(gridSpacing, gridSpacing);
                moved = true;
            }

            if ((iic != null) && moved)
            {
                location.Location = Layers.PointToGrid(location.X,
                    location.Y, iic);

                while (locations.Contains(location))
                {
                    location.Offset(gridSpacing, gridSpacing);
                }
            }

            return location;
        }

        public virtual void PasteWithFormatting(PasteFormatting pasteFormatting, DrawingTheme drawingTheme)
        {
            // Only TakeObjectFormatting flattens the appearance, using the theme returned by
            // OverrideDrawingTheme; other options leave the appearance unchanged.
            if (pasteFormatting == PasteFormatting.TakeObjectFormatting)
            {
                this.Appearance.FlattenHierarchy(OverrideDrawingTheme(drawingTheme));
            }            
        }
        #endregion
    }    
}
