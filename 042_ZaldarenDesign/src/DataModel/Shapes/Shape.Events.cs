/*
 * Part of the shape class that raises its change notifications and holds a few per-shape services:
 * link color and font resolution, guid remapping, live-preview and size-lock counters, and
 * drag-and-drop queries. Most events are stored in the base Events handler list under an Event*
 * key. Each public or internal Notify* method builds the event args and calls a virtual On*
 * method, which subclasses can override. The On* method looks up the key and passes the delegate
 * to FireEvent, which routes it through the owning slide when there is one and otherwise invokes
 * it directly. Many On* methods also do work around the raise: rescaling state shapes, refreshing
 * z-order or layout, suspending thumbnails, or dispatching application messages. Live preview
 * takes a snapshot on the first Begin and restores it on the matching last End.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.History;
using static Zaldaren.Design.Shape.Messages;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Triggers;
using static Zaldaren.Design.Triggers.Variables;
using Zaldaren.Design.Triggers.Variables.Events;
using Zaldaren.Design.Triggers.Variables.Objects;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Reactive;
using static Zaldaren.Design.Slides;
using Zaldaren.Design.Triggers.Variables.Arguments;
using Zaldaren.Drawing;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class Shape<TModel> :
         TimeCollectionItem<TModel>, IShape where TModel : ShapeModel, new()
    {
        #region Links

        /// <summary>
        /// The getter checks sources in order. An explicit Appearance.DefaultLinkColor wins and is
        /// wrapped as a ThemeColor. If there is none and LinkColor is also empty, the value comes
        /// from the placeholder found by FindPlaceholder. Otherwise LinkColor is returned. The
        /// setter writes only to the Placeholder property, so on a shape without a placeholder an
        /// assigned value is not stored anywhere.
        /// </summary>
        public virtual ThemeColor DefaultLinkColor
        {
            get
            {
                if (Appearance.DefaultLinkColor != Color.Empty) return ThemeColor.FromColor(Appearance.DefaultLinkColor, 100000);

                if (Appearance.LinkColor == Color.Empty)
                {
                    var placeholder = FindPlaceholder();

                    if (placeholder != null)
                    {
                        return placeholder.DefaultLinkColor;
                    }
                }

                return Appearance.LinkColor;
            }
            set
            {
                if (Placeholder != null)
                {
                    Placeholder.DefaultLinkColor = value;
                }
            }
        }

        #endregion


        /// <summary>
        /// Disposes the cached GDI font and nulls the field, so the next DefaultFont read builds a
        /// fresh one.
        /// </summary>
        private void ClearFont()
        {
            if (defaultfont != null)
            {
                defaultfont.Dispose();
                defaultfont = null;
            }
        }

        /// <summary>
        /// Maps theme placeholder font names to real faces: a heading name resolves to the theme's
        /// major font and a body name to its minor font. Any other name is returned unchanged.
        /// </summary>
        string IShapeItem.ResolvedFontName
        {
            get
            {
                var fontName = DefaultFontName;

                if (ThemeFontNames.IsHeadingFontName(fontName))
                {
                    return ThemeFonts.MajorFontName;
                }
                else if (ThemeFontNames.IsBodyFontName(fontName))
                {
                    return ThemeFonts.MinorFontName;
                }

                return fontName;
            }
        }

        string IShapeItem.FontName
        {
            get
            {
                return DefaultFontName;
            }
            set
            {
                SetFontName(value);
            }
        }


        /// <summary>
        /// Placeholder shapes store the name in DefaultFontName. The private appearance data is
        /// overwritten only when it already holds a name. A shape that is neither a placeholder nor
        /// has a private name stores nothing.
        /// </summary>
        protected virtual void SetFontName(string value)
        {
            if (this is IPlaceholder)
            {
                this.DefaultFontName = value;
            }

            if (!string.IsNullOrEmpty(Appearance.PrivateData.DefaultFontName))
            {
                Appearance.PrivateData.DefaultFontName = value;
            }
        }

        /// <summary>
        /// The getter keeps one cached GdiFont and rebuilds it whenever the resolved name, default
        /// size or style no longer match the cached one. The comparison uses the resolved name,
        /// because that is the name the font is created with. The setter ignores null and any font
        /// equal to the cached one. Otherwise it disposes the old font and takes ownership of the
        /// new instance, which ClearFont will dispose on the next replacement. It then copies name,
        /// size and style into the shape's defaults and marks the shape dirty.
        /// </summary>
        public Zaldaren.Drawing.Text.GdiFont DefaultFont
        {
            get
            {
                var fontName = ((IShapeItem)this).ResolvedFontName;

                if (defaultfont == null || defaultfont.Name != fontName || defaultfont.SizeInPoints != GetDefaultFontSize() || defaultfont.Style != DefaultFontStyle)
                {
                    ClearFont();

                    defaultfont = new Zaldaren.Drawing.Text.GdiFont(fontName, GetDefaultFontSize(), DefaultFontStyle, 1, FontQuality.ClearTypeNatural, MapMode.MM_TEXT, FontPrecision.Tt);
                }

                return defaultfont;
            }
            set
            {
                if (value != null)
                {
                    if (defaultfont == null || !defaultfont.Equals(value))
                    {
                        ClearFont();

                        defaultfont = value;

                        DefaultFontName = defaultfont.Name;

                        // The incoming point size is converted back to an unscaled size for this
                        // slide's dimensions and the project's scaling mode. Both the shape and
                        // its Appearance then hold a size independent of slide scaling.
                        var unscaledSize = FontScaler.GetUnscaledFontSize(value.SizeInPoints, Slide.Size, Project.UseNewFontScaling);
                        SetDefaultFontSize(unscaledSize);

                        Appearance.SetDefaultFontSize(unscaledSize);
                        DefaultFontStyle = defaultfont.Style;

                        MakeDirty(true);
                    }
                }
            }
        }

        private void FireEvent(object eventId, EventArgs e)
        {
            FireEvent(eventId, e, null);
        }

        /// <summary>
        /// Looks the handler up by event key. When nothing is subscribed, no dispatch happens at
        /// all.
        /// </summary>
        private void FireEvent(object eventId, EventArgs e, EventHandler callBack)
        {
            Delegate eventHandler = base.Events[eventId];

            if (eventHandler != null)
            {
                FireEvent(this, eventHandler, e, callBack);
            }
        }

        internal void FireEvent(object sender, Delegate handler, EventArgs e)
        {
            FireEvent(sender, handler, e, null);
        }

        /// <summary>
        /// With a slide, the slide decides how and when the handler runs and receives the callback.
        /// Without a slide, the handler is invoked synchronously through DynamicInvoke with
        /// (sender, e), and callBack is not used on that path.
        /// </summary>
        internal void FireEvent(object sender, Delegate handler, EventArgs e, EventHandler callBack)
        {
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

        #region Events

        #region -> Changed Event

        public event EventHandler Changed
        {
            add{ base.Events.AddHandler(EventChanged, value); }
            remove{ base.Events.RemoveHandler(EventChanged, value); }
        }

        protected virtual void OnChanged(EventArgs e)
        {
            FireEvent(EventChanged, e);
        }

        /// <summary>
        /// Raises Changed and then repaints. Pass false to notify listeners without invalidating.
        /// </summary>
        public void Change(bool invalidate = true)
        {
            OnChanged(EventArgs.Empty);

            if (invalidate)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Invalidates the shape and tells its slide which shape's triggers changed. Slide is
        /// dereferenced directly, so this expects the shape to be on a slide.
        /// </summary>
        public void NotifyTriggerChanged()
        {
            Invalidate();

            Slide.NotifyTriggerChanged(this);
        }

        /// <summary>
        /// The parent is cleared before base handling, so base removal logic sees a detached shape.
        /// The dial variable is removed only if nothing else uses it. Outside disposal, a shape
        /// with triggers makes its slide's triggers report a change without repainting. The Removed
        /// message is dispatched in every case, last.
        /// </summary>
        protected override void OnRemoved(System.EventArgs e)
        {
            this.Parent = null;

            base.OnRemoved(e);

            if (dialData is not null)
            {
                DialData.RemoveVariableIfUnusedElsewhere();
            }

            if (!this.IsDisposing)
            {
                if (this.HasTriggers)
                {
                    if (this.Slide != null)
                    {
                        (this.Slide as ITrigger).Change(false);
                    }
                }
            }

            ApplicationDispatcher.Messages.Dispatch(new Removed(this));
        }

        /// <summary>
        /// Forwards shape button clicks to the project, which handles them centrally.
        /// </summary>
        public virtual void OnShapeButtonClicked(ShapeButtonClickEventArgs e)
        {
            base.Project.OnShapeButtonClicked(e);
        }
        #endregion

        #region -> GotFocus Event

        public event EventHandler GotFocus
        {
            add{ base.Events.AddHandler(EventGotFocus, value);}
            remove{ base.Events.RemoveHandler(EventGotFocus, value);}
        }

        /// <summary>
        /// Advanced-only member; raises GotFocus through the slide-aware FireEvent path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnGotFocus(EventArgs e)
        {
            FireEvent(EventGotFocus, e);
        }

        public void NotifyGotFocus()
        {
            OnGotFocus(EventArgs.Empty);
        }

        #endregion

        #region -> LostFocus Event

        public event EventHandler LostFocus
        {
            add{ base.Events.AddHandler(EventLostFocus, value);}
            remove{ base.Events.RemoveHandler(EventLostFocus, value);}
        }

        /// <summary>
        /// Handlers run first and see the shape as it was. After that, the shape is reset to its
        /// initial state.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnLostFocus(EventArgs e)
        {
            FireEvent(EventLostFocus, e);

            this.ResetToInitialState(true);
        }

        public void NotifyLostFocus()
        {
            OnLostFocus(EventArgs.Empty);
        }

        #endregion

        #region -> SizeChanged Event

        public event EventHandler SizeChanged
        {
            add{ base.Events.AddHandler(EventSizeChanged, value); }
            remove{ base.Events.RemoveHandler(EventSizeChanged, value); }
        }

        /// <summary>
        /// The size lock guards against re-entry: scaling a state shape sets its Location, which
        /// may raise its own size change. Locking both this shape and each target stops that
        /// cascade. Propagation happens only when this shape is not the visible context shape and
        /// that context has states and is not itself part of a state. In that case every other
        /// state shape with a user-defined size, or marked as default, is scaled by the ratio of
        /// this shape's new size to its layer's old size. The event and thumbnail clearing run even
        /// when locked.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnSizeChanged(EventArgs e)
        {
            if (!this.SizeLocked)
            {
                BeginSizeLock();

                try
                {
                    var context = VisibleContextShape();

                    if (context != null)
                    {
                        if (!context.IsPartOfState)
                        {
                            if (context.HasStates)
                            {
                                if (context != this)
                                {
                                    foreach (IShapeState item in context.States)
                                    {
                                        if (((IShapeStateInfo)item).ShapeOnState != null)
                                        {
                                            var shape = ((IShapeStateInfo)item).ShapeOnState;

                                            if (shape != this)
                                            {
                                                // State shapes that follow their own size or are the
                                                // default are scaled. Other state shapes are left as
                                                // they are.
                                                if (shape.UserDefinedSize || shape.IsDefaultShape)
                                                {
                                                    // Ratio of new to previous size. For example, an old
                                                    // layer size of 100x50 and a new size of 150x50
                                                    // gives a scale of 1.5 by 1.
                                                    var scale = new SizeF(Width / (float)Layer.OldLocation.Width, Height / (float)Layer.OldLocation.Height);

                                                    shape.BeginSizeLock();

                                                    try
                                                    {
                                                        shape.ScaleStateShape(scale.Width, scale.Height);
                                                    }
                                                    finally
                                                    {
                                                        shape.EndSizeLock();
                                                    }
                                                }
                                            }
                                        }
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

            FireEvent(EventSizeChanged, e);

            ClearThumbnail();
        }


        /// <summary>
        /// Keeps the top-left corner of the layer's previous location and multiplies only its width
        /// and height. For example, an old location of 80x40 scaled by 1.5 by 1 becomes 120x40 at
        /// the same position.
        /// </summary>
        public virtual void ScaleStateShape(float scaleX, float scaleY)
        {
            var oldBounds = this.Layer.OldLocation;

            var bounds = new RectangleF(oldBounds.Left, oldBounds.Top, oldBounds.Width * scaleX, oldBounds.Height * scaleY);

            this.Location = bounds;
        }

        /// <summary>
        /// Entry point used when the size changes; runs the state-shape propagation in
        /// OnSizeChanged before raising the event.
        /// </summary>
        protected internal void NotifySizeChanged()
        {
            OnSizeChanged(EventArgs.Empty);
        }
        #endregion

        #region -> TextChanged Event

        public event EventHandler TextChanged
        {
            add { base.Events.AddHandler(EventTextChanged, value); }
            remove { base.Events.RemoveHandler(EventTextChanged, value); }
        }

        /// <summary>
        /// After the handlers run, a slide whose name is empty is told its name changed whenever
        /// the text of its title placeholder changes. The application-wide TextChanged message is
        /// sent only once the shape is initialized, so changes made while it is being set up are
        /// not broadcast.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnTextChanged(EventArgs e)
        {
            FireEvent(EventTextChanged, e);

            var slide = Slide as ISlide;

            if (slide != null)
            {
                if (slide.NameIsEmpty)
                {
                    if (this.PlaceholderType == PlaceholderType.Title)
                    {
                        slide.NotifyNameChanged();
                    }
                }
            }

            if (IsInitialized)
            {
                ApplicationDispatcher.Messages.Dispatch(new TextChanged(this));
            }
        }

        public void NotifyTextChanged()
        {
            OnTextChanged(EventArgs.Empty);
        }

        #endregion

        #region -> NameChanged Event

        public event EventHandler NameChanged
        {
            add { base.Events.AddHandler(EventNameChanged, value); }
            remove { base.Events.RemoveHandler(EventNameChanged, value); }
        }

        /// <summary>
        /// A shape that lives inside a state has its owning shape's layer invalidated instead of
        /// its own, so the right timeline row repaints. The handlers run next, and then the new
        /// name is pushed to the shape-name observable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnNameChanged(NameChangedEventArgs e)
        {
            var shapeState = Slide as IShapeState;

            if (shapeState != null)
            {
                shapeState.Shape.TimeLayerContext.Layer.Invalidate();
            }
            else
            {
                this.TimeLayerContext.Layer.Invalidate();
            }


            FireEvent(EventNameChanged, e);

            Subjects.WhenShapeNameChanged.OnNext(ShapeNameObservableValue.Create(this));
        }

        /// <summary>
        /// Wraps the old and new names in event args. The application message is dispatched only
        /// after initialization.
        /// </summary>
        protected internal void NotifyNameChanged(string oldName, string newName)
        {
            OnNameChanged(new NameChangedEventArgs(oldName, newName));

            if (IsInitialized)
            {
                ApplicationDispatcher.Messages.Dispatch(new NameChanged(this));
            }
        }
        #endregion

        #region -> Editing Event

        public event EventHandler Editing
        {
            add{ base.Events.AddHandler(EventEditing, value);}
            remove{ base.Events.RemoveHandler(EventEditing, value);}
        }

        /// <summary>
        /// Thumbnail updates are suspended before handlers run. OnEdited resumes them, so the two
        /// bracket an edit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEditing(EventArgs e)
        {
            SuspendThumbnailUpdate();

            FireEvent(EventEditing, e);
        }

        protected internal void NotifyEditing()
        {
            OnEditing(EventArgs.Empty);
        }

        #endregion

        #region -> Edited Event

        public event EventHandler Edited
        {
            add{ base.Events.AddHandler(EventEdited, value);}
            remove{ base.Events.RemoveHandler(EventEdited, value);}
        }

        /// <summary>
        /// Resumes the thumbnail updates suspended in OnEditing before notifying handlers, so
        /// handlers run with thumbnail updates already resumed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEdited(EventArgs e)
        {
            ResumeThumbnailUpdate(true, true);
            FireEvent(EventEdited, e);
        }

        protected internal void NotifyEdited()
        {
            OnEdited(EventArgs.Empty);
        }

        #endregion

        #region -> Paint Event

        public event EventHandler Painting
        {
            add{ base.Events.AddHandler(EventPainting, value);}
            remove{ base.Events.RemoveHandler(EventPainting, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnPainting(EventArgs e)
        {
            FireEvent(EventPainting, e);
        }

        public void NotifyPainting()
        {
            OnPainting(EventArgs.Empty);
        }

        public event EventHandler Painted
        {
            add{ base.Events.AddHandler(EventPainted, value);}
            remove{ base.Events.RemoveHandler(EventPainted, value);}			
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnPainted(EventArgs e)
        {
            FireEvent(EventPainted, e);
        }

        public void NotifyPainted()
        {
            OnPainted(EventArgs.Empty);
        }
        #endregion

        #region -> Layout Event

        public event EventHandler Layout
        {
            add{ base.Events.AddHandler(EventLayout, value); }
            remove{ base.Events.RemoveHandler(EventLayout, value); }
        }

        /// <summary>
        /// Subscribers see the layout request first. The layout engine then arranges the shape with
        /// the same args.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnLayout(LayoutEngineEventArgs e)
        {
            FireEvent(EventLayout, e);

            LayoutEngine.Layout(this, e);
        }

        #endregion

        #region -> LocationChanging Event

        public event EventHandler LocationChanging
        {
            add{ base.Events.AddHandler(EventLocationChanging, value);}
            remove{ base.Events.RemoveHandler(EventLocationChanging, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnLocationChanging(EventArgs e)
        {
            FireEvent(EventLocationChanging, e);
        }

        protected internal void NotifyLocationChanging()
        {
            OnLocationChanging(EventArgs.Empty);
        }

        #endregion

        #region -> LocationChanged Event

        public event EventHandler LocationChanged
        {
            add{ base.Events.AddHandler(EventLocationChanged, value);}
            remove{ base.Events.RemoveHandler(EventLocationChanged, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnLocationChanged(LocationEventArgs e)
        {
            FireEvent(EventLocationChanged, e);
        }

        /// <summary>
        /// Bundles the previous and new bounds into LocationEventArgs for the handlers.
        /// </summary>
        public void NotifyLocationChanged(RectangleF oldLocation, RectangleF newLocation)
        {
            OnLocationChanged(new LocationEventArgs(oldLocation, newLocation));
        }
        #endregion

        #region -> Restored Event

        public event ShapeRestoredEventHandler Restored
        {
            add{ base.Events.AddHandler(EventRestored, value);}
            remove{ base.Events.RemoveHandler(EventRestored, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnRestored(ShapeRestoredEventArgs e)
        {
            FireEvent(EventRestored, e);
        }
        #endregion

        #region -> Moved Event

        public event EventHandler Moved
        {
            add{ base.Events.AddHandler(EventMoved, value);}
            remove{ base.Events.RemoveHandler(EventMoved, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnMoved(EventArgs e)
        {
            FireEvent(EventMoved, e);
        }

        /// <summary>
        /// Handlers run before the repaint is requested.
        /// </summary>
        public void NotifyMoved()
        {
            OnMoved(EventArgs.Empty);
            Invalidate();
        }
        #endregion

        #region -> ChildAdded Event

        public event ShapeEventHandler ChildAdded
        {
            add { base.Events.AddHandler(EventChildAdded, value); }
            remove { base.Events.RemoveHandler(EventChildAdded, value); }
        }

        /// <summary>
        /// Z-order is refreshed before handlers run, so subscribers see the children already
        /// reordered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnChildAdded(ShapeEventArgs e)
        {

            UpdateChildZOrder();

            FireEvent(EventChildAdded, e);
        }

        /// <summary>
        /// All add notifications go through the list form. The single-child overload below wraps
        /// its child in a one-item read-only list.
        /// </summary>
        public void NotifyChildAdded(IReadOnlyList<IShape> children)
        {
            OnChildAdded(new ShapeEventArgs(children));
        }

        public void NotifyChildAdded(IShape child)
        {
            NotifyChildAdded(new List<IShape> { child }.AsReadOnly());
        }
        #endregion

        #region -> ChildRemoved Event

        public event ShapeEventHandler ChildRemoved
        {
            add { base.Events.AddHandler(EventChildRemoved, value); }
            remove { base.Events.RemoveHandler(EventChildRemoved, value); }
        }

        /// <summary>
        /// As with additions, z-order is refreshed before subscribers are told about the removed
        /// children.
        /// </summary>
        protected virtual void OnChildRemoved(ShapeEventArgs e)
        {
            UpdateChildZOrder();

            FireEvent(EventChildRemoved, e);
        }

        public void NotifyChildRemoved(IReadOnlyList<IShape> children)
        {
            OnChildRemoved(new ShapeEventArgs(children));
        }

        public void NotifyChildRemoved(IShape child)
        {
            NotifyChildRemoved(new List<IShape> { child }.AsReadOnly());
        }
        #endregion

        #region -> ChildMoved Event

        public event ShapeMoveEventHandler ChildMoved
        {
            add{ base.Events.AddHandler(EventChildMoved, value); }
            remove{ base.Events.RemoveHandler(EventChildMoved, value); }
        }

        /// <summary>
        /// A move refreshes z-order and re-runs layout before handlers see the moved children and
        /// the move reason.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnChildMoved(ShapeMoveEventArgs e)
        {
            UpdateChildZOrder();

            PerformLayout();

            FireEvent(EventChildMoved, e);
        }

        public void NotifyChildMoved(IReadOnlyList<IShape> children, MoveReason moveReason)
        {
            OnChildMoved(new ShapeMoveEventArgs(children, moveReason));
        }

        public void NotifyChildMoved(IShape child, MoveReason moveReason)
        {
            NotifyChildMoved(new List<IShape> { child }.AsReadOnly(), moveReason);
        }
        #endregion

        #region -> Rotated Event

        /// <summary>
        /// Unlike the other events, Rotated is a plain field-like event. It bypasses the Events
        /// list and the slide, and is invoked synchronously.
        /// </summary>
        public event EventHandler Rotated;

        protected internal void NotifyRotated()
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null being invoked.
            var handler = Rotated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        #endregion

        #region -> AssetChanged Event

        public event EventHandler AssetChanged
        {
            add { base.Events.AddHandler(EventAssetChanged, value); }
            remove { base.Events.RemoveHandler(EventAssetChanged, value); }
        }

        protected virtual void OnAssetChanged(EventArgs e)
        {
            FireEvent(EventAssetChanged, e);
        }

        public void NotifyAssetChanged()
        {
            OnAssetChanged(EventArgs.Empty);
        }
        #endregion

        #region -> EditingContextStateChanging Event

        public event EventHandler EditingContextStateChanging
        {
            add{ base.Events.AddHandler(EventEditingContextStateChanging, value);}
            remove{ base.Events.RemoveHandler(EventEditingContextStateChanging, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEditingContextStateChanging(EventArgs e)
        {
            FireEvent(EventEditingContextStateChanging, e);
        }

        protected internal void NotifyEditingContextStateChanging()
        {
            OnEditingContextStateChanging(EventArgs.Empty);
        }

        #endregion

        #region -> EditingContextStateChanged Event

        public event EventHandler EditingContextStateChanged
        {
            add{ base.Events.AddHandler(EventEditingContextStateChanged, value);}
            remove{ base.Events.RemoveHandler(EventEditingContextStateChanged, value);}
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnEditingContextStateChanged(EventArgs e)
        {
            FireEvent(EventEditingContextStateChanged, e);
        }

        protected internal void NotifyEditingContextStateChanged()
        {
            OnEditingContextStateChanged(EventArgs.Empty);
        }
        #endregion
        #endregion

        #region Misc members / methods

        /// <summary>
        /// Applies a guid remap from OldGuid to NewGuid to every reference this shape holds: its
        /// triggers, its states, the scoring feedback guid, its parent guid and the child-item
        /// entries in its model. Callers use this to keep cross-references valid after another
        /// item's guid changes.
        /// </summary>
        public override void UpdateGuids(GuidChangedEventArgs e)
        {
            base.UpdateGuids(e);

            //triggers

            InternalTriggers.UpdateGuids(e);


            //states

            if (this.States != null)
            {
                // Each state applies the same remap to its own contents.
                foreach (IShapeState item in States)
                {
                    item.UpdateGuids(e);
                }
            }

            //scoring

            if (this.HasScoringData)
            {
                var scoringData = this.GetScoringDataInstance();

                // The feedback guid is replaced only when it matches the old guid.
                if (e.OldGuid != Guid.Empty)
                {
                    if (e.OldGuid == scoringData.FeedbackGuid)
                    {
                        scoringData.FeedbackGuid = e.NewGuid;
                    }
                }
            }

            //parent guid

            if (this.Model.ParentGuid == e.OldGuid)
            {
                this.Model.ParentGuid = e.NewGuid;
            }

            //child items

            Model.Children.ChildElements.OfType<ChildItemModel>().ForEach(childItemModel =>
            {
                // Child-item entries store the guid of a child shape. A matching entry is
                // rewritten so the child is still found.
                if (childItemModel.Value == e.OldGuid)
                {
                    childItemModel.Value = e.NewGuid;
                }
            });
        }


        /// <summary>
        /// Resets all the guids for every shape recursively within a context
        /// </summary>
        /// <param name="shape"></param>
        public virtual void ResetGuids(IShape shape)
        {
            // Works on the shape passed in, not necessarily this one. Each state gets a fresh
            // random guid. The state then resets its own contents, and finally the old-to-new
            // mapping is applied inside it so its internal references follow the new guid.
            if (shape.States != null)
            {
                for (int i = 0; i < shape.States.Count; i++)
                {
                    var state = shape.States[i];

                    var oldGuid = state.Guid;

                    var newGuid = Guid.NewGuid();

                    state.Guid = newGuid;

                    ((ISlideBase)state).ResetGuids(state);

                    ((ITimeCollectionItem)state).UpdateGuids(new GuidChangedEventArgs(oldGuid, newGuid));
                }
            }

        }

        /// <summary>
        /// When this shape's own guid changes, a shape that is not part of a state resets its dial
        /// variable if it has a dial of some type. If the model records a parent, the parent
        /// model's child-item entry is rewritten from the old to the new guid. Without that, the
        /// parent would lose track of this child.
        /// </summary>
        protected override void OnGuidChanged(GuidChangedEventArgs e)
        {
            base.OnGuidChanged(e);

            if (!this.IsPartOfState)
            {
                if (dialData is not null)
                {
                    if (DialData.DialType != DialType.None)
                    {
                        DialData.ResetVariable();
                    }
                }
            }


            //child items

            if (this.Model.ParentGuid != Guid.Empty)
            {
                var parent = this.Parent as IModelElementProvider;

                if (parent != null)
                {
                    var shapeWithChildren = parent.Model as ShapeModel;

                    if (shapeWithChildren != null)
                    {
                        shapeWithChildren.Children.ChildElements.OfType<ChildItemModel>().ForEach(childItemModel =>
                        {
                            if (childItemModel.Value == e.OldGuid)
                            {
                                childItemModel.Value = e.NewGuid;
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Called when LivePreview begins
        /// </summary>
        public virtual void OnBeginLivePreview()
        {
            // Forwards the start of live preview to the appearance, which tracks its own preview
            // flag.
            this.Appearance.BeginLivePreview();
        }

        /// <summary>
        /// Called when LivePreview ends
        /// </summary>
        public virtual void OnEndLivePreview()
        {
            // Thumbnail updates are suspended while the shape is marked dirty. The finally block
            // resumes them even if MakeDirty throws.
            this.Appearance.EndLivePreview();

            SuspendThumbnailUpdate();

            try
            {
                MakeDirty(true);
            }
            finally
            {
                ResumeThumbnailUpdate(false, true);
            }
        }

        /// <summary>
        /// Begins the live preview process.
        /// </summary>
        public virtual void BeginLivePreview()
        {
            // Only the outermost Begin takes a snapshot with Save. Nested Begins just raise the
            // counter, so the snapshot reflects the state before any preview started.
            if (livepreviewcount == 0)
            {
                livestate = Save();
            }

            Interlocked.Increment(ref livepreviewcount);
        }

        /// <summary>
        /// Ends the live preview process.
        /// </summary>
        public virtual void EndLivePreview()
        {
            // An unmatched End that drives the counter below zero clamps it back to zero and does
            // nothing else. When the counter reaches zero, the snapshot is passed to Restore, then
            // disposed and cleared. For example, after Begin, Begin, End the count is 1 and
            // nothing happens. The next End brings it to 0 and restores.
            var decrement = Interlocked.Decrement(ref livepreviewcount);

            if (decrement < 0)
            {
                livepreviewcount = 0;

                return;
            }

            if (decrement == 0)
            {
                if (livestate != null)
                {
                    Restore(livestate);
                    livestate.Dispose();
                    livestate = null;
                }
            }

        }

        /// <summary>
        /// True while any shape-level Begin is outstanding or while the appearance reports its own
        /// preview.
        /// </summary>
        public bool LivePreviewing
        {
            get { return livepreviewcount > 0 || (Appearance != null && Appearance.LivePreviewing); }
        }

        /// <summary>
        /// Counter rather than flag, so nested locks work. SizeLocked stays true until every Begin
        /// has had its End, and OnSizeChanged uses it to skip state-shape rescaling.
        /// </summary>
        public void BeginSizeLock()
        {
            Interlocked.Increment(ref locksizecount);
        }

        public void EndSizeLock()
        {
            // Extra End calls are clamped at zero, so a later Begin still locks.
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

        #region Drag and Drop

        #region IDragDropProperties Members

        /// <summary>
        /// The wrapper over the model's drag-and-drop element is created on first access and then
        /// reused.
        /// </summary>
        public IDragDropProperties DragDropProperties
        {
            get { return dragDropProperties ?? (dragDropProperties = new DragDropProperties(((ShapeModel)base.Model).DragDropProperties)); }

        }

        /// <summary>
        /// Follows the component-model ShouldSerialize&lt;Property&gt; convention. The property is
        /// serialized only when the model actually holds a drag-drop properties element.
        /// </summary>
        private bool ShouldSerializeDragDropProperties()
        {
            return HasDragDropProperties;
        }

        public bool HasDragDropProperties { get { return this.Model.FindElement<ShapeDragDropPropertiesModel>() != null; } }

        /// <summary>
        /// A shape counts as a drag item if any of its own triggers has the event string exactly
        /// "OnDrop", compared ordinally and case-sensitively. Otherwise the slide decides.
        /// </summary>
        public virtual bool IsDragItem
        {
            get
            {
                var triggers = this.Triggers;

                foreach (var item in triggers)
                {
                    if (String.Compare(item.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) == 0)
                    {
                        return true;
                    }
                }

                return Slide.IsDragItem(this);
            }
        }

        public bool IsDropTarget()
        {
            return Slide.IsDropTarget(this);
        }

        /// <summary>
        /// Looks up, through the publish cache, the triggers that reference this shape for the
        /// given stage object. The shape is a drop target if any of them is an "OnDrop" trigger
        /// whose drop-object list contains this shape's guid. If none match, it falls back to the
        /// same slide check as the parameterless overload.
        /// </summary>
        public bool IsDropTarget(bwStageObject stageObj)
        {
            var triggerList = ShapePublishCache.GetReferenceList(stageObj, this);

            if (triggerList.Count > 0)
            {
                foreach (var item in triggerList)
                {
                    var eventString = item.Data.OnStringEvent;

                    if (String.Compare(eventString, "OnDrop", StringComparison.Ordinal) == 0)
                    {
                        if (item.Data.DropObjectGuids.Contains(((ICollectionItem)this).Guid))
                        {
                            return true;
                        }
                    }
                }
            }

            return Slide.IsDropTarget(this);
        }

        #endregion

        #endregion
    }
}
