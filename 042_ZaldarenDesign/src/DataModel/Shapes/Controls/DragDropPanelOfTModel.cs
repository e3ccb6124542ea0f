using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Utility;
using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Control = System.Windows.Forms.Control;
using Matrix = System.Drawing.Drawing2D.Matrix;

namespace Zaldaren.Design.DataModel.Shapes.Controls
{
    /// <summary>
    /// Represents a Panel that you can drag and drop things in and out of.
    /// </summary>
    /// <typeparam name="TModel">An object that implements the DragDropPanelShapeModel interface.</typeparam>
    [Serializable]
    public abstract class DragDropPanel<TModel> : Panel<TModel>, IDragDropPanelShape
        where TModel : DragDropPanelShapeModel, new()
    {
        /// <summary>
        /// Tracks whether this instance holds a subscription to the static
        /// ProjectFile.ShapeSelected event, so it is added once and removed once.
        /// </summary>
        private bool projecteventattached = false;
        /// <summary>
        /// True only while slide_ShapeMoved is subscribed on _slide; DetachEvents relies on it to
        /// avoid unsubscribing a handler that was never added.
        /// </summary>
        private bool slideeventattached = false;
        /// <summary>
        /// The slide whose ShapeMoved event is currently hooked; compared with this.Slide so moving
        /// the panel to another slide re-subscribes on the new one.
        /// </summary>
        private ISlideBase _slide;

        /// <summary>
        /// Creates a new DragDropPanel object.
        /// </summary>
        /// <param name="model">The model associated with this shape.</param>
        protected DragDropPanel(TModel model)
            : base(model)
        { }

        /// <summary>
        /// Constructor needed to deserialize a serialized shape.
        /// </summary>
        /// <param name="info">The serialized data about this shape.</param>
        /// <param name="context">The streaming context of the serialization.</param>
        protected DragDropPanel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Performs initialization of the shape.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            // Hooks the slide and project events once the base shape is initialized, because the
            // slide is needed to choose which ShapeMoved event to listen to.
            this.AttachEvents();
        }

        /// <summary>
        /// Click, double-click, right-click and lost-focus triggers are never offered for these
        /// panels; the names are matched case-insensitively and all other events go to the base.
        /// </summary>
        public override bool SupportsEvent(string eventId)
        {
            if (string.Compare(eventId, "OnClick", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnDoubleClick", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnRightClick", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            if (string.Compare(eventId, "OnLostFocus", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                return false;
            }

            return base.SupportsEvent(eventId);
        }

        /// <summary>
        /// Determines whether shape supports exit animations.
        /// </summary>
        public override bool SupportsExitAnimation
        {
            get { return true; }
        }

        /// <summary>
        /// Determines whether shape supports emphasis animations.
        /// </summary>
        public override bool SupportsEmphasisAnimation
        {
            get { return true; }
        }

        protected override Resources.StockImages TimeLayerIconType
        {
            get
            {
                return Resources.StockImages.ScrollingPanel;
            }
        }

        protected override System.Type LayerType
        {
            get { return typeof(DragDropPanelLayer); }
        }

        /// <summary>
        /// Allows you to drag or move children onto an object.
        /// </summary>
        public bool AllowDrop
        {
            get { return this.Model.AllowDrop; }
            set { this.Model.AllowDrop = value; }
        }

        public override bool ImmediateEdit
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified shape is contained within the shape.
        /// Should be overridden to an accurate hit test.
        /// </summary>
        /// <param name="shape">The shape to test.</param>
        /// <param name="treatAsChild">Treats the specified shape as a child of this shape.</param>
        /// <param name="moveReason">The reason for moving the shape</param>
        /// <returns></returns>
        public override bool ShapeIsContained(IShape shape, bool treatAsChild, MoveReason moveReason)
        {
            // When the shape is not already inside this panel and drop is turned off, the hit test
            // is skipped because the shape can never be accepted.
            if ((shape.TopLevelParent != this) && (!this.AllowDrop))
            {
                //Significant performance improvement
                return false;
            }

            //the shape is being dragged - if the cursor is contained then we want to say it's contained even if it's partially outside
            if ((shape.Layer.IsDragging || moveReason == MoveReason.ShapeDragged))
            {
                // A resize also counts as a drag move, so cursor hit-testing is used only for a
                // plain move; resizes fall through to the base geometric test.
                if (!ShapeWasResized(shape))
                {
                    IImageContext context = this.Layer.StageContext;
                    Control control = context as Control;
                    // Control.MousePosition and PointToClient must run on the UI thread; when
                    // called from another thread or without a control stage, the base test is
                    // used.
                    if ((control != null) && (!control.InvokeRequired))
                    {
                        // Matrix is disposable, so the stage transform is wrapped in using; a null
                        // matrix means no transform is available and the base test decides.
                        using (Matrix matrix = context.Matrix)
                        {
                            if (matrix != null)
                            {
                                Point pt = Control.MousePosition;
                                pt = control.PointToClient(pt);

                                RectangleF enclosingArea = this.Location;
                                // Only the top-left and bottom-right corners are transformed, so
                                // the result matches only when the stage matrix has no rotation;
                                // with scale 2 a panel at (10,10,100,50) maps to screen
                                // (20,20)-(220,120).
                                PointF[] points = new PointF[] { enclosingArea.Location, new PointF(enclosingArea.Right, enclosingArea.Bottom) };
                                matrix.TransformPoints(points);

                                // The panel counts as containing a dragged shape whenever the
                                // cursor is inside the panel's screen rectangle, even when part of
                                // the shape lies outside.
                                if (Rectangle.Round(RectangleF.FromLTRB(points[0].X, points[0].Y, points[1].X, points[1].Y)).Contains(pt))
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }

            return base.ShapeIsContained(shape, treatAsChild, moveReason);
        }

        public override string PluralTriggerDescription
        {
            get
            {
                return Properties.Resources.TheScrollingPanels;
            }
        }

        protected override string DefaultTypeName
        {
            get
            {
                return Properties.Resources.ScrollingPanel;
            }
        }

        /// <summary>
        /// Attaches events and hooks up to ShapeMoved events.
        /// </summary>
        private void AttachEvents()
        {
            ISlideBase slide = this.Slide;
            // Subscribes again only when the slide has changed, so calling this from initialize,
            // add and deserialization does not add duplicate handlers.
            if (slide != _slide)
            {
                if ((_slide != null) && (this.slideeventattached))
                {
                    // The old slide's handler is removed before _slide is replaced; otherwise the
                    // panel would keep reacting to moves on a slide it has left.
                    _slide.ShapeMoved -= new ShapeMoveEventHandler(slide_ShapeMoved);
                }

                _slide = slide;
                if (_slide != null)
                {
                    this.slideeventattached = true;
                    _slide.ShapeMoved += new ShapeMoveEventHandler(slide_ShapeMoved);
                }
                else
                {
                    this.slideeventattached = false;
                }
            }

            if (!this.projecteventattached)
            {
                this.projecteventattached = true;
                // ProjectFile.ShapeSelected is static, so the subscription keeps this panel alive
                // until DetachEvents removes it on removal or dispose.
                ProjectFile.ShapeSelected += new SlideShapeSelectedEventHandler(ProjectFile_ShapeSelected);
            }
        }

        private void DetachEvents()
        {
            if (this.projecteventattached)
            {
                ProjectFile.ShapeSelected -= new SlideShapeSelectedEventHandler(ProjectFile_ShapeSelected);
            }

            if ((_slide != null) && (this.slideeventattached))
            {
                _slide.ShapeMoved -= new ShapeMoveEventHandler(slide_ShapeMoved);
            }

            // All tracking is reset so a later AttachEvents, such as after undoing a removal,
            // subscribes again from scratch.
            _slide = null;
            this.slideeventattached = false;
            this.projecteventattached = false;
        }

        /// <summary>
        /// Performs any actions when the shape is removed from the slide.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            // Events are detached after the base removal so the panel stops reacting to moves and
            // selection once it is off the slide.
            this.DetachEvents();
        }

        /// <summary>
        /// Performs any actions when the shape is added to the slide.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAdded(EventArgs e)
        {
            base.OnAdded(e);
            this.AttachEvents();
        }


        /// <summary>
        /// Called when a shape gets selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ProjectFile_ShapeSelected(object sender, SlideShapeSelectedEventArgs e)
        {
            List<IShape> shapes = new List<IShape>();
            // Collects only the selected shapes that are direct children of this panel; when none
            // are, OnChildSelected is not raised.
            foreach (IShape shape in e.Slide.SelectedShapes)
            {
                if (this.Children.Contains(shape))
                {
                    shapes.Add(shape);
                }
            }

            if (shapes.Count > 0)
            {
                OnChildSelected(new ShapeEventArgs(shapes));
            }
        }

        /// <summary>
        /// Called whena child gets selected
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnChildSelected(ShapeEventArgs e)
        {
        }

        /// <summary>
        /// Called when a shape is moved
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void slide_ShapeMoved(object sender, ShapeMoveEventArgs e)
        {
            // Only user drags can drop shapes into the panel; moves for any other reason never
            // change the panel's children.
            if (e.MoveReason == MoveReason.ShapeDragged)
            {
                foreach (IShape shape in e.Shapes)
                {
                    //Add the shape if it's contained and a valid dragdrop target
                    if (this.CanAddShape(shape))
                    {
                        if (this.ShapeIsContained(shape, false, e.MoveReason))
                        {
                            AddChildShape(shape);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Respondible for adding a shape to a panel
        /// </summary>
        /// <param name="shape"></param>
        private void AddChildShape(IShape shape)
        {
            // AllowDrop is checked again here because ShapeIsContained can report true for the
            // panel's own children even when drop is off.
            if (this.AllowDrop)
            {
                // Duplicates are ignored, so a shape dragged again inside the same panel is not
                // added twice.
                if (!this.Children.Contains(shape))
                {
                    this.Children.Add(shape);
                    //Otherwise the shape remains on the screen
                    Collection<IShape> shapes = new Collection<IShape>();
                    shapes.Add(shape);
                    // The timeline is notified so it redraws the shape under its new parent.
                    this.Project.ProjectFile.NotifyShapeTimeChanged(new ReadOnlyCollection<IShape>(shapes));
                }
            }
        }

        /// <summary>
        /// Respondible for removing a shape from a panel
        /// </summary>
        /// <param name="shape"></param>
        private void RemoveChildShape(IShape shape)
        {
            this.Children.Remove(shape);
            // Index 0 and BringToFront place the shape that left the panel at the front of its new
            // container.
            shape.Index = 0;
            shape.BringToFront();

            //Otherwise the shape remains on the screen
            Collection<IShape> shapes = new Collection<IShape>();
            shapes.Add(shape);
            // The timeline is notified so it reflects the shape's new parent.
            this.Project.ProjectFile.NotifyShapeTimeChanged(new ReadOnlyCollection<IShape>(shapes));
        }

        /// <summary>
        /// Called when a child is moved
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildMoved(ShapeMoveEventArgs e)
        {
            List<IShape> childShapes = new List<IShape>();
            foreach (IShape shape in e.Shapes)
            {
                // Shapes from another slide are neither removed nor passed on to the base.
                if (shape.Slide == this.Slide)
                {
                    // A child leaves the panel only when the subclass allows it, it is no longer
                    // inside, and its size is unchanged; resizing a child past the edge keeps it
                    // in the panel.
                    if (this.ShouldRemoveShape(shape) && (!ShapeIsContained(shape, false, e.MoveReason)) && (!ShapeIsBeingSized(shape)))
                    {
                        RemoveChildShape(shape);
                    }
                    else
                    {
                        childShapes.Add(shape);
                    }
                }
            }

            // The base receives only the children that stayed, so removed shapes are not laid out
            // as children.
            ShapeMoveEventArgs args = new ShapeMoveEventArgs(childShapes, e.MoveReason);
            base.OnChildMoved(args);
        }

        /// <summary>
        /// Sometimes the movechild event occurs when you're dragging the shape around OR resizing it.  We don't want to detect
        /// these as handle moves, because we want the child to remain in the panel so we can see it's effects here.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static bool ShapeIsBeingSized(IShape s)
        {
            // Rectangles are normalized first so that flipped rectangles with negative width or
            // height still compare by size.
            RectangleF oldValue = ImagingHelper.NormalizeRectangle(s.Layer.OldLocation);
            RectangleF newValue = ImagingHelper.NormalizeRectangle(s.Layer.Location);

            // A change in width or height means a resize; a change in position alone means a move.
            if (FloatingPointHelper.NotEqual(oldValue.Width, newValue.Width) ||
                FloatingPointHelper.NotEqual(oldValue.Height, newValue.Height))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets whether to remove the specified shape if it exceeds the bounds - allowing overridden classes to control this behavior.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        protected virtual bool ShouldRemoveShape(IShape shape)
        {
            return true;
        }

        private static class SerializationConstants
        {
            public const string AllowDrop = "allowdrop";
        }

        #region ISerializable Members

        /// <summary>
        /// Called when deserialization has completed.
        /// </summary>
        /// <param name="sender"></param>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            this.AttachEvents();
        }

        #endregion

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            // Reads the legacy "allowdrop" entry into the model; returning true means the entry
            // was consumed here.
            if (Runtime.Serialization.Serialization.GetBoolean(entry, c, SerializationConstants.AllowDrop, Model.AllowDrop))
            {
                return true;
            }
            return false;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Events are detached on dispose as well, because the static ProjectFile subscription
            // would otherwise keep the panel alive.
            this.DetachEvents();
        }

        #region IDialConversionMetaData Members

        bool IDialConversionMetaData.CanConvertToDial
        {
            get
            {
                return false;
            }
        }

        #endregion
        #region IShape Members

        void IShape.AddHistory(string actionName)
        {
            base.AddHistory(actionName);
        }

        #endregion
    }
}
