/*
 * Manages a shape's states and the text, font and colour defaults shown for them. GetAllStateNames
 * groups state names into custom, built-in and drag-drop lists under localized headings. The shape
 * also implements IShapeStateInfo itself and acts as the "Normal" state; EditingContextState
 * resolves the state being edited by name and falls back to GetInitialState. The context-shape
 * helpers move between a state's default shape, the shape that owns that state, and the shape on
 * the current state. Font, style and colour defaults come from the appearance first, then a
 * placeholder, then built-in values, and text is read and written through the editing state, with
 * a fallback to the owner's text. Thumbnail updates are suspended and resumed through a counter,
 * so each suspend needs a matching resume.
 */
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;
using Zaldaren.Globalization;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using MessagePack;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Point=System.Drawing.Point;
using Rectangle=System.Drawing.Rectangle;

namespace Zaldaren.Design
{
    public abstract partial class Shape
    {
        /// <summary>
        /// Builds a map from localized group headings to lists of state names. When the shape has
        /// states, names found in BuiltInStates (ignoring case) go to the built-in list. Names that
        /// are neither built-in nor drag-drop go to the custom list. Drag-drop names are skipped
        /// here because the drag-drop group is filled with its three fixed names below. A shape
        /// without states starts its built-in list with just "Normal".
        /// </summary>
        public IDictionary<string, IEnumerable<string>> GetAllStateNames()
        {
            var list = new Dictionary<string, IEnumerable<string>>();
            var normalstates = new List<string>();
            var customstates = new List<string>();
            if (HasStates)
            {
                var builtinstates = States.BuiltInStates();
                var dragDropStateNames = States.DragDropStates();
                foreach (var state in States)
                {
                    if (builtinstates.Contains(state.Name, StringComparer.InvariantCultureIgnoreCase))
                    {
                        normalstates.Add(state.Name);
                    }
                    else if (!dragDropStateNames.Contains(state.Name, StringComparer.InvariantCultureIgnoreCase))
                    {
                        customstates.Add(state.Name);
                    }
                }
            }
            else
            {
                normalstates.Add("Normal");
            }
            // The custom heading is added only when at least one custom state exists, so callers
            // may see either two or three keys.
            var customstatesstring = Zaldaren.Design.Properties.Resources.Custom;
            if (customstates.Count > 0)
            {
                list[customstatesstring] = customstates;
            }
            
            var normalstatesstring = Zaldaren.Design.Properties.Resources.BuiltIn;
            // The built-in list is stored before the missing names are appended below. The
            // dictionary holds this same list reference, so those later additions still appear
            // under this key.
            list[normalstatesstring] = normalstates;

            //add built in states that shape does not supports
            if (!normalstates.Contains("Hidden", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Hidden");
            }
            if (!normalstates.Contains("Normal", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Normal");
            }
            if (!normalstates.Contains("Hover", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Hover");
            }
            if (!normalstates.Contains("Down", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Down");
            }
            if (!normalstates.Contains("Visited", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Visited");
            }
            if (!normalstates.Contains("Selected", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Selected");
            }
            if (!normalstates.Contains("Disabled", StringComparer.CurrentCultureIgnoreCase))
            {
                normalstates.Add("Disabled");
            }

            var dragdropstatesstring = Zaldaren.Design.Properties.Resources.DragDropMenuCommandText;
            // The list is new and empty at this point, so none of the three checks below finds a
            // match, and the three drag-drop names are added in this order.
            var dragdropstates = new List<string>();
            list[dragdropstatesstring] = dragdropstates;
            if (!dragdropstates.Contains("Drag Over", StringComparer.CurrentCultureIgnoreCase))
            {
                dragdropstates.Add("Drag Over");
            }
            if (!dragdropstates.Contains("Drop Correct", StringComparer.CurrentCultureIgnoreCase))
            {
                dragdropstates.Add("Drop Correct");
            }
            if (!dragdropstates.Contains("Drop Incorrect", StringComparer.CurrentCultureIgnoreCase))
            {
                dragdropstates.Add("Drop Incorrect");
            }

            return list;
        }
        
        #region State Editing Context

        /// <summary>
        /// Gets or sets the name of the current editing context.
        /// </summary>
        /// <value>
        /// The name of the editing context.
        /// </value>
        public string EditingContext
        {
            get
            {
                return editingcontext;
            }
            // An unknown name falls back to GetInitialState. The change goes through
            // EditingContextState, so the changing and changed notifications and the dirty marking
            // all run, and SetEditingContextState updates the backing name.
            set
            {
                // This comparison is ordinal and case-sensitive, while the lookup below ignores
                // case. Assigning "hover" when the context is "Hover" therefore still runs the
                // lookup, which finds the same state.
                if (editingcontext != value)
                {
                    IShapeStateInfo editingState = this.States.FirstOrDefault(state => state.Name.Equals(value, StringComparison.OrdinalIgnoreCase)) as IShapeStateInfo;
                    if (editingState == null)
                    {
                        editingState = GetInitialState();
                    }
                    this.EditingContextState = editingState;
                }
            }
        }

        /// <summary>
        /// The state currently being edited, resolved lazily. The cached value is recomputed when
        /// it is null, or when it is the shape itself while the shape has states; the shape stands
        /// in as "Normal" only when it has none.
        /// </summary>
        public IShapeStateInfo EditingContextState
        {
            get
            {
                if(editingcontextstate == null || (editingcontextstate == this && HasStates))
                {
                    // The stored name is tried first. Only if that fails is GetInitialState used,
                    // and its name is then written straight to the backing field, with no
                    // notification and no dirty marking.
                    editingcontextstate = this.States.FirstOrDefault(state => state.Name.Equals(EditingContext, StringComparison.OrdinalIgnoreCase)) as IShapeStateInfo;
                    if(editingcontextstate == null || (editingcontextstate == this && HasStates))
                    {
                        editingcontextstate = GetInitialState();
                        editingcontext = editingcontextstate.Name;
                    }
                }
                return editingcontextstate;
            }
            set
            {
                // This is a reference comparison, so assigning the current state again raises
                // nothing. The changing notification fires before the fields change and the
                // changed notification after, followed by dirty marking with the
                // EditingContextChange reason. A null value reaches SetEditingContextState, which
                // reads its Name.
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
        /// Writes both backing fields directly, so the EditingContext setter, which would route
        /// back into EditingContextState, is not re-entered. Returns whether the state actually
        /// changed.
        /// </summary>
        private bool SetEditingContextState(IShapeStateInfo shapeState)
        {
            if (editingcontextstate != shapeState)
            {
                editingcontextstate = shapeState;
                editingcontext = shapeState.Name; //use private variable to avoid recursive call
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the shape that is in the current visible editing context.
        /// </summary>
        /// <returns></returns>
        public IShape EditingContextShape()
        {
            return this.EditingContextShape<IShape>();
        }
        /// <summary>
        /// Returns the shape that is in the current visible editing context. 
        /// If <see cref="EditingContextState" /> is not <see langword="this" />, the return value will be <see cref="T:Zaldaren.Design.IShape" /> that is specified by<see cref="EditingContextState" />.<see cref="IShapeState.ShapeOnState" />.
        /// </summary>
        /// <returns></returns>
        public T EditingContextShape<T>() where T : class, IShape
        {
            // A shape that itself sits inside a state returns itself without consulting its own
            // editing state.
            if(this.Slide is IShapeState)
            {
                return this as T;
            }

            // The shape on the editing state is used unless it is missing, is not a T, or is this
            // shape (as when the shape is its own "Normal" state). In those cases this shape is
            // returned cast to T, which gives null if it is not a T.
            var editingcontextshape = EditingContextState.ShapeOnState as T;
            if (editingcontextshape != null && editingcontextshape != this)
            {
                return editingcontextshape;
            }
            return this as T;
        }

        #endregion

        #region Visible State Context
        /// <summary>
        /// Returns the shape that is in the current visible editing context. 
        /// If <see cref="Zaldaren.Design.IShape.State" /> is not <see langword="this" />, the return value will be <see cref="Zaldaren.Design.IShape" /> that is specified by<see cref="Zaldaren.Design.IShape.State" />.<see cref="Zaldaren.Design.ShapeState.ShapeOnState" />.
        /// This can be used to get the selected part of the shape with states.
        /// </summary>
        /// <returns></returns>
        public IShape VisibleContextShape()
        {
            return this.VisibleContextShape<IShape>();
        }

        /// <summary>
        /// Returns the shape that is in the current visible editing context. 
        /// If <see cref="Zaldaren.Design.IShape.State" /> is not <see langword="this" />, the return value will be <see cref="Zaldaren.Design.IShape" /> that is specified by<see cref="Zaldaren.Design.IShape.State" />.<see cref="Zaldaren.Design.ShapeState.ShapeOnState" />.
        /// This can be used to get the selected part of the shape with states.
        /// </summary>
        /// <returns></returns>
        public T VisibleContextShape<T>() where T : class, IShape
        {
            // Without a project or a current slide in the provider there is no visible context, so
            // the shape returns itself.
            if (this.Project == null || ProjectProvider.CurrentSlideBase == null)
            {
                return this as T;
            }
            // If the state currently shown by the provider has this shape as its default shape,
            // this shape is what the user sees, so it is returned instead of its owner.
            if (ProjectProvider.CurrentShapeState?.DefaultShape == this)
            {
                return this as T;
            }
            // In every other case, a state's default shape maps up to the shape that owns the
            // state, and any other shape maps to itself.
            return this.TopLevelShape<T>();
        }
        #endregion

        #region Default Context
        /// <summary>
        /// Get the top shape this instance. This is the parent if this instance is a state shape, or <see langword="this" /> by default.
        /// This can be used to locate the parent of a state shape.
        /// </summary>
        /// <returns>The top  or parent shape of this instance.</returns>
        public T TopLevelShape<T>() where T : class, IShape
        {
            // The inner check tests the same condition as IsStateShape. When it holds, the result
            // is the shape that owns the state, cast to T; otherwise it is this shape cast to T.
            if(IsStateShape)
            {
                var state = this.Slide as IShapeState;
                if(state?.DefaultShape == this)
                {
                    return state.Shape as T;
                }
            }
            return this as T;
        }

        /// <summary>
        /// Returns the default shape that is in the default editing context.
        /// Returns this if this is not a state shape.
        /// </summary>
        /// <returns></returns>
        public IShape DefaultContextShape()
        {
            return this.DefaultContextShape<IShape>();
        }

        /// <summary>
        /// Returns the shape that is the default shape in the editing context.
        /// Returns this if this is not a state shape.
        /// </summary>
        /// <returns></returns>
        public T DefaultContextShape<T>() where T : class, IShape
        {
            // For a state's default shape this returns the owner's default shape, or the owner
            // itself when the owner is also nested in a state. For any other shape it returns the
            // shape on the current editing state. It returns default(T) instead of this whenever
            // the candidate is null, not a T, or this shape itself.
            if(this.Slide is IShapeState state && state.Shape != null && IsStateShape)
            {
                var defaultcontextshape = state.Shape.GetDefaultShape() as T;
                if(state.Shape.Slide is IShapeState)
                {
                    defaultcontextshape = state.Shape as T;
                }
                if(defaultcontextshape != null && defaultcontextshape != this)
                {
                    return defaultcontextshape;
                }
            }
            else
            {
                var editingcontextshape = EditingContextState.ShapeOnState as T;
                if (editingcontextshape != null && editingcontextshape != this)
                {
                    return editingcontextshape;
                }
            }
            return default(T);
        }
        #endregion

        #region States

        public IShapeStates States
        {
            get
            {
                return _shapestates;
            }
        }
        
        /// <summary>
        /// Builds a new list of names on every read, so changing the returned list does not change
        /// the states.
        /// </summary>
        IList<string> IShapeItem.StateNames
        {
            get
            {
                return _shapestates.Select(shapeState => shapeState.Name).ToList();
            }
        }

        public virtual bool ContainsState(string stateName)
        {
            return States.Contains(stateName);
        }
        public bool HasStates
        {
            get
            {
                // This is null-safe: if States or its read-only view is null, the lifted
                // comparison null > 0 evaluates to false.
                return States?.AsReadOnly()?.Count > 0;
            }
        }

        /// <summary>
        /// Add a base state if not present
        /// </summary>
        /// <param name="stateName"></param>
        public virtual void AddStateIfNeeded(string stateName)
        {
            // "Hidden" and "Normal" are never created as stored states. These checks are
            // case-sensitive, so "hidden" gets past them and reaches the Contains test below.
            if (stateName == "Hidden")
            {
                return;
            }
            if (stateName == "Normal")
            {
                return;
            }
            // A state is created only when the shape supports states and does not already have one
            // with this name. All of the creation is a single undo group, and the shape is
            // registered in it before anything changes.
            if (SupportsStates && !States.Contains(stateName))
            {
                using (var uc = base.UndoManager.BeginUndoGrouping(Properties.Resources.NewState))
                {
                    uc.Add(this);

                    // The new state copies the default state. A "Selected" state (in any case)
                    // copies "Down" instead, when the shape has a "Down" state.
                    IShapeState cloneFrom = States.Default;
                    if (string.Compare(stateName, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        cloneFrom = States.FirstOrDefault(state => state.Name.Equals("Down", StringComparison.OrdinalIgnoreCase)) ?? cloneFrom;
                    }
                    var newshapestate = cloneFrom.ShapeStates.Duplicate(stateName, cloneFrom);

                    // Reset runs on the copy only when it came from the default state. A copy of
                    // "Down" keeps what it duplicated.
                    if(cloneFrom.IsDefault)
                    {
                        newshapestate.Reset();
                    }
                    // A new "Selected" state gets an accent glow on its default shape, if it has
                    // one, and only then is ResetDefault called on the new state.
                    if (string.Compare(stateName, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        var shape = newshapestate.DefaultShape;
                        if (shape != null)
                        {
                            shape.Appearance.GlowType = GlowType.Accent1_11px;
                        }
                    }
                    newshapestate.ResetDefault();
                }
            }
        }
        #endregion

        #region Editing Context Info


        /// <summary>
        /// These explicit members let the shape serve as its own "Normal" state. The name is fixed,
        /// both the slide shape and the state shape are this shape, the state is the default, not
        /// an adornment, and has no origin offset. Text, rotation and path map onto the shape's own
        /// data.
        /// </summary>
        string IShapeStateInfo.Name
        {
            get { return "Normal"; }
        }

        IShape IShapeStateInfo.ShapeOnSlide
        {
            get { return this; }
        }

        IShape IShapeStateInfo.ShapeOnState
        {
            get { return this; }
        }

        IAppearance IShapeStateInfo.Appearance
        {
            get { return _appearance; }
        }

        string IShapeStateInfo.Text
        {
            get { return InternalText; }
            set { InternalText = value; }
        }

        /// <summary>
        /// The theme argument is not used. The text comes from GetLocalizedTextForLanguage.
        /// </summary>
        string IShapeStateInfo.GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme)
        {
            return GetLocalizedTextForLanguage(language);
        }

        /// <summary>
        /// A derived class may override these. The base returns empty plain text and discards
        /// writes.
        /// </summary>
        protected virtual string StatePlainText { get { return string.Empty; } set { } }

        protected virtual string StatePlainTextForLanguage(ILanguage language) { return string.Empty; }

        string IShapeStateInfo.PlainText
        {
            get { return StatePlainText; }
            set { StatePlainText = value; }
        }

        string IShapeStateInfo.GetPlainTextForLanguage(ILanguage language)
        {
            return StatePlainTextForLanguage(language);
        }

        /// <summary>
        /// Public entry point that follows the same path as the explicit
        /// IShapeStateInfo.GetPlainTextForLanguage.
        /// </summary>
        public virtual string GetPlainTextForLanguage(ILanguage language)
        {
            return StatePlainTextForLanguage(language);
        }

        PointF IShapeStateInfo.Origin { get { return Origin; } }

        PointF IShapeStateInfo.OriginOffset { get { return PointF.Empty; } }

        bool IShapeStateInfo.IsDefault { get { return true; } }

        bool IShapeStateInfo.IsAdornment { get { return false; } }

        float IShapeStateInfo.Rotation
        {
            get
            {
                return InternalRotation;
            }
            set
            {
                InternalRotation = value;
            }
        }

        System.Drawing.Drawing2D.GraphicsPath IShapeStateInfo.GetPath()
        {
            return Layer.GetPath(null);
        }

        void IShapeStateInfo.SetPath(System.Drawing.Drawing2D.GraphicsPath path)
        {
            Layer.SetPath(path);
        }

        /// <summary>
        /// As the "Normal" state the shape keeps no separate text bounds or slide location, so the
        /// getters return the bounds passed in and the setters do nothing.
        /// </summary>
        System.Drawing.RectangleF IShapeStateInfo.GetTextBounds(System.Drawing.RectangleF defaultBounds)
        {
            return defaultBounds;
        }

        System.Drawing.RectangleF IShapeStateInfo.GetSlideLocation(System.Drawing.PointF origin, System.Drawing.RectangleF defaultLocation)
        {
            return defaultLocation;
        }

        void IShapeStateInfo.SetTextBounds(System.Drawing.RectangleF newBounds)
        {
        }

        void IShapeStateInfo.SetSlideLocation(System.Drawing.PointF origin, System.Drawing.RectangleF newLocation)
        {
        }

        /// <summary>
        /// Lazily yields this shape first, then, depth first, each shape inside each of its states,
        /// followed by that shape's own state shapes. A null state collection or shape list counts
        /// as empty. Nothing runs until the sequence is enumerated.
        /// </summary>
        public IEnumerable<IShape> GetShapeWithStateShapes()
        {
            yield return this;
            var states = States;
            foreach(IShapeState state in states ?? Enumerable.Empty<IShapeState>())
            {
                var shapes = state.Shapes;
                foreach(IShape shape in shapes ?? Enumerable.Empty<IShape>())
                {
                    foreach(IShape subshape in shape.GetShapeWithStateShapes())
                    {
                        yield return subshape;
                    }
                }
            }
        }

        /// <summary>
        /// True only for the default shape of the state that contains it.
        /// </summary>
        public bool IsStateShape
        {
            get
            {
                var state = this.Slide as IShapeState;
                if (state != null && state.DefaultShape == this)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Same test as IsStateShape, but additionally requires the containing state to be the
        /// default state.
        /// </summary>
        public bool IsDefaultShape
        {
            get
            {
                var state = this.Slide as IShapeState;
                if (state != null && state.DefaultShape == this)
                {
                    return state.IsDefault;
                }
                return false;
            }
        }
        /// <summary>
        /// True for any shape inside a state, whether or not it is that state's default shape.
        /// </summary>
        public bool IsPartOfState
        {
            get
            {
                return (this.Slide is IShapeState);
            }
        }
        #endregion

        #region DefaultAppearance

        #region DefaultFont
        /// <summary>
        /// The name is resolved in this order: the appearance's own name, then the placeholder's,
        /// then the theme token "+major" for titles and "+minor" for anything else. The setter
        /// ignores its value.
        /// </summary>
        public virtual string DefaultFontName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Appearance?.DefaultFontName))
                {
                    return Appearance.DefaultFontName;
                }
                var placeholder = FindPlaceholder();
                if (placeholder != null)
                {
                    return placeholder.DefaultFontName;
                }
                if (PlaceholderType == PlaceholderType.Title)
                {
                    return "+major";
                }
                return "+minor";
            }
            set
            {

            }
        }

        /// <summary>
        /// Uses the same resolution order as the font name, with a zero appearance size meaning
        /// unset. The built-in fallback multiplies the base size for the placeholder type by
        /// builtInDefaultTextScaleFactor. For example, if DefaultTitleFontSize were 40 and the
        /// factor 0.5, a title would get 20.
        /// </summary>
        public virtual float GetDefaultFontSize()
        {
            //User Font object is set
            if (this.Appearance.GetDefaultFontSize() != 0)
            {
                return Appearance.GetDefaultFontSize();
            }

            var placeholder = FindPlaceholder();
            if (placeholder != null)
            {
                return placeholder.GetDefaultFontSize();
            }

            //Built In Shape type
            switch (PlaceholderType)
            {
                case PlaceholderType.Title:
                    return DefaultTitleFontSize * builtInDefaultTextScaleFactor;
                case PlaceholderType.SubTitle:
                    return DefaultSubtitleFontSize * builtInDefaultTextScaleFactor;
                case PlaceholderType.Body:
                    return DefaultBodyFontSize * builtInDefaultTextScaleFactor;
                default:
                    return DefaultBaseFontSize * builtInDefaultTextScaleFactor;
            }
        }

        /// <summary>
        /// Scales only the source that GetDefaultFontSize would read. An explicit appearance size
        /// is scaled on the appearance and the method returns. A size taken from a placeholder is
        /// left alone. Otherwise the built-in factor accumulates, so scaling by 2 twice makes it
        /// four times its starting value.
        /// </summary>
        public virtual void ScaleDefaultFontSize(float scale)
        {
            if (FloatingPointHelper.NotEqual(Appearance.GetDefaultFontSize(), 0))
            {
                // With an explicit size, a shape that is not its own editing state and has no
                // states changes nothing here and still returns early.
                if (EditingContextState == this) //state propagates this to states
                {
                    Appearance.ScaleDefaultFontSize(scale);
                }
                else if (HasStates) //ensure shape has default values so each shape can be scaled, direct scale never gets called
                {
                    ((IShape)this).PrivateData.Appearance.ScaleDefaultFontSize(scale);
                }
                return;
            }
            if (FindPlaceholder() != null)
            {
                return;
            }
            builtInDefaultTextScaleFactor *= scale;
        }

        /// <summary>
        /// Empty in the base. The DefaultFont setter calls it before writing the size to the
        /// appearance.
        /// </summary>
        public virtual void SetDefaultFontSize(float scaledFontSize)
        {
        }
        #endregion

        #region DefaultFontStyle
        /// <summary>
        /// A null appearance gives Regular, and a cast of -1 marks the appearance style as unset.
        /// Every fallback path after the placeholder returns Regular. The setter ignores its value.
        /// </summary>
        public virtual FontStyle DefaultFontStyle
        {
            get
            {
                if(this.Appearance == null)
                {
                    return FontStyle.Regular;
                }
                if (this.Appearance.DefaultFontStyle != (FontStyle)(-1))
                {
                    return Appearance.DefaultFontStyle;
                }
                var placeholder = FindPlaceholder();
                if(placeholder != null)
                {
                    return placeholder.DefaultFontStyle;
                }
                switch (PlaceholderType)
                {
                    case PlaceholderType.Title:
                        return FontStyle.Regular;
                    case PlaceholderType.SubTitle:
                        return FontStyle.Regular;
                    case PlaceholderType.Body:
                        return FontStyle.Regular;
                }
                return FontStyle.Regular;
            }
            set
            {

            }
        }
        #endregion

        #region DefaultCapitalizationType
        /// <summary>
        /// A cast of -1 marks the appearance value as unset. The placeholder is tried next and None
        /// is the final fallback. The setter ignores its value.
        /// </summary>
        public virtual CapitalizationType DefaultCapitalizationType
        {
            get
            {
                if (this.Appearance.DefaultCapitalizationType != (CapitalizationType)(-1))
                {
                    return Appearance.DefaultCapitalizationType;
                }
                var placeholder = FindPlaceholder();
                if (placeholder != null)
                {
                    return placeholder.DefaultCapitalizationType;
                }
                return CapitalizationType.None;
            }
            set
            {

            }
        }
        #endregion

        public virtual ThemeColorScheme ColorScheme
        {
            get
            {
                // A shape with no slide uses the Light scheme.
                var slide = this.Slide;
                if (slide != null)
                {
                    return slide.ColorScheme;
                }
                return ThemeColorScheme.Light;
            }
        }
        public virtual DrawingTheme DrawingTheme
        {
            get
            {
                return OverrideDrawingTheme(Slide?.DrawingTheme);
            }
        }
        
        public DrawingTheme OverrideDrawingTheme(DrawingTheme drawingTheme)
        { 
            // With no theme or no appearance, the input theme is returned unchanged.
            if (drawingTheme == null || Appearance == null)
            {
                return drawingTheme;
            }
            // A theme in the Default scheme is drawn as Light, and any colour-scheme override on the
            // appearance is then applied on top of that.
            return drawingTheme
                .UpdateColorScheme(drawingTheme.ThemeColorScheme == ThemeColorScheme.Default ? ThemeColorScheme.Light : drawingTheme.ThemeColorScheme)
                .UpdateColorScheme(Appearance.ColorSchemeOverride);
        }

        #region DefaultForeColor
        /// <summary>
        /// An explicit default colour on the appearance wins. The placeholder is consulted only
        /// when the appearance has no fore colour of its own. Otherwise the appearance's ForeColor
        /// is returned. The setter ignores its value.
        /// </summary>
        public virtual ThemeColor DefaultForeColor
        {
            get
            {
                if(Appearance.DefaultForeColor != ThemeColor.Empty) //Appearance//State(Default)
                {
                    return Appearance.DefaultForeColor;
                }
                if (!Appearance.HasForeColor) //Appearance
                {
                    var placeholder = FindPlaceholder();
                    if(placeholder != null) //Parent
                    {
                        return placeholder.DefaultForeColor;
                    }
                }
                return Appearance.ForeColor;
            }
            set
            {

            }
        }
        #endregion

        #region DefaultLinkColor
        /// <summary>
        /// Follows the same order as DefaultForeColor, with both emptiness checks done against
        /// Color.Empty. The getter looks up the placeholder with FindPlaceholder, while the setter
        /// writes to Placeholder. When Placeholder is null, a set value is discarded.
        /// </summary>
        public virtual ThemeColor DefaultLinkColor
        {
            get
            {
                if (Appearance.DefaultLinkColor != Color.Empty) //Appearance//State(Default)
                {
                    return ThemeColor.FromColor(Appearance.DefaultLinkColor);
                }
                if (Appearance.LinkColor == (ThemeColor)Color.Empty) //Appearance
                {
                    var placeholder = FindPlaceholder();
                    if (placeholder != null) //Parent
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

        #region Default Font

        /// <summary>
        /// Disposes the cached GDI font and clears the field, so the next DefaultFont read builds a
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
        /// Font names that ThemeFontNames recognizes as heading or body tokens are replaced by the
        /// theme's major or minor font name. Any other name is returned as it is.
        /// </summary>
        string IShapeItem.ResolvedFontName
        {
            get
            {
                string fontname = DefaultFontName;
                if (ThemeFontNames.IsHeadingFontName(fontname))
                {
                    return this.ThemeFonts.MajorFontName;
                }
                else if (ThemeFontNames.IsBodyFontName(fontname))
                {
                    return this.ThemeFonts.MinorFontName;
                }
                return fontname;
            }
        }

        string IShapeItem.FontName
        {
            get { return DefaultFontName; }
            set { SetFontName(value); }
        }
        /// <summary>
        /// For a placeholder the value goes through DefaultFontName, whose base setter does
        /// nothing. The appearance's private font name is overwritten only when it is already set,
        /// so an unset name stays unset and keeps inheriting.
        /// </summary>
        protected virtual void SetFontName(string value)
        {
            if (this is IPlaceholder)
            {
                DefaultFontName = value;
            }
            if (!string.IsNullOrEmpty(Appearance.PrivateData.DefaultFontName))
            {
                Appearance.PrivateData.DefaultFontName = value;
            }
        }

        /// <summary>
        /// The cached font is rebuilt whenever its name, size or style differs from the current
        /// defaults, and the old instance is disposed first. The returned object is this shared
        /// cache and gets disposed on the next change, so callers should not keep it across
        /// changes.
        /// </summary>
        public GdiFont DefaultFont
        {
            get
            {
                string fontname = ((IShapeItem)this).ResolvedFontName;
                if (defaultfont == null || defaultfont.Name != fontname || defaultfont.SizeInPoints != GetDefaultFontSize() || defaultfont.Style != DefaultFontStyle)
                {
                    ClearFont();
                    defaultfont = new GdiFont(fontname, GetDefaultFontSize(), DefaultFontStyle);
                }
                return defaultfont;
            }

            set
            {
                // A null value or an equal font is ignored. Otherwise the previous cached font is
                // disposed and the given font becomes the cache.
                if (value != null)
                {
                    if (defaultfont == null || !defaultfont.Equals(value))
                    {
                        ClearFont();
                        defaultfont = value;
                        DefaultFontName = defaultfont.Name;
                        // The font carries the displayed size. FontScaler turns it back into the
                        // stored size using the slide size and the project's scaling mode, so this
                        // path needs both Slide and Project to be non-null.
                        float defaultFontSize = Zaldaren.Windows.Forms.Spelling.FontScaler.GetUnscaledFontSize(value.SizeInPoints, ((System.Drawing.SizeF)this.Slide.Size), this.Project.UseNewFontScaling);
                        SetDefaultFontSize(defaultFontSize);
                        this.Appearance.SetDefaultFontSize(defaultFontSize);
                        DefaultFontStyle = defaultfont.Style;
                        MakeDirty(true);
                    }
                }
            }
        }
        #endregion

        #endregion

        #region GetText

        public virtual string EditText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public virtual string GetEditTextForLanguage(ILanguage language)
        {
            return GetTextForLanguage(language);
        }

        /// <summary>
        /// The primary-language text held in _text, bypassing the localized store.
        /// </summary>
        protected string PrimaryLanguageText { get { return _text; } set { _text = value; } }

        public string InternalText
        {
            get
            {
                return LocalizedText;
            }
            set
            {
                LocalizedText = value;
            }
        }

        /// <summary>
        /// Looks up the text for the given language, with _text as the primary value. Project is
        /// dereferenced without a null check here.
        /// </summary>
        public virtual string InternalTextForLanguage(ILanguage language)
        {
            return LocalizedTextString.Get(Project.Languages, language, _text);
        }

        protected LocalizedString LocalizedTextString
        {
            get
            {
                // The store is created on first use, so it is never null for callers.
                return localizedTextString ?? (localizedTextString = new LocalizedString());
            }
        }

        protected string LocalizedText
        {
            get
            {
                // Tolerates a null Project by passing null languages to the store.
                return this.LocalizedTextString[Project?.Languages, _text];
            }
            set
            {
                // While the primary text is blank, a new value replaces _text directly. Once it
                // has content, the store receives _text by reference and may change it itself.
                if (!string.IsNullOrWhiteSpace(_text))
                {
                    this.LocalizedTextString.Set(Project?.Languages, value, ref _text);
                }
                else
                {
                    _text = value;
                }
            }
        }

        protected string EditingContextText
        {
            get
            {
                // The current editing state's text, with an empty value replaced by the fallback
                // in EditingContextTextHelper.
                return EditingContextTextHelper(EditingContextState.Text);
            }
        }

        protected string EditingContextTextForLanguage(ILanguage language, DrawingTheme drawingTheme)
        {
            return EditingContextTextHelperForLanguage(language, EditingContextState.GetTextForLanguage(language, drawingTheme));
        }

        protected virtual string ShapeRawText
        {
            get { return EditingContextRawText; }
        }

        string IShapeItem.RawText
        {
            get { return ShapeRawText; }
        }

        protected virtual string EditingContextRawText
        {
            get
            {
                return EditingContextTextHelper(EditingContextState.RawText);
            }
        }

        /// <summary>
        /// Only an empty text on a state's default shape, in a non-default state, falls back. It
        /// takes the text of the default state's shape when the owning shape has states and that
        /// shape exists, and the owner's own text otherwise. For example, a Hover state whose shape
        /// has no text shows the default state's text. Any other text, including null, is returned
        /// unchanged.
        /// </summary>
        private string EditingContextTextHelper(string text)
        {
            if (string.IsNullOrEmpty(text) && IsStateShape && !IsDefaultShape)
            {
                var sourceshape = ((IShapeState)this.Slide).Shape;
                if (sourceshape.States.Count == 0)
                {
                    return sourceshape.InternalText;
                }
                var defaultSourceShape = ((IShapeStateInfo)sourceshape.States.Default).ShapeOnState;
                if (defaultSourceShape != null)
                {
                    return defaultSourceShape.InternalText;
                }
                return sourceshape.InternalText;
            }
            return text;
        }

        /// <summary>
        /// Same fallback rules as EditingContextTextHelper, but reads the text for the given
        /// language.
        /// </summary>
        private string EditingContextTextHelperForLanguage(ILanguage language, string text)
        {
            if (string.IsNullOrEmpty(text) && IsStateShape && !IsDefaultShape)
            {
                var sourceshape = ((IShapeState)this.Slide).Shape;
                if (sourceshape.States.Count == 0)
                {
                    return sourceshape.InternalTextForLanguage(language);
                }
                var defaultSourceShape = ((IShapeStateInfo)sourceshape.States.Default).ShapeOnState;
                if (defaultSourceShape != null)
                {
                    return defaultSourceShape.InternalTextForLanguage(language);
                }
                return sourceshape.InternalTextForLanguage(language);
            }
            return text;
        }

        public virtual string InternalPlainText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The editing-context text goes through GetTextCore, which returns it unchanged in the
        /// base. A derived class may transform it using the theme.
        /// </summary>
        protected virtual string GetText(DrawingTheme drawingTheme)
        {
            return GetTextCore(EditingContextText, drawingTheme);
        }

        /// <summary>
        /// This check compares against the state's raw text, while SetTextCore compares against the
        /// text after the fallback. If a state's text is empty and it shows the inherited "Hi",
        /// assigning "Hi" passes this check but stores nothing in SetTextCore.
        /// </summary>
        protected virtual void SetText(string value)
        {
            if (EditingContextState.Text != value)
            {
                SetTextCore(value);
            }
        }

        public string Text
        {
            get
            {
                // Uses the shape's own DrawingTheme, including any colour-scheme override on its
                // appearance.
                return GetText(DrawingTheme);
            }
            set
            {
                SetText(value);
            }
        }

        
        public virtual string GetTextForLanguage(ILanguage language, DrawingTheme drawingTheme = null)
        {
            return GetTextCore(EditingContextTextForLanguage(language, drawingTheme), drawingTheme);
        }

        /// <summary>
        /// For a non-primary language in a project, this reports whether the store has a
        /// translation. For the primary language, or without a project, it checks the editing
        /// state's raw text, so text inherited through the fallback does not count.
        /// </summary>
        public virtual bool HasTextForLanguage(ILanguage language)
        {
            if (Project != null && !object.Equals(Project.Languages.PrimaryLanguage, language))
            {
                return LocalizedTextString.Contains(language);                    
            }
            return !string.IsNullOrEmpty(EditingContextState.Text);
        }

        public virtual void ResetPlaceholderText()
        {
        }

        public virtual void ResetText()
        {
            EditingContextState.Text = string.Empty;
        }

        /// <summary>
        /// Unlike HasTextForLanguage, this counts text inherited through the fallback.
        /// </summary>
        protected bool HasText
        {
            get
            {
                return !string.IsNullOrEmpty(EditingContextText);
            }
        }

        /// <summary>
        /// Overload that uses the shape's current DrawingTheme.
        /// </summary>
        public string GetTextCore(string text)
        {
            return GetTextCore(text, DrawingTheme);
        }
        protected virtual string GetTextCore(string text, DrawingTheme drawingTheme)
        {
            return text;
        }

        /// <summary>
        /// Marks the shape dirty only when the stored text actually changes.
        /// </summary>
        protected virtual void SetTextCore(string value)
        {
            if (EditingContextText != value)
            {
                EditingContextState.Text = value;
                MakeDirty(true);
            }
        }
        #endregion

        #region Cached Thumbnail for Design

        public void SuspendThumbnailUpdate()
        {
            // The outermost suspend clears the record of thumbnail changes. Nested suspends only
            // raise the counter.
            if(thumbnailupdatecount == 0)
            {
                thumbnailchangedcalled = false;
            }
            Interlocked.Increment(ref thumbnailupdatecount);
            // Each suspend also suspends the slide, and each resume resumes it, so suspends and
            // resumes must be balanced.
            if(Slide != null)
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
            // An extra resume clamps the counter back to zero and returns without resuming the
            // slide.
            var result = Interlocked.Decrement(ref thumbnailupdatecount);
            if(result < 0)
            {
                thumbnailupdatecount = 0;
                return;
            }

            // A change recorded while suspended forces the shape update. The slide is resumed at
            // every nesting level and asked to update when either flag is set.
            updateShape |= thumbnailchangedcalled;
            if (Slide != null)
            {
                Slide.ResumeThumbnailUpdate(updateSlide || updateShape);
            }
            // The thumbnail is cleared only when the outermost resume is reached. For example, two
            // suspends followed by two ResumeThumbnailUpdate(false) calls resume the slide twice
            // and clear the thumbnail only if a change was recorded.
            if (result == 0) 
            {
                if(updateShape)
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

        public bool HasThumbnail
        {
            get
            {
                return this.thumbnailCache.HasPrimary;
            }
        }


        public int ThumbnailVersion
        {
            get
            {
                return this.thumbnailCache.Version;
            }
        }

        /// <summary>
        /// Setting true invalidates the cache and setting false marks it clean.
        /// </summary>
        internal bool ThumbnailDirty
        {
            get
            {
                return this.thumbnailCache.IsDirty;
            }
            set
            {
                if (value)
                {
                    thumbnailCache.Invalidate();
                }
                else
                {
                    thumbnailCache.MarkClean();
                }
            }
        }

        public virtual void ClearThumbnail()
        {
            // Does nothing while updates are suspended. ResumeThumbnailUpdate calls this again
            // once the counter reaches zero, if an update is due.
            if (ThumbnailUpdateSuspended)
            {
                return;
            }

            // The change notification fires only when Invalidate reports that something changed.
            // State thumbnails are cleared whatever it returns.
            if (this.thumbnailCache.Invalidate())
            {
                NotifyThumbnailChanged();
            }

            ClearStateThumbnails();
        }
        #endregion
    }
}
