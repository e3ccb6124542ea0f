/*
 * Resolves how a shape looks and behaves across its states: which animations, triggers and
 * appearance apply, which state is being edited, and which shape stands in for it in a given
 * context. Most branches test whether the shape's Slide is an IShapeState, which means the shape
 * sits inside a state of another shape; a state's default shape then defers triggers, animations
 * and identity to the owning shape in that state's Shape property. The edited state is cached in a
 * field and mirrored by name in Model.EditingContext, while the initial state lives by name in
 * Model.InitialState. Appearance, triggers, hyperlink, states and asset reference wrappers are
 * built lazily over the matching parts of the model on first access.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.Animations;
using Zaldaren.Design.DataModel.Animations;
using Zaldaren.Design.DataModel.Appearance;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Document;
using Zaldaren.Design.Experiments;
using static Zaldaren.Design.Layout;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Web;
using Zaldaren.Model;
using Zaldaren.DataModel;
using Zaldaren.Resources;
using RelativeTo = Zaldaren.Design.Shapes.RelativeTo;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Timeline.DataModel.Model;
using Zaldaren.Undo;
using EditableTextBox = Zaldaren.Design.Shapes.EditableTextBox;

namespace Zaldaren.Design.DataModel.Shapes
{
    public abstract partial class Shape<TModel> : TimeCollectionItem<TModel>, IShape where TModel : ShapeModel, new()
    {
        #region IShape Members

        /// <summary>
        /// Looks through the references found for the stage object and this shape, and reports true
        /// as soon as one has an "OnDrop" event listing this shape's Guid among its drop objects,
        /// or an "OnHover" event listing it among its hover objects. Event names are matched
        /// ordinally, so case must match exactly; no references gives false.
        /// </summary>
        public virtual bool IsPartOfDragOperation(bwStageObject stageObj)
        {
            var references = ShapePublishCache.GetReferenceList(stageObj, this);

            if (references.Count > 0)
            {
                foreach (var reference in references)
                {
                    if (string.Compare(reference.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) == 0 &&
                        reference.Data.DropObjectGuids.Contains(Guid))
                    {
                        return true;
                    }

                    if (string.Compare(reference.Data.OnStringEvent, "OnHover", StringComparison.Ordinal) == 0 &&
                        reference.Data.HoverObjectGuids.Contains(Guid))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #region animations

        /// <summary>
        /// Picks the animations a shape inherits rather than its own. On a master slide, an
        /// ungrouped child takes its parent's animations. On a layout, the master's placeholder of
        /// the same PlaceholderType supplies them, falling back to the parent. On other slides, the
        /// shape's own placeholder comes first, then the parent. The result is null when there is
        /// no slide, a layout has no master, or nothing applies.
        /// </summary>
        public virtual IShapeAnimations DefaultAnimations
        {
            get
            {
                var slideBase = Slide;
                if (slideBase != null)
                {
                    if (slideBase is IMasterSlide)
                    {
                        // Grouped shapes get null here instead of their group's animations.
                        if (HasParent && !IsGrouped)
                        {
                            return Parent.Animations;
                        }
                        return null;
                    }

                    if (slideBase is ILayout layout)
                    {
                        if (layout.MasterSlide == null)
                        {
                            return null;
                        }

                        var ph = layout.MasterSlide.GetPlaceholder(PlaceholderType);

                        if (ph == null)
                        {
                            if (HasParent && !IsGrouped)
                            {
                                return Parent.Animations;
                            }

                            return null;
                        }

                        return ph.Animations;
                    }

                    if (Placeholder != null)
                    {
                        return Placeholder.Animations;
                    }

                    if (HasParent && !IsGrouped)
                    {
                        return Parent.Animations;
                    }
                }

                return null;
            }
        }

        public IShapeAnimations Animations
        {
            get
            {
                // Built once over Model.Animations and reused on every later read.
                if (animations == null)
                {
                    animations = new ShapeAnimations(this, Model.Animations);
                }
                return animations;
            }
        }

        /// <summary>
        /// When this shape is its state's default shape, the owning shape's animations are returned
        /// instead of this shape's own.
        /// </summary>
        private IShapeAnimations ToplevelAnimations
        {
            get
            {
                if (Slide is IShapeState shapeState && shapeState.DefaultShape == this)
                {
                    return shapeState.Shape.Animations;
                }
                return Animations;
            }
        }

        #endregion

        /// <summary>
        /// The top level shape (state shape if this shape is on the default state)
        /// </summary>
        protected IShape RootShape => Slide is IShapeState shapeState ? shapeState.Shape : this;

        /// <summary>
        /// Tests whether or not the shape should use 
        /// a TransparentBrush or to use its Appearance Fill.
        /// Shapes that can be clicked on to perform an action, 
        /// need a fill so that they can be clicked.
        /// </summary>
        public virtual bool ShouldApplyTransparentFill(VectorDataArgs e)
        {
            // The checks run on RootShape, so a state's default shape counts as interactive when
            // its owning shape has triggers or drag references. Only interactive shapes (triggers,
            // drag or hover target, state default shape, clickable on the root slide, or a dial)
            // let the appearance's HasTransparentFill decide; every other shape gets false.
            if (RootShape.HasTriggers ||
                RootShape.IsPartOfDragOperation(e.StageObject) ||
                IsStateShape ||
                Slide.RootSlide.IsClickableShape(RootShape)
                || IsDialShape())
            {
                return e.Appearance.HasTransparentFill;
            }


            return false;
        }


        /// <summary>
        /// Handles show only for a visible shape that is selected, has a selected descendant, or
        /// has a selected motion path on its layers. A dial shape shows them whenever it is
        /// visible, even when nothing is selected. With no Layers list the answer is false.
        /// </summary>
        public virtual bool ShouldShowHandles()
        {
            if (Layer.Layers == null)
            {
                return false;
            }

            // Searches the layer's motion path layers for a selected path whose Shape is this
            // shape.
            var hasMotionPathLayers = Layer.Layers
                                                 .OfType<MotionPathLayer>()
                                                 .Select(layer => layer.Shape as IMotionPath)
                                                 .Any(motionPath => motionPath.Selected && motionPath.Shape == this);


            return Visible &&
                ((hasMotionPathLayers
                || Selected ||
                GetAnyChildSelectedInHierarchy()) || IsDialShape());
        }

        /// <summary>
        /// Any dial type other than DialType.None counts as a dial.
        /// </summary>
        private bool IsDialShape()
        {
            var data = GetDefaultShapeDialData();
            return data.DialType != DialType.None;

        }

        /// <summary>
        /// Only shape-based and asset-based triggers count; other trigger types leave this false.
        /// It reads Triggers, so a state's default shape reports its owner's triggers.
        /// </summary>
        public bool HasTriggers
        {
            get
            {
                foreach (var t in Triggers)
                {
                    if (t.TriggerType == TriggerType.ShapeBased || t.TriggerType == TriggerType.AssetBased)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Created once over Model.Triggers; Triggers uses it whenever it does not defer to an
        /// owning shape.
        /// </summary>
        private ITriggerCollection InternalTriggers => _triggers ?? (_triggers = new TriggerCollection(this, Model.Triggers));

        public ITriggerCollection Triggers
        {
            get
            {
                // For a state's default shape, reads and edits go to the owning shape's
                // collection, and the result is null when the state has no owning shape.
                if (Slide is IShapeState shapeState && shapeState.IsThisShapeTheDefaultShape(this))
                {
                    return shapeState.Shape?.Triggers;
                }
                return InternalTriggers;
            }
        }

        /// <summary>
        /// IsStateShape means this is the default shape of the state it sits on; IsDefaultShape
        /// also requires that state to be the default one; IsPartOfState holds for any shape on a
        /// state, default or not.
        /// </summary>
        public bool IsStateShape => Slide is IShapeState shapeState && shapeState.DefaultShape == this;

        public bool IsDefaultShape => Slide is IShapeState shapeState && shapeState.DefaultShape == this && shapeState.IsDefault;

        public bool IsPartOfState => Slide is IShapeState;

        public virtual bool CanHyperlink => true;

        public IHyperlink Hyperlink => hyperlink ?? (hyperlink = new Hyperlink(Model.Hyperlink));

        public virtual bool CanReference => false;

        #region DefaultShape Appearance

        /// <summary>
        /// The base returns null, which makes SetDefaultShapeAppearance do nothing; only derived
        /// shapes that supply keys take part.
        /// </summary>
        public virtual IList<object> GetDefaultShapeAppearanceKeys()
        {
            return null;
        }

        /// <summary>
        /// Used when the project holds no stored default appearance for a key, so a fresh
        /// appearance is stored for it.
        /// </summary>
        protected virtual IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            return new ShapeAppearance();
        }

        /// <summary>
        /// The key is ignored in the base. A state's default shape gets the appearance of the
        /// owning shape's default-state default shape, and a shape with states gets its own default
        /// state's default shape. InternalAppearance is used so the editing-state logic in
        /// Appearance is bypassed; otherwise Appearance is returned.
        /// </summary>
        public virtual IAppearance GetDefaultShapeAppearance(object key)
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState st)
                {
                    var p = st.Shape.States.Default.DefaultShape;
                    if (p != null)
                    {
                        return p.InternalAppearance;
                    }
                }
            }
            if (HasStates)
            {
                var p = States.Default.DefaultShape;
                if (p != null)
                {
                    return p.InternalAppearance;
                }
            }

            return Appearance;
        }

        /// <summary>
        /// For each key, fetches the project-wide default appearance, creating and storing one if
        /// missing, then copies it into this shape's appearance for that key and calls
        /// UpdateDefaultShapeAppearance. All keys share one undo group; with a null UndoManager the
        /// using receives null, which C# allows, so the copies still run without grouping. Nothing
        /// happens without a Project or without keys.
        /// </summary>
        public virtual void SetDefaultShapeAppearance()
        {
            if (Project != null)
            {
                var keys = GetDefaultShapeAppearanceKeys();
                if (keys != null && keys.Count > 0)
                {
                    using (UndoManager?.BeginUndoGrouping(Resources.Appearance, null))
                    {
                        foreach (var key in keys)
                        {
                            var a = Project.GetDefaultShapeAppearance(key);
                            if (a == null)
                            {
                                a = CreateDefaultShapeAppearanceInstance(key);
                                Project.SetDefaultShapeAppearance(key, a);
                            }

                            var ourAppearance = GetAppearanceFromKey(key);
                            ourAppearance.CopyFrom(a);

                            UpdateDefaultShapeAppearance(key, ourAppearance);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Same resolution as GetDefaultShapeAppearance in the base; being virtual, a derived shape
        /// can map a key to another appearance.
        /// </summary>
        protected virtual IAppearance GetAppearanceFromKey(object key)
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState st)
                {
                    var p = st.Shape.States.Default.DefaultShape;
                    if (p != null)
                    {
                        return p.InternalAppearance;
                    }
                }
            }
            if (HasStates)
            {
                var p = States.Default.DefaultShape;
                if (p != null)
                {
                    return p.InternalAppearance;
                }
            }

            return Appearance;
        }

        /// <summary>
        /// Empty in the base; called after each key's appearance has been copied.
        /// </summary>
        protected virtual void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {

        }


        #endregion

        public virtual bool CanScrollView => !IsNonVisual;

        public virtual bool IsNonVisual => false;

        /// <summary>
        /// Reads the given state's appearance. An effect counts only if SupportsEffect allows it,
        /// so a visible shadow on a shape whose SupportsEffect(VisualEffect.Shadow) returns false
        /// does not make this true.
        /// </summary>
        protected virtual bool HasEffects(IShapeStateInfo shapeState)
        {
            var appearance = shapeState.Appearance;

            if ((SupportsEffect(VisualEffect.Shadow) && appearance.Shadow.Visible) ||
                (SupportsEffect(VisualEffect.Reflection) && appearance.ReflectionType != ReflectionType.None) ||
                (SupportsEffect(VisualEffect.Glow) && appearance.GlowType != GlowType.None))
            {
                return true;
            }

            return false;
        }

        public virtual bool SupportsEffect(VisualEffect effect) => true;

        public virtual bool SupportsFontStyle(EditorFontStyle fstyle) => false;

        public virtual bool SupportsParagraphStyle(EditorParagraphStyle pstyle) => false;
   
        /// <summary>
        /// The getter wraps Model.Appearance once and skips the state resolution done by
        /// Appearance. The setter acts only when a wrapper already exists: it serializes the given
        /// appearance to an XElement, builds a new model from it, and drops the cached wrapper.
        /// Without a wrapper the assigned value is ignored.
        /// </summary>
        public IAppearance InternalAppearance
        {
            get
            {
                if (_appearance == null)
                {
                    _appearance = new ShapeAppearance(Model.Appearance, this);
                }

                return _appearance;
            }
            set
            {
                if (_appearance != null)
                {
                    // we are loading this from a template, so need to reassign the Model, as it is lost
                    // In the serialization model its pass in via the constructor
                    Model.Appearance = new ShapeAppearanceModel((value as IXElementCreator).CreateXElement(EmptyWriter.Empty, "abc"));
                    // Clearing the cache makes the next get build a wrapper over the new model.
                    _appearance = null;
                }
            }
        }

        public virtual IAppearance GetAppearance(AppearanceReason reason)
        {
            return Appearance;
        }

        /// <summary>
        /// When the edited state is this shape, as GetInitialState yields for a shape with no
        /// states, the shape's own appearance is used. A state's default shape, or any shape in a
        /// project supporting ShapeStates, takes the edited state's appearance. Otherwise a shape
        /// with states takes its default state's default shape's appearance, and the edited state's
        /// appearance is the last fallback.
        /// </summary>
        public virtual IAppearance Appearance
        {
            get
            {
                if (EditingContextState == this)
                {
                    return InternalAppearance;
                }

                if (IsStateShape || (Project != null && Project.Supports(ProjectFeature.ShapeStates)))
                {
                    return EditingContextState.Appearance;
                }

                if (HasStates && States.Default.DefaultShape != null)
                {
                    return States.Default.DefaultShape.Appearance;
                }

                return EditingContextState.Appearance;
            }
        }

        /// <summary>
        /// The DesignTime flag is tested bitwise. At design time a shape with states paints with
        /// its default state's appearance, whatever state is being edited; otherwise the current
        /// Appearance applies.
        /// </summary>
        public virtual IAppearance GetAppearanceFromPaintState(PaintState pstate)
        {
            IAppearance appearance = Appearance;

            if ((pstate & PaintState.DesignTime) == PaintState.DesignTime && HasStates)
            {
                appearance = GetDefaultState().Appearance;
            }

            return appearance;
        }

        /// <summary>
        /// Gets The Area within the Bounds of VectorDataArgs that should be used for drawing, or 
        /// positioning a border based on the Appearance.
        /// </summary>
        public virtual RectangleF GetBoundsFromVectorData(VectorDataArgs args)
        {
            return GetBoundsFromPaintState(args.PaintState, args.Bounds);
        }

        /// <summary>
        /// The base returns the bounds unchanged; derived shapes may return a smaller drawing area.
        /// </summary>
        public virtual RectangleF GetBoundsFromPaintState(PaintState pstate, RectangleF defaultBounds)
        {
            return defaultBounds;
        }

        /// <summary>
        /// False only for a state's default shape, so states are not added to a shape that already
        /// lives on a state.
        /// </summary>
        public virtual bool SupportsStates => !(Slide is IShapeState shapeState) || shapeState.DefaultShape != this;

        public IShape EditShape => EditingContextState.ShapeOnState;

        /// <summary>
        /// The getter also normalizes the stored value for shapes with states: an empty name, or a
        /// name other than "Hidden" that no state has, is rewritten to "Normal" in the model on
        /// read, without undo. For example, "Hover" after the Hover state is removed reads back as
        /// "Normal". Without states the stored value is returned as is.
        /// </summary>
        public string InitialState
        {
            get
            {
                if (HasStates)
                {
                    if (string.IsNullOrEmpty(Model.InitialState) ||
                        (Model.InitialState != "Hidden" && !States.Contains(Model.InitialState)))
                    {
                        Model.InitialState = "Normal";
                    }
                }
                return Model.InitialState;
            }
            set
            {
                if (Model.InitialState != value)
                {
                    // && binds before ||, so "Normal" is accepted when there are no states, any
                    // existing state name is accepted, and "Hidden" always is; any other value is
                    // silently ignored.
                    if (States.Count == 0 && value == "Normal" || States.Contains(value) || value == "Hidden")
                    {
                        // The lambda applies whichever value it is given, then resets the edited
                        // state to it, raises the change and marks the shape dirty; RegisterUndo
                        // gets the getter for the current value and the new value.
                        this.RegisterUndo((oldValue) =>
                        {
                            Model.InitialState = oldValue;
                            ResetToInitialState();
                            OnInitialStateChange(EventArgs.Empty);
                            this.MakeDirty(true, DirtyReason.EditingContextChange);
                        },
                                          () => Model.InitialState,
                                          value,
                                          nameof(InitialState));
                    }
                }
            }
        }

        /// <summary>
        /// Keeps "Selected" exclusive within a group. When this shape starts Selected and has a
        /// GroupId, every other shape with that group id whose initial state is also Selected is
        /// reset to Normal. For example, with A already Selected, setting B to Selected resets A.
        /// </summary>
        protected void OnInitialStateChange(EventArgs e)
        {
            var groupId = GroupId;
            if (InitialState == "Selected" && !string.IsNullOrEmpty(groupId))
            {
                var shapes = Slide.GetShapesByGroupId(groupId, true);
                foreach (var shape in shapes)
                {
                    if (shape != this && shape.InitialState == "Selected")
                    {
                        // Each reset gets its own undo group, and the shape is added to it before
                        // ResetToNormalState changes it.
                        using (var undoGroup = UndoManager?.BeginUndoGrouping(Resources.StateChange, null))
                        {
                            undoGroup?.Add(shape);
                            shape.ResetToNormalState();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both overloads return the raw model value, so what is persisted skips the normalization
        /// the InitialState getter applies; derived shapes can override either serialization path.
        /// </summary>
        protected virtual string GetInitialStateToPersist(StreamingContext context)
        {
            return Model.InitialState;
        }

        protected virtual string GetInitialStateToPersist(IModelWriterContext context)
        {
            return Model.InitialState;
        }

        /// <summary>
        /// Writes the model directly, without validation or undo, then makes the edited state
        /// follow it.
        /// </summary>
        public void ResetToNormalState()
        {
            Model.InitialState = "Normal";
            ResetToInitialState();
        }

        /// <summary>
        /// A shape on a state is always its own edited state; others switch to GetInitialState. The
        /// edited state changes even when invalidate is false, but the shape is marked dirty only
        /// when the state actually changed and invalidate is true. Unlike the EditingContextState
        /// setter, no change notifications are raised.
        /// </summary>
        public void ResetToInitialState(bool invalidate = true)
        {
            if (Slide is IShapeState)
            {
                if (SetEditingContextState(this) & invalidate)
                {
                    MakeDirty(true);
                }
            }
            else if (SetEditingContextState(GetInitialState()) & invalidate)
            {
                MakeDirty(true, DirtyReason.EditingContextChange);
            }
        }

        /// <summary>
        /// Resolves Model.InitialState to a state. An empty name, or one for which the States
        /// indexer returns null, falls back to the default state, or to this shape when it has no
        /// states.
        /// </summary>
        public IShapeStateInfo GetInitialState()
        {
            IShapeStates states = States;

            if (string.IsNullOrEmpty(Model.InitialState))
            {
                if (HasStates)
                {
                    return states.Default as IShapeStateInfo;
                }
                return this;
            }

            IShapeState ssb = states[Model.InitialState];

            if (ssb == null)
            {
                if (HasStates)
                {
                    return states.Default as IShapeStateInfo;
                }
                return this;
            }

            return ssb as IShapeStateInfo;
        }

        /// <summary>
        /// A shape with no states acts as its own default state.
        /// </summary>
        public IShapeStateInfo GetDefaultState()
        {
            IShapeStates states = States;
            if (states.Count == 0)
            {
                return this;
            }

            return states.Default as IShapeStateInfo;
        }

        public IShape GetDefaultShape()
        {
            return GetDefaultState().ShapeOnState;
        }

        /// <summary>
        /// Groups state names under localized headers: custom names (only if any), built-in names,
        /// and drag-drop names. Existing states are classified against BuiltInStates and
        /// DragDropStates without regard to case, and states matching drag-drop names are not
        /// listed from States. A shape with no states yields Built-in [Normal, Hidden, Hover, Down,
        /// Visited, Selected, Disabled], no Custom entry, and the three drag-drop names.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> GetAllStateNames()
        {
            var results = new Dictionary<string, IEnumerable<string>>();

            var builtIn = new List<string>();
            var custom = new List<string>();

            if (HasStates)
            {
                var builtInStateNames = States.BuiltInStates();
                var dragDropStateNames = States.DragDropStates();

                foreach (var state in States)
                {
                    if (builtInStateNames.Contains(state.Name, StringComparer.InvariantCultureIgnoreCase))
                    {
                        builtIn.Add(state.Name);
                    }
                    else if (!dragDropStateNames.Contains(state.Name, StringComparer.InvariantCultureIgnoreCase))
                    {
                        custom.Add(state.Name);
                    }
                }
            }
            else
            {
                builtIn.Add("Normal");
            }

            string customHeader = Resources.Custom;

            if (custom.Count > 0)
            {
                results[customHeader] = custom;
            }

            string builtInHeader = Resources.BuiltIn;

            // The dictionary holds this same list instance, so the standard names appended below
            // still appear in the result.
            results[builtInHeader] = builtIn;

            if (!builtIn.Contains("Hidden", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Hidden");
            }

            if (!builtIn.Contains("Normal", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Normal");
            }

            if (!builtIn.Contains("Hover", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Hover");
            }

            if (!builtIn.Contains("Down", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Down");
            }

            if (!builtIn.Contains("Visited", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Visited");
            }

            if (!builtIn.Contains("Selected", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Selected");
            }

            if (!builtIn.Contains("Disabled", StringComparer.CurrentCultureIgnoreCase))
            {
                builtIn.Add("Disabled");
            }

            // The drag-drop group is always these three fixed names, whatever states the shape
            // has.
            string dragDropHeader = Resources.DragDropMenuCommandText;

            var dragDrop = new List<string>();
            results[dragDropHeader] = dragDrop;

            if (!dragDrop.Contains("Drag Over", StringComparer.CurrentCultureIgnoreCase))
            {
                dragDrop.Add("Drag Over");
            }

            if (!dragDrop.Contains("Drop Correct", StringComparer.CurrentCultureIgnoreCase))
            {
                dragDrop.Add("Drop Correct");
            }

            if (!dragDrop.Contains("Drop Incorrect", StringComparer.CurrentCultureIgnoreCase))
            {
                dragDrop.Add("Drop Incorrect");
            }

            return results;
        }

        /// <summary>
        /// The getter returns the stored name unchecked. The setter falls back to the initial state
        /// when the name does not resolve to a state, and assigns through EditingContextState so
        /// notifications and dirtying run.
        /// </summary>
        public string EditingContext
        {
            get => Model.EditingContext;
            set
            {
                if (Model.EditingContext != value)
                {
                    if (!(States[value] is IShapeStateInfo ssb))
                    {
                        ssb = GetInitialState();
                    }

                    EditingContextState = ssb;
                }
            }
        }

        /// <summary>
        /// The cached state is re-resolved when it is empty or when it is this shape although
        /// states now exist, such as after a stateless shape gains its first state. The stored name
        /// is tried first, then the initial state.
        /// </summary>
        public IShapeStateInfo EditingContextState
        {
            get
            {
                if (editingcontextstate == null || (editingcontextstate == this && HasStates))
                {
                    IShapeStates states = States;
                    editingcontextstate = states[EditingContext] as IShapeStateInfo;

                    // Writing the fallback's name back keeps Model.EditingContext in step with the
                    // cached state.
                    if (editingcontextstate == null || (editingcontextstate == this && HasStates))
                    {
                        editingcontextstate = GetInitialState();
                        Model.EditingContext = editingcontextstate.Name;
                    }
                }

                return editingcontextstate;
            }
            // Assigning the current state does nothing; otherwise the changing notification, the
            // switch, the changed notification and the dirty mark run in that order.
            set
            {
                if (editingcontextstate != value)
                {
                    NotifyEditingContextStateChanging();
                    SetEditingContextState(value);

                    NotifyEditingContextStateChanged();

                    MakeDirty(true, DirtyReason.EditingContextChange);
                }
            }
        }

        /// <summary>
        /// Updates the cache and the stored name together without notifying, and reports whether
        /// anything changed so callers decide on dirtying. A non-null state is expected, as its
        /// Name is read.
        /// </summary>
        private bool SetEditingContextState(IShapeStateInfo shapeState)
        {
            if (editingcontextstate != shapeState)
            {
                editingcontextstate = shapeState;
                Model.EditingContext = shapeState.Name;

                return true;
            }
            return false;
        }

        public IShape EditingContextShape() => EditingContextShape<IShape>();

        /// <summary>
        /// A shape on a state is its own context. Otherwise the shape placed on the edited state is
        /// returned when it is a T and not this shape; else this shape, which is null when it is
        /// not a T.
        /// </summary>
        public T EditingContextShape<T>() where T : class, IShape
        {
            if (Slide is IShapeState)
            {
                return this as T;
            }

            if (EditingContextState.ShapeOnState is T contextShape && contextShape != this)
            {
                return contextShape;
            }

            return this as T;
        }

        public IShape VisibleContextShape() => VisibleContextShape<IShape>();

        /// <summary>
        /// Without a project or current slide, or while the editor shows the state whose default
        /// shape this is, the shape itself is visible; otherwise its top-level shape is.
        /// </summary>
        public T VisibleContextShape<T>() where T : class, IShape
        {
            if (Project == null || ProjectProvider.CurrentSlideBase == null)
            {
                return this as T;
            }

            if (ProjectProvider.CurrentShapeState is IShapeState shapeState && shapeState.DefaultShape == this)
            {
                return this as T;
            }

            return TopLevelShape<T>();
        }

        /// <summary>
        /// A state's default shape maps to its owning shape, or null if that is not a T; any other
        /// shape maps to itself.
        /// </summary>
        public T TopLevelShape<T>() where T : class, IShape
        {
            if (IsStateShape)
            {
                if (Slide is IShapeState shapeState && shapeState.DefaultShape == this)
                {
                    return shapeState.Shape as T;
                }
            }
            return this as T;
        }

        public IShape DefaultContextShape() => DefaultContextShape<IShape>();

        /// <summary>
        /// For a state's default shape this is the owning shape's default shape, or the owning
        /// shape itself when it too sits on a state. For other shapes it is the shape on the edited
        /// state. The result is null when it would be this shape, nothing, or not a T.
        /// </summary>
        public T DefaultContextShape<T>() where T : class, IShape
        {
            if (Slide is IShapeState shapeState && shapeState.Shape != null && IsStateShape)
            {
                var defContextShape = shapeState.Shape.GetDefaultShape() as T;
                if (shapeState.Shape.Slide is IShapeState)
                {
                    defContextShape = shapeState.Shape as T;
                }

                if (defContextShape != null && defContextShape != this)
                {
                    return defContextShape;
                }
            }
            else
            {
                if (EditingContextState.ShapeOnState is T contextShape && contextShape != this)
                {
                    return contextShape;
                }
            }
            return null;
        }

        /// <summary>
        /// Created once over Model.States.
        /// </summary>
        public IShapeStates States => _shapestates ?? (_shapestates = new ShapeStates(this, Model.States));

        /// <summary>
        /// Builds a new list of names on each call.
        /// </summary>
        IList<string> IShapeItem.StateNames => States.Select(shapeState => shapeState.Name).ToList();

        #region IAccessibleShape Members

        /// <summary>
        /// The owning shape for any shape on a state, default or not; null otherwise.
        /// </summary>
        IAccessibleShape IAccessibleShape.ShapeStateShape
        {
            get
            {
                if (Slide is IShapeState shapeState)
                {
                    return shapeState.Shape as IAccessibleShape;
                }
                return null;
            }
        }

        /// <summary>
        /// Both go through Triggers, so a state's default shape reports its owner's triggers.
        /// </summary>
        bool IAccessibleShape.HasButtonEventTrigger => Triggers.HasButtonEventTrigger;

        bool IAccessibleShape.HasDoubleClickEventTrigger => Triggers.HasDoubleClickEventTrigger;

        /// <summary>
        /// The asset's alt text wins unless it is null, empty or whitespace, in which case the
        /// shape's Name is used.
        /// </summary>
        public virtual string NameForAltText
        {
            get
            {
                var name = Asset?.AltText;
                if (!string.IsNullOrWhiteSpace(name))
                {
                    return name;
                }

                return Name;
            }
        }

        #endregion

        public virtual bool ContainsState(string stateName)
        {
            return States.Contains(stateName);
        }

        public bool HasStates
        {
            get
            {
                var states = States;
                return states != null && states.Count > 0;
            }
        }

        public virtual bool DrawAppearance => true;

        public RectangleF DrawLocation => Layer.DrawLocation;

        /// <summary>
        /// Starts from the layer's draw location and lets the appearance adjust it; without an
        /// appearance the draw location is returned unchanged.
        /// </summary>
        public virtual RectangleF DisplayRectangle
        {
            get
            {
                var rect = DrawLocation;
                if (Appearance != null)
                {
                    rect = Appearance.DisplayRectangle(rect, true);
                }

                return rect;
            }
        }

        /// <summary>
        /// When the layer being painted is tagged with the state whose default shape this is, there
        /// is no scrollable parent. Otherwise the search starts from the visible context shape.
        /// </summary>
        public IScrollableControl GetScrollableControl(PaintLayerEventArgs e = null)
        {
            if (e != null && e.Tag is IShapeState ss && ss.DefaultShape == this)
            {
                return null;
            }

            return GetScrollableControl(VisibleContextShape());
        }

        /// <summary>
        /// Walks up the Parent chain to the first IScrollableControl, returning null if none is
        /// found or if the given shape is on the state whose default shape is this.
        /// </summary>
        private IScrollableControl GetScrollableControl(IShape scrollableShape)
        {
            if (scrollableShape.Slide is IShapeState ss && ss.DefaultShape == this)
            {
                return null;
            }

            IShape control = scrollableShape.Parent;
            while (control != null && !(control is IScrollableControl))
            {
                control = control.Parent;
            }

            return (IScrollableControl) control;
        }

        /// <summary>
        /// Gets the current Location of the shape in the current context, ignoring the location of
        /// all ScrollableControls parents. Can be used for calculating Motion Path positioning.
        /// </summary>
        public RectangleF LocationInScrollableParent
        {
            get
            {
                // Subtracts the scroll position and the scrollable ancestor's Top on Y, and only
                // its Left on X. For example, Y=300 with AutoScrollPosition.Y=-100 and Top=50
                // gives 300+100-50=350.
                var loc = Location;

                //for motion path calculations - correct for scrollableparents
                var sp1 = GetScrollableControl(this.TopLevelShape<IShape>());
                if (sp1 != null)
                {
                    loc.Y -= sp1.AutoScrollPosition.Y;
                    loc.Y -= sp1.Top;
                    loc.X -= sp1.Left;
                }

                return loc;
            }
        }

        /// <summary>
        /// Created once through the overridable factory below.
        /// </summary>
        protected AssetReference AssetReference => assetReference ?? (assetReference = CreateAssetReference());

        protected virtual AssetReference CreateAssetReference()
        {
            // Passes a getter for Model.AssetGuid rather than its current value.
            return new AssetReference(this, () => Model.AssetGuid);
        }

        /// <summary>
        /// Assigning the same asset does nothing. Otherwise undo is registered before anything
        /// changes, OnAssetChanging sees the old and new asset, and the reference is updated before
        /// Change, the change notification and the dirty mark.
        /// </summary>
        public virtual IAsset Asset
        {
            get => AssetReference?.Asset;
            set
            {
                if (Asset != value)
                {
                    this.RegisterUndo(Resources.Asset, nameof(Asset));
                    OnAssetChanging(Asset, value);

                    AssetReference.Asset = value;
                    Change();

                    NotifyAssetChanged();
                    MakeDirty(true);
                }
            }
        }

        #endregion
    }
}
