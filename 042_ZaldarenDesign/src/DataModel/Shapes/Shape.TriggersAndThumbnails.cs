/*
 * Supplies one shape's behaviour toward the player export, the trigger editor, the layout engine,
 * resizing, its default "Normal" state and thumbnails. Player export flattens nested stage objects
 * into dotted hot-area ids and rewrites "_parent." and "_this" references in display actions.
 * Resizing is a snapshot pair: IResizeable.Save captures the model and flags as an object, and
 * IResizeable.Restore writes the same object back. Thumbnails share a cache: ClearThumbnail sets
 * the ThumbnailDirty flag and bumps ThumbnailVersion. CreateThumbnail, working under
 * _thumbnaillocker, then reuses _thumbnail or repaints it, and the IThumbnailFactory members route
 * requests through the shared ThumbnailFactory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Design.Themes;
using Zaldaren.DataModel.Drawing;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Ai;
using Zaldaren.Design.DataModel.Shapes.MotionPaths;
using Zaldaren.Design.DataModel.Themes;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Translation;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class Shape<TModel> : Zaldaren.Timeline.DataModel.Model.TimeCollectionItem<TModel>, IShape,
         Zaldaren.Model.IShapeItem, Zaldaren.Player.IPlayerShape, Zaldaren.Design.Triggers.ITriggerProvider,
         IArrangedElement, ITrigger, IResizeable, IResizeableProvider, IShapeStateInfo, IClipboardProjectDataProvider,
         IAccessibleShape, IShapePrivateData, Zaldaren.Model.IThumbnailFactory, Zaldaren.Model.IThumbnailSource,
         Zaldaren.Runtime.Serialization.IDeserializationComplete, Zaldaren.Globalization.ITranslationNode
        where TModel : ShapeModel, new()
    {
        /// <summary>
        /// Registers a hot area for the stage object, then recurses into every child of a nested
        /// object list, building dotted id paths. Example: a root "btn" with child "lbl" registers
        /// "btn" and then "btn.lbl".
        /// </summary>
        private static void AddHotArea(bwActionState state, bwStageObject stageObj, string parentId = "")
        {
            // The dot is added only when a parent path exists, so root ids carry no leading
            // separator.
            if (!string.IsNullOrEmpty(parentId))
                parentId += ".";
            parentId += stageObj.Id;
            state.AddHotArea(parentId);
            bwIObjectList objectList = stageObj as bwIObjectList;
            // Recursion happens only for objects that expose a non-empty child list; leaf objects
            // stop here.
            if (objectList != null && objectList.Objects != null && (objectList.Objects.Objects != null && objectList.Objects.Objects.Count > 0))
            {
                foreach (bwStageObject stageObj1 in (IEnumerable<bwStageObject>)objectList.Objects.Objects)
                    Shape<TModel>.AddHotArea(state, stageObj1, parentId);
            }
        }
        /// <summary>
        /// Rewrites the object references of display actions so they resolve from this stage
        /// object, and walks into both branches of if/then actions recursively. Example:
        /// "_parent._parent.title" becomes "title", and "_parent._this" becomes "_this" and then
        /// the stage object's id.
        /// </summary>
        private static void UpdateScope(bwActionList actions, bwStageObject stageObj)
        {
            // A missing list or missing actions is a no-op, which also ends the recursion for an
            // absent then or else branch.
            if (actions == null || actions.Actions == null)
                return;
            foreach (bwAction action in (IEnumerable<bwAction>)actions.Actions)
            {
                bwActDisplay bwActDisplay = action as bwActDisplay;
                if (bwActDisplay != null)
                {
                    string str = bwActDisplay.ObjectRef.Value;
                    // Replace removes every occurrence of "_parent.", not just the first, so any
                    // depth of parent prefixes collapses.
                    string input = str.Replace("_parent.", "");
                    // Only an exact "_this" is swapped for the id; other references are written
                    // back with the prefixes stripped.
                    if (input == "_this")
                        input = stageObj.Id;
                    bwActDisplay.ObjectRef.Value = input;
                }
                bwActIfThen bwActIfThen = action as bwActIfThen;
                if (bwActIfThen != null)
                {
                    Shape<TModel>.UpdateScope(bwActIfThen.ThenActions, stageObj);
                    Shape<TModel>.UpdateScope(bwActIfThen.ElseActions, stageObj);
                }
            }
        }
        IPlayerContainer Zaldaren.Player.IPlayerShape.GetParentContainer
        {
            get
            {
                return this.GetPlayerContainer;
            }
        }

        void Zaldaren.Player.IPlayerShape.AddPlayerEvents(
          IPlayerService service,
          IPlayerTimeline timeLine,
          bwStageObject stageObj)
        {
            this.AddPlayerEventsCore(service, timeLine, stageObj);
        }

        /// <summary>
        /// Animations are added before motion paths on the same stage object.
        /// </summary>
        void Zaldaren.Player.IPlayerShape.AddAnimations(IPlayerService service, bwStageObject stageObj)
        {
            this.AddAnimations(stageObj);
            this.AddMotionPaths(stageObj);
        }

        public void OnWrite(IPlayerService service, bwStageObject stageObj)
        {
        }

        /// <summary>
        /// The owning trigger is the ITrigger exposed by this shape's trigger collection, not the
        /// shape itself.
        /// </summary>
        ITrigger ITriggerProvider.Owner
        {
            get
            {
                return this.Triggers.ITrigger;
            }
        }
        /// <summary>
        /// Every trigger reports an empty group name here.
        /// </summary>
        string ITriggerProvider.TriggerGroupName(ITriggerBase trigger)
        {
            return string.Empty;
        }
        void ITriggerProvider.NotifyTriggerChange()
        {
            this.NotifyTriggerChanged();
        }
        IShapeCollection ITriggerProvider.Shapes
        {
            get
            {
                return this.Slide.Shapes;
            }
        }
        /// <summary>
        /// Builds a new list on each call from the global TriggerActions.Items, dropping entries
        /// whose Action is None, so callers may change the returned list freely.
        /// </summary>
        public virtual List<TriggerAction> GetSupportedActions()
        {
            List<TriggerAction> triggerActionList = new List<TriggerAction>();
            foreach (TriggerAction supportedAction in TriggerActions.Items)
            {
                if (supportedAction.Action != Zaldaren.Design.Triggers.Action.None)
                    triggerActionList.Add(supportedAction);
            }
            return triggerActionList;
        }
        List<IShape> ITriggerProvider.GetAvailableShapes()
        {
            return this.GetAvailableShapes();
        }
        /// <summary>
        /// Collects the shapes a trigger on this shape may target, skipping motion paths and using
        /// IndexOf to avoid duplicates. On a sub-slide it takes the sub-slide's shapes except this
        /// one, then every shape of the parent slide. On an ordinary slide this shape itself stays
        /// in the list.
        /// </summary>
        public List<IShape> GetAvailableShapes()
        {
            List<IShape> shapeList = new List<IShape>();
            if (this.Slide is ISubSlide)
            {
                foreach (IShape shape in (IEnumerable<IShape>)this.Slide.Shapes)
                {
                    if ((object)shape != this && !(shape is IMotionPath) && shapeList.IndexOf(shape) == -1)
                        shapeList.Add(shape);
                }
                // The parent slide is reached through the owner collection of the sub-slide, which
                // is treated as ISubSlides.
                ISlideBase slide = (ISlideBase)(((ICollectionItem)this.Slide).Owner as ISubSlides).Slide;
                foreach (IShape shape in (IEnumerable<IShape>)slide.Shapes)
                {
                    if (!(shape is IMotionPath) && shapeList.IndexOf(shape) == -1)
                        shapeList.Add(shape);
                }
            }
            else
            {
                foreach (IShape shape in (IEnumerable<IShape>)this.Slide.Shapes)
                {
                    if (!(shape is IMotionPath) && shapeList.IndexOf(shape) == -1)
                        shapeList.Add(shape);
                }
            }
            return shapeList;
        }
        bool ITriggerProvider.CanHaveTriggers
        {
            get
            {
                return this.InternalCanHaveTriggers;
            }
        }

        /// <summary>
        /// Defaults to true; derived shapes override it to stop the trigger provider from offering
        /// triggers.
        /// </summary>
        protected virtual bool InternalCanHaveTriggers
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Layout gets back exactly the proposed size; the shape never asks for a different one.
        /// </summary>
        SizeF IArrangedElement.GetPreferredSize(SizeF proposedSize)
        {
            return proposedSize;
        }
        void IArrangedElement.PerformLayout(IArrangedElement affectedElement, string propertyName)
        {
            this.PerformLayout(new LayoutEngineEventArgs(affectedElement, propertyName));
        }
        /// <summary>
        /// BoundsArgs.Empty is passed, so layout-driven bounds changes carry no extra arguments.
        /// </summary>
        void IArrangedElement.SetBounds(RectangleF bounds, BoundsSpecified specified)
        {
            this.SetBoundsCore(bounds.X, bounds.Top, bounds.Width, bounds.Height, specified, BoundsArgs.Empty);
        }
        /// <summary>
        /// Location turned by Rotation through ImagingHelper; the layout engine uses this as the
        /// element bounds, so arrangement sees the rotated rectangle.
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
                return this.Children;
            }
        }
        IArrangedElement IArrangedElement.Container
        {
            get
            {
                return this.Parent as IArrangedElement;
            }
        }
        /// <summary>
        /// Display and bounding rectangles are in the shape's own coordinates, anchored at 0,0 with
        /// the current width and height.
        /// </summary>
        RectangleF IArrangedElement.DisplayRectangle
        {
            get
            {
                return new RectangleF(0.0f, 0.0f, this.Width, this.Height);
            }
        }
        public virtual RectangleF BoundingRectangle
        {
            get
            {
                return new RectangleF(0.0f, 0.0f, this.Width, this.Height);
            }
        }
        /// <summary>
        /// While layout is suspended the shape drops out of layout passes.
        /// </summary>
        bool IArrangedElement.ParticipatesInLayout
        {
            get
            {
                return !this.IsLayoutSuspended;
            }
        }
        /// <summary>
        /// Returns null when the shape has no root slide, so callers must handle a null list.
        /// </summary>
        List<Guid> ITrigger.SpecialVariableGuids()
        {
            ISlide rootSlide = this.Slide.RootSlide;
            if (rootSlide == null)
                return (List<Guid>)null;
            return ((ISlideBase)rootSlide).SpecialVariableGuids();
        }
        ISlide ITrigger.RootSlide
        {
            get
            {
                return this.Slide.RootSlide;
            }
        }
        /// <summary>
        /// Highlighting is forwarded to the slide when the slide is an ITrigger; otherwise nothing
        /// happens.
        /// </summary>
        void ITrigger.HighlightShape(IShape shape)
        {
            (this.Slide as ITrigger)?.HighlightShape(shape);
        }
        void ITrigger.HighlightShapes(IEnumerable<IShape> shapes)
        {
            (this.Slide as ITrigger)?.HighlightShapes(shapes);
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
        public virtual ITriggerBase FindTriggerByAction(Zaldaren.Design.Triggers.Action actionName, Guid targetGuid)
        {
            return this.Triggers.FindTriggerByAction(actionName, targetGuid);
        }
        /// <summary>
        /// Marks the shape dirty first, applies the change locally, then propagates it to the
        /// owning slide when there is one.
        /// </summary>
        void ITrigger.Change(bool value)
        {
            this.MakeDirty(true);
            this.Change(value);
            if (this.Slide != null)
                (this.Slide as ITrigger).Change(value);
        }
        void ITrigger.AddHistory(string name)
        {
        }
        /// <summary>
        /// Null by default; SupportsEvent treats a null or empty list as no custom events.
        /// </summary>
        public virtual List<TriggerEvent> GetCustomEvents()
        {
            return (List<TriggerEvent>)null;
        }
        public virtual string DefaultTriggerEvent
        {
            get
            {
                return "OnClick";
            }
        }
        public virtual bool UseDefaultTriggerEvent
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Matches event ids case-insensitively against a fixed table before looking at custom
        /// events. A listed id that returns false is rejected even if a custom event has the same
        /// id. Example: "onclick" returns true, "OnSliderMoves" returns false, and "OnDialTurns"
        /// depends on the dial type.
        /// </summary>
        public virtual bool SupportsEvent(string eventId)
        {
            if (string.Compare(eventId, "OnClick", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnClickFailure", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            if (string.Compare(eventId, "OnKeyPress", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnHover", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnMouseHover", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnDoubleClick", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnRightClick", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnNextButtonClick", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            if (string.Compare(eventId, "OnClicksOutSide", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            if (string.Compare(eventId, "OnStateChange", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnDrop", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnIntersect", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnStopIntersect", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnStart", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnEnd", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnAnimationComplete", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnSliderMoves", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            if (string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnVariableValueChange", StringComparison.OrdinalIgnoreCase) == 0)
                return false;
            if (string.Compare(eventId, "OnEntersSlide", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            if (string.Compare(eventId, "OnLeavesSlide", StringComparison.OrdinalIgnoreCase) == 0)
                return true;
            // Dial turns are supported only when the shape's dial data has a dial type other than
            // None.
            if (string.Compare(eventId, "OnDialTurns", StringComparison.OrdinalIgnoreCase) == 0)
                return this.DialData.DialType != DialType.None;
            // Ids not in the table fall through to a case-insensitive search of the custom events'
            // Id values.
            List<TriggerEvent> customEvents = this.GetCustomEvents();
            return customEvents != null && customEvents.Count > 0 && customEvents.Any<TriggerEvent>((Func<TriggerEvent, bool>)(value => string.Compare(eventId, value.Id, StringComparison.OrdinalIgnoreCase) == 0));
        }
        /// <summary>
        /// Every action is accepted at this level; derived shapes can narrow it.
        /// </summary>
        public virtual bool SupportsAction(Zaldaren.Design.Triggers.Action action)
        {
            return true;
        }
        IAssets ITrigger.Assets
        {
            get
            {
                return ((IProjectBase)this.Project).Assets;
            }
        }
        bool ITrigger.Edit()
        {
            return false;
        }
        List<TriggerAction> ITrigger.SupportedActions()
        {
            return this.GetSupportedActions();
        }
        bool ITrigger.Pause
        {
            get
            {
                return this.Pause;
            }
        }
        bool ITrigger.ImmediateAction
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Snapshots everything a resize may change: model bounds, text, designed slide size,
        /// default font size with the current slide size, four layout flags and the line and
        /// arrow-head scales. The opaque object is meant to be passed back unchanged to Restore.
        /// </summary>
        object IResizeable.Save()
        {
            return (object)new ShapeResizeState()
            {
                Bounds = (RectangleF)(RectangleFModel)((ShapeModel)this.Model).Location,
                Text = (string)(Zaldaren.DataModel.ModelLeafTextElement)((ShapeModel)this.Model).Text,
                SlideSize = (Size)(SizeModel)((ShapeModel)this.Model).DesignedSlideSize,
                AppearanceDefaultFontSize = this.Appearance.GetDefaultFontSize(),
                AppearanceDefaultFontSlideSize = this.Slide.Size,
                UserDefinedLocation = this.GetState(ShapeStateFlags.UserDefinedLocation),
                UserDefinedSize = this.GetState(ShapeStateFlags.UserDefinedSize),
                UserPlaceholderLocation = this.GetState(ShapeStateFlags.UserPlaceholderLocation),
                Resized = this.GetState(ShapeStateFlags.Resized),
                LineWidthScale = this.Appearance.LineStyle.LineWidthScale,
                ArrowHeadScale = this.Appearance.LineStyle.ArrowHeadScale
            };
        }
        /// <summary>
        /// Restores a snapshot produced by Save; any other object type fails at the cast.
        /// </summary>
        void IResizeable.Restore(object state)
        {
            ShapeResizeState shapeResizeState = (ShapeResizeState)state;
            // The default font size is restored first, before the model's size, text and location
            // values are written back.
            this.Appearance.SetDefaultFontSize(shapeResizeState.AppearanceDefaultFontSize);
            ((ShapeModel)this.Model).DesignedSlideSize = (ShapeSlideSizeModel)shapeResizeState.SlideSize;
            ((ShapeModel)this.Model).Text = (ShapeTextModel)shapeResizeState.Text;
            ((ShapeModel)this.Model).Location = (ShapeLocationModel)shapeResizeState.Bounds;
            // The four user-placement and resize flags are restored before the shape is marked
            // dirty.
            this.SetState(ShapeStateFlags.UserDefinedLocation, shapeResizeState.UserDefinedLocation);
            this.SetState(ShapeStateFlags.UserDefinedSize, shapeResizeState.UserDefinedSize);
            this.SetState(ShapeStateFlags.UserPlaceholderLocation, shapeResizeState.UserPlaceholderLocation);
            this.SetState(ShapeStateFlags.Resized, shapeResizeState.Resized);
            this.MakeDirty(true);
            // Line scales are reapplied last, after MakeDirty.
            this.Appearance.LineStyle.LineWidthScale = shapeResizeState.LineWidthScale;
            this.Appearance.LineStyle.ArrowHeadScale = shapeResizeState.ArrowHeadScale;
        }
        /// <summary>
        /// Registers this shape and then asks its states collection to register its own resizeable
        /// objects with the same service.
        /// </summary>
        public virtual void AddResizeableObjects(IResizeableService service)
        {
            service.Add(this);
            (this.States as IResizeableProvider).AddResizeableObjects(service);
        }
        /// <summary>
        /// Does nothing when the shape has no layer.
        /// </summary>
        void IShapeItem.Invalidate()
        {
            this.Layer?.Invalidate();
        }
        /// <summary>
        /// As its own state info, the shape acts as the default "Normal" state: on the slide and in
        /// the state it is the same object, it is default, it is not an adornment, and its origin
        /// offset is empty.
        /// </summary>
        string IShapeStateInfo.Name
        {
            get
            {
                return "Normal";
            }
        }
        IShape IShapeStateInfo.ShapeOnSlide
        {
            get
            {
                return (IShape)this;
            }
        }
        IShape IShapeStateInfo.ShapeOnState
        {
            get
            {
                return (IShape)this;
            }
        }
        IAppearance IShapeStateInfo.Appearance
        {
            get
            {
                return this.InternalAppearance;
            }
        }
        string IShapeStateInfo.Text
        {
            get
            {
                return (string)(Zaldaren.DataModel.ModelLeafTextElement)((ShapeModel)this.Model).Text;
            }
            set
            {
                ((Zaldaren.DataModel.ModelLeafTextElement)((ShapeModel)this.Model).Text).Text = value;
            }
        }
        /// <summary>
        /// The default is empty text and a setter that discards the value; derived shapes with
        /// plain text override both.
        /// </summary>
        protected virtual string StatePlainText
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }
        string IShapeStateInfo.PlainText
        {
            get
            {
                return this.StatePlainText;
            }
            set
            {
                this.StatePlainText = value;
            }
        }
        /// <summary>
        /// The language is not used; the same plain text is returned for every language.
        /// </summary>
        string IShapeStateInfo.GetPlainTextForLanguage(ILanguage language)
        {
            return this.StatePlainText;
        }
        PointF IShapeStateInfo.Origin
        {
            get
            {
                return this.Origin;
            }
        }
        PointF IShapeStateInfo.OriginOffset
        {
            get
            {
                return PointF.Empty;
            }
        }
        bool IShapeStateInfo.IsDefault
        {
            get
            {
                return true;
            }
        }
        bool IShapeStateInfo.IsAdornment
        {
            get
            {
                return false;
            }
        }
        float IShapeStateInfo.Rotation
        {
            get
            {
                return this.InternalRotation;
            }
            set
            {
                this.InternalRotation = value;
            }
        }
        /// <summary>
        /// A null state is passed to the layer, asking it for the path without any state.
        /// </summary>
        GraphicsPath IShapeStateInfo.GetPath()
        {
            return this.Layer.GetPath((IShapeState)null);
        }
        void IShapeStateInfo.SetPath(GraphicsPath path)
        {
            this.Layer.SetPath(path);
        }
        /// <summary>
        /// Text bounds and slide location are passed through unchanged, and the matching setters
        /// below ignore their input.
        /// </summary>
        RectangleF IShapeStateInfo.GetTextBounds(RectangleF defaultBounds)
        {
            return defaultBounds;
        }
        RectangleF IShapeStateInfo.GetSlideLocation(PointF origin, RectangleF defaultLocation)
        {
            return defaultLocation;
        }
        void IShapeStateInfo.SetTextBounds(RectangleF newBounds)
        {
        }
        void IShapeStateInfo.SetSlideLocation(PointF origin, RectangleF newLocation)
        {
        }
        /// <summary>
        /// Reads the cached thumbnail under the same lock that CreateThumbnail uses.
        /// </summary>
        public bool HasThumbnail
        {
            get
            {
                lock (this._thumbnaillocker)
                    return this._thumbnail != null;
            }
        }
        /// <summary>
        /// Handlers are kept in the component's Events list under the EventThumbnailChanged key,
        /// not in a field.
        /// </summary>
        public event EventHandler ThumbnailChanged
        {
            add
            {
                this.Events.AddHandler(Shape<TModel>.EventThumbnailChanged, (Delegate)value);
            }
            remove
            {
                this.Events.RemoveHandler(Shape<TModel>.EventThumbnailChanged, (Delegate)value);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnThumbnailChanged(EventArgs e)
        {
            EventHandler eventHandler = (EventHandler)this.Events[Shape<TModel>.EventThumbnailChanged];
            if (eventHandler == null)
                return;
            eventHandler((object)this, e);
        }
        /// <summary>
        /// Records that a change notification was issued before raising the event.
        /// </summary>
        internal void NotifyThumbnailChanged()
        {
            this.thumbnailchangedcalled = true;
            this.OnThumbnailChanged(EventArgs.Empty);
        }
        public int ThumbnailVersion
        {
            get
            {
                return this.thumbnailversion;
            }
        }
        /// <summary>
        /// Dirtiness lives in the shape's state flags. Each assignment of true raises
        /// ThumbnailVersion by one, even when already dirty, while false leaves it unchanged.
        /// Example: version 3 becomes 4 on a clear.
        /// </summary>
        internal bool ThumbnailDirty
        {
            get
            {
                return GetState(Zaldaren.DataModel.Enums.ShapeStateFlags.ThumbnailDirty);
            }
            set
            {
                SetState(ShapeStateFlags.ThumbnailDirty, value);
                if (value)
                    thumbnailversion++;
            }
        }            
        /// <summary>
        /// Does nothing while thumbnail updates are suspended. Otherwise it marks the thumbnail
        /// dirty and raises ThumbnailChanged only on a clean-to-dirty transition, so repeated
        /// clears notify once. State thumbnails are cleared every time. The cached image itself is
        /// disposed later by CreateThumbnail.
        /// </summary>
        public virtual void ClearThumbnail()
        {
            if (this.ThumbnailUpdateSuspended)
                return;
            bool thumbnailDirty = ThumbnailDirty;
            ThumbnailDirty = true;
            if (!thumbnailDirty)
                this.NotifyThumbnailChanged();
            this.ClearStateThumbnails();
        }

        /// <summary>
        /// CreateThumbnail calls this while already holding _thumbnaillocker; Monitor locks are
        /// re-entrant, so the nested lock does not block.
        /// </summary>
        private bool ShouldSerializeThumbnail()
        {
            lock (this._thumbnaillocker)
                return this._thumbnail != null && !this.ThumbnailDirty;
        }

        /// <summary>
        /// Returns a thumbnail no larger than maxSize on its longer side, reusing the cache when
        /// possible and otherwise repainting the shape's layers. The lock covers the whole method,
        /// so concurrent callers build at most one cached image at a time.
        /// </summary>
        public Zaldaren.Model.IThumbnail CreateThumbnail(int maxSize)
        {
            float x;
            lock (this._thumbnaillocker)
            {
                // The cache is reused only when it is clean and was made at least as large as
                // requested. A null clone falls through to regeneration.
                if (this.ShouldSerializeThumbnail() && (double)this._thumbnail.PreferredSize >= (double)maxSize)
                {
                    Zaldaren.Model.IThumbnail thumbnail = this._thumbnail.Clone(maxSize);
                    if (thumbnail != null)
                        return thumbnail;
                }
                // A stale or too-small cached thumbnail is disposed before a new one is built.
                if (this._thumbnail != null)
                {
                    this._thumbnail.Dispose();
                    this._thumbnail = (ThumbnailProvider)null;
                }
                
                float maxWidth = maxSize;
                float maxHeight = maxSize;
                SizeF size = Size;
                // Absolute values and a floor of 1 keep flipped or zero-sized shapes from
                // producing a negative scale or dividing by zero.
                size.Width = Math.Max(1f, Math.Abs(size.Width));
                size.Height = Math.Max(1f, Math.Abs(size.Height));
                // Uniform scale that fits the shape inside a maxSize square. Example: a 400x200
                // shape with maxSize 100 gives min(0.25, 0.5) = 0.25.
                x = Math.Min(maxWidth / size.Width, maxHeight / size.Height);
                RectangleF boundingRectangle;
                // Paints the shape's layers at that scale with the thumbnail-generator paint state
                // and reports the bounding rectangle of what was painted.
                using (Image image = ImagePainter.PaintToImage((painter) =>
                {
                    painter.ScaleTransform(x, x);
                    this.Shapes.Layers.DrawThumbnail(this.Slide as IImageContext, painter, (object)this, DrawingTheme, PaintState.IsThumbnailGenerator, null, null);
                }, out boundingRectangle))
                {
                    boundingRectangle = ImagingHelper.NormalizeRectangle(boundingRectangle);
                    var width = boundingRectangle.Width;
                    var height = boundingRectangle.Height;
                    Bitmap bitmap = (Bitmap)null;

                    // When the painted area is under one pixel in either direction, an empty
                    // maxSize-square bitmap is used instead.
                    if ((width < 1f || height < 1f))
                        bitmap = new Bitmap((int)maxWidth, (int)maxHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                    else
                    {
                        // The longer side of the painted area is set to maxSize and the other
                        // keeps the aspect ratio. Example: bounds 80x40 with maxSize 64 give width
                        // 64 and height 64 * (40 / 80) = 32.
                        if (width > height)
                        {
                            width = maxSize;
                            height = width * (height / boundingRectangle.Width);
                        }
                        else
                        {
                            height = maxSize;
                            width = height * (width / boundingRectangle.Height);
                        }
                        // Very thin shapes still get at least a one-pixel dimension.
                        width = Math.Max(width, 1f);
                        height = Math.Max(height, 1f);

                        bitmap = ShapeThumbnailRenderer.RenderThumbnail(image, boundingRectangle, GraphicsUnit.Pixel, width, height);
                    }
                    // The new provider becomes the cache for this maxSize, and the dirty flag is
                    // cleared without changing ThumbnailVersion.
                    this._thumbnail = new ThumbnailProvider((Zaldaren.Model.IThumbnailSource)this, (IImageContainer)new Zaldaren.Drawing.ImageContainer((Image)bitmap), maxSize);

                    this.ThumbnailDirty = false;
                    // Callers get a clone, so the cached provider stays owned by the shape.
                    return this._thumbnail.Clone(maxSize);
                }
            }
        }

        /// <summary>
        /// Synchronous form: starts the request with no callback and passes the result straight to
        /// EndGetThumbnail for the thumbnail.
        /// </summary>
        Zaldaren.Model.IThumbnail Zaldaren.Model.IThumbnailFactory.GetThumbnail(
          int maxSize,
          Guid contextId)
        {
            return ((Zaldaren.Model.IThumbnailFactory)this).EndGetThumbnail(((Zaldaren.Model.IThumbnailFactory)this).BeginGetThumbnail((AsyncCallback)null, maxSize, contextId));
        }

        /// <summary>
        /// Overload that supplies a null async state.
        /// </summary>
        IAsyncResult Zaldaren.Model.IThumbnailFactory.BeginGetThumbnail(
          AsyncCallback callBack,
          int maxSize,
          Guid contextId)
        {
            return ((Zaldaren.Model.IThumbnailFactory)this).BeginGetThumbnail(callBack, maxSize, (object)null, contextId);
        }

        IAsyncResult Zaldaren.Model.IThumbnailFactory.BeginGetThumbnail(
          AsyncCallback callBack,
          int maxSize,
          object asyncState,
          Guid contextId)
        {
            // The shared ThumbnailFactory receives this shape as the source and handles the
            // request with the given context id.
            return ThumbnailFactory.Instance.GetThumbnailAsync((Zaldaren.Model.IThumbnailSource)this, callBack, asyncState, maxSize, contextId);
        }

        Zaldaren.Model.IThumbnail Zaldaren.Model.IThumbnailFactory.EndGetThumbnail(
          IAsyncResult asyncResult)
        {
            return (Zaldaren.Model.IThumbnail)ThumbnailFactory.Instance.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Cancellation requests are ignored here.
        /// </summary>
        void Zaldaren.Model.IThumbnailFactory.Cancel(IAsyncResult asyncResult)
        {
        }

        /// <summary>
        /// Creates a named state on demand inside one undo group. "Hidden" and "Normal" are never
        /// created, and these name checks are case-sensitive. Nothing happens when states are
        /// unsupported or the name already exists.
        /// </summary>
        public virtual void AddStateIfNeeded(string stateName)
        {
            if (stateName == "Hidden")
                return;
            if (stateName == "Normal")
                return;
            if (this.SupportsStates && !this.States.Contains(stateName))
            {
                using (IUndoGroup group = this.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.NewState, (System.Action)null))
                {
                    // The shape is added to the undo group before any state is copied, so undo
                    // covers the new state.
                    group.Add((object)this);
                    IShapeState defaultState = this.States.Default;
                    // A new "Selected" state is copied from "Down" when that state exists; any
                    // other name copies the default state.
                    if (string.Compare(stateName, "Selected") == 0)
                    {
                        if (this.States.Contains("Down"))
                            defaultState = this.States["Down"];
                    }
                    IShapeState stateBase = defaultState.ShapeStates.Duplicate(stateName, defaultState);
                    // A copy taken from the default state is reset after duplication.
                    if (defaultState.IsDefault)
                        ((ISlideBase)stateBase).Reset();
                    // The copied "Selected" state's default shape gets a dark grayish glow.
                    if (string.Compare(stateName, "Selected") == 0)
                    {
                        IShape defaultShape = stateBase.DefaultShape;
                        if (defaultShape != null)
                            defaultShape.Appearance.GlowType = GlowType.GlowDarkGrayish;
                    }
                    stateBase.ResetDefault();
                }
            }
        }

        /// <summary>
        /// Folds per-shape theme overrides from the loaded model into the shape and clears them,
        /// then lets dial data finish loading. Legacy properties are upgraded before the alt text
        /// is fixed.
        /// </summary>
        public virtual void OnDeserializationComplete(object sender)
        {
            if (((ShapeModel)this.Model).ColorMapOverride != null)
            {
                Zaldaren.Design.DataModel.Themes.ThemeColors newColors = new Zaldaren.Design.DataModel.Themes.ThemeColors((ThemeColorListModel)((ShapeModel)this.Model).ColorMapOverride);
                // The appearance is flattened against a theme built from the override colors only
                // when those colors differ from the slide theme. The override is cleared either
                // way.
                if (!newColors.Equals((object)this.Slide.DrawingTheme.ThemeColors))
                {
                    DrawingTheme drawingTheme = this.Slide.DrawingTheme;
                    this.Appearance.FlattenHierarchy(this.OverrideDrawingTheme(new DrawingTheme((IThemeColors)newColors, drawingTheme.ThemeColorScheme, drawingTheme.ThemeFonts, drawingTheme.TextStyles)));
                }
                ((ShapeModel)this.Model).ColorMapOverride = (ShapeColorMapOverrideModel)null;
            }
            if (this.Model.FontMapOverride != null)
            {
                new Zaldaren.Design.DataModel.Themes.ThemeFonts((ThemeFontsModel)this.Model.FontMapOverride);
                ((ShapeModel)this.Model).FontMapOverride = (ShapeFontMapOverrideModel)null;
            }
            // Any color scheme override is reset to None after loading.
            if (((ShapeModel)this.Model).ColorSchemeOverride != ThemeColorScheme.None)
                ((ShapeModel)this.Model).ColorSchemeOverride = (EnumValue<ThemeColorScheme>)ThemeColorScheme.None;
            if (this.dialData != null)
                this.dialData.OnDeserializationComplete((object)null);
            this.UpgradeLegacyProperties();
            this.FixAltText();
        }

        /// <summary>
        /// Copies the model's alt text onto the editing-context shape only when that shape has
        /// none, so existing alt text is kept.
        /// </summary>
        private void FixAltText()
        {
            IShape i = EditingContextShape();
            if (string.IsNullOrEmpty(i.AltText))
            {
                i.AltText = (string)(Zaldaren.DataModel.ModelLeafTextElement)((ShapeModel)Model).AltText;
            }
        }

        /// <summary>
        /// True for marker text boxes, marker videos and marker pictures; false for every other
        /// shape.
        /// </summary>
        private static bool IsMarkerShape(IShape shape)
        {
            if (!(shape is IMarkerTextBox))
            {
                return shape is IMarkerVideo || shape is IMarkerPicture;
            }

            return true;
        }
        /// <summary>
        /// The translation node id is the collection item's own Guid.
        /// </summary>
        public Guid TranslationNodeGuid
        {
            get
            {
                return base.Guid;
            }
        }
    }
}
