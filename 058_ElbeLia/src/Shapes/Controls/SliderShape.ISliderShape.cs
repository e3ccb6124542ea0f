/*
 * Implements the slider's behaviour: the thumb uses the shape's main appearance and the track a
 * second appearance held in trackAppearance, which is shared across states through the default
 * state's shape. The effective Style comes from the stored field, from the default context shape
 * when the field is Default, or from a quick style during live preview. Style changes are pushed
 * to the owning shape and to every state's default shape. The value is kept as a string in a
 * project variable found by variableGuid; the variable is created on demand, its value is clamped
 * between start and end, and it is removed once nothing uses it.
 */
using Drawing = Zaldaren.Drawing;
using Enums = Zaldaren.Enums;
using CaptureResources = ElbeLia.Properties.CaptureResources.Resources;
using System.Drawing;
using System.Globalization;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Text.Platform.DirectWrite;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Enums;
using System.Drawing.Drawing2D;
namespace ElbeLia.Shapes.Controls;

public partial class SliderShape // ISliderShape
{
    public override bool ImmediateEdit => false;

    public bool IsTrackSelected
    {
        // Reads the selection flag kept on the layer; when the layer is not a SliderShapeLayer the
        // track counts as unselected and the setter below does nothing.
        get => Layer is SliderShapeLayer sliderShapeLayer && sliderShapeLayer.IsTrackSelected;
        set
        {
            if (Layer is SliderShapeLayer sliderShapeLayer)
            {
                sliderShapeLayer.IsTrackSelected = value;
            }
        }
    }

    public override IAppearance GetAppearance(AppearanceReason reason)
    {
        // Only formatting requests are redirected: with the track selected, formatting edits the
        // track, while any other reason, or an unselected track, gets the base appearance (the
        // thumb).
        return reason == AppearanceReason.Formatting && IsTrackSelected ? TrackAppearance : base.GetAppearance(reason);
    }

    public override IAppearance GetAppearanceFromPaintState(PaintState pstate)
    {
        var appearance = Appearance;

        // Inactive paint without Disabled, on a shape with states, draws with the default state's
        // appearance; Disabled wins over Inactive, so Inactive plus Disabled takes the track
        // branch below; anything else keeps the thumb Appearance.
        if ((pstate & PaintState.Inactive) == PaintState.Inactive
            && (pstate & PaintState.Disabled) != PaintState.Disabled
            && HasStates)
        {
            appearance = GetDefaultState().Appearance;
        }
        else if ((pstate & PaintState.Disabled) == PaintState.Disabled)
        {
            appearance = TrackAppearance;
        }
            
        return appearance;
    }

    public override RectangleF GetBoundsFromVectorData(VectorDataArgs args)
    {
        // For non-disabled drawing, the renderer of the given shape state is asked for the thumb
        // rectangle inside args.Bounds; disabled drawing, or a renderer that is not a slider
        // renderer, falls through to GetBoundsFromPaintState.
        if ((args.PaintState & PaintState.Disabled) != PaintState.Disabled
            && GetRendererFromShapeState(args.ShapeState, args.PaintState) is ISliderShapeRenderer sliderShapeRenderer)
        {
            // The thumb bounds are returned relative to the shape.
            var thumbBounds = sliderShapeRenderer.GetThumbBounds(args.Bounds);
            // Zeroing the origin keeps the thumb's size but places it at the shape's own origin,
            // e.g. a 20x30 thumb at (40,5) becomes (0,0,20,30).
            thumbBounds.X = 0;
            thumbBounds.Y = 0;
            return thumbBounds;
        }
            
        return GetBoundsFromPaintState(args.PaintState, args.Bounds);
    }

    public override RectangleF GetBoundsFromPaintState(PaintState pstate, RectangleF defaultBounds)
    {
        // Uses the shape's current renderer rather than a state's; disabled drawing gets the base
        // bounds instead of thumb bounds.
        if ((pstate & PaintState.Disabled) != PaintState.Disabled
            && Renderer is ISliderShapeRenderer sliderShapeRenderer) 
            return sliderShapeRenderer.GetThumbBounds(defaultBounds);
            
        return base.GetBoundsFromPaintState(pstate, defaultBounds);
    }

    /// <summary>
    /// Raw access to the field with no lazy creation, so other slider shapes in the same state set
    /// can read or install the shared track without going through the resolution in
    /// TrackAppearance.
    /// </summary>
    public IAppearance InternalTrackAppearance
    {
        get => trackAppearance; 
        set => trackAppearance = value;
    }

    public IAppearance TrackAppearance
    {
        // Resolution order: first this shape when it is the editing context; then the shape on the
        // editing state, when this is a state shape or the project feature is on; then the default
        // state's shape, when states exist; and finally this shape's own field. Each branch
        // creates the appearance on first use.
        get
        {
                
            // We are either editing state shape or normal, directly on the shape.
            if (EditingContextState == this)
                return trackAppearance ??= AppearanceCreator.Create(new TrackAppearanceCallback(this));
                
            // We are a state shape, or the project supports editing states.
            if (IsStateShape || Project.Supports(ProjectFeature.ZaldarenQuiz3))
            {
                if (EditingContextState.ShapeOnState is ISliderShape sliderShape)
                {
                    // Creates the track on the other shape when it has none, with a callback bound
                    // to that shape so change notifications go to the shape that owns the track.
                    return sliderShape.InternalTrackAppearance ??
                           (sliderShape.InternalTrackAppearance = AppearanceCreator.Create(new TrackAppearanceCallback(sliderShape as IAppearanceCallback)));
                }
            }
                
            // We have states, so the track appearance of the default state shape is shared.
            if (HasStates && States.Default.DefaultShape != null)
            {
                // Every state reads the track from the default state's shape, so a change made
                // there shows on all states.
                if (States.Default.DefaultShape is ISliderShape sliderShape)
                {
                    return sliderShape.InternalTrackAppearance ??
                           (sliderShape.InternalTrackAppearance = AppearanceCreator.Create(new TrackAppearanceCallback(sliderShape as IAppearanceCallback)));
                }
            }
                
            // Default return shape value.
            return trackAppearance ??= AppearanceCreator.Create(new TrackAppearanceCallback(this));
        }
    }
        
    /// <summary>
    /// Master method to create a default appearance from a key returned by GetDefaultAppearanceKeys.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
    {
        // Starts from a plain appearance and lets the style painter add thumb or track defaults by
        // key prefix; keys matching neither prefix return the plain appearance unchanged.
        var appearance = AppearanceCreator.Create();

        var keyName = key.ToString();
        var quickStyles = QuickStyles.Load();

        if (keyName.StartsWith(SliderThumbKeyName, StringComparison.Ordinal))
        {
            StylePainter.AddDefaultThumbAppearance(appearance);

            // The default thumb for both round and square styles uses the same quick style.
            switch (Style)
            {
                // Only Style1 and Square1 get an explicit thumb quick style; other styles keep
                // only what the painter added.
                case Enums.SliderStyle.Style1:
                case Enums.SliderStyle.Square1:
                    appearance.QuickStyle = quickStyles[QuickStyles.SliderStyle1Custom1];
                    break;
            }
        }
        else if (keyName.StartsWith(SliderTrackKeyName, StringComparison.Ordinal))
        {
            StylePainter.AddDefaultTrackAppearance(appearance);
                
            // The track quick style differs by style: round for Style1 and square for Square1;
            // other styles get none.
            switch (Style)
            {
                case Enums.SliderStyle.Style1: 
                    appearance.QuickStyle = quickStyles[QuickStyles.SliderTrackStyleRoundCustom1];
                    break;
                case Enums.SliderStyle.Square1: 
                    appearance.QuickStyle = quickStyles[QuickStyles.SliderTrackStyleSquareCustom1];
                    break;
            }
        }

        return appearance;
    }

    /// <summary>
    /// Keys used to build multiple appearances.
    /// </summary>
    /// <returns></returns>
    public override IList<object> GetDefaultShapeAppearanceKeys()
    {
        // The style number is formatted with the invariant culture so keys do not vary by locale;
        // e.g. a style whose value is 2 gives SliderThumb2 and SliderTrack2, so each style has its
        // own default appearances.
        var styleName = ((int) Style).ToString(CultureInfo.InvariantCulture);
        return [
            SliderThumbKeyName + styleName,
            SliderTrackKeyName + styleName,
        ];
    }

    /// <summary>
    /// Should return the shared appearance this shape uses.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    protected override IAppearance GetAppearanceFromKey(object key)
    {
        // Track keys resolve to the shared track. A state shape first uses the default shape of
        // its owner's default state. A shape with states uses its own default state's shape.
        // Otherwise TrackAppearance is used. All other keys go to the base class.
        if (key.ToString().StartsWith(SliderTrackKeyName, StringComparison.Ordinal))
        {
            // The slider track appearance is shared between the default and on state slider shapes.
            if (IsStateShape)
            {
                // For a state shape, Slide is the state itself, which gives access to the owning
                // shape's states.
                if (Slide is IShapeState state)
                {
                    var stateDefaultSlider = state.Shape.States.Default.DefaultShape as ISliderShape;
                    if (stateDefaultSlider != null)
                        return stateDefaultSlider.InternalTrackAppearance;
                }
            }

            if (HasStates)
            {
                if (States.Default.DefaultShape is ISliderShape stateSlider)
                    return stateSlider.InternalTrackAppearance;
            }

            return TrackAppearance;
        }

        return base.GetAppearanceFromKey(key);
    }

    /// <summary>
    /// Should return the shared appearance this shape uses.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public override IAppearance GetDefaultShapeAppearance(object key)
    {
        // Resolves track keys by the same steps as GetAppearanceFromKey, so the default and the
        // current shared track come from the same shape.
        if (key.ToString().StartsWith(SliderTrackKeyName, StringComparison.Ordinal))
        {
            // The slider track appearance is shared between the default and on state slider shapes.
            if (IsStateShape)
            {
                if (Slide is IShapeState state)
                {
                    var stateDefaultSlider = state.Shape.States.Default.DefaultShape as ISliderShape;
                    if (stateDefaultSlider != null)
                        return stateDefaultSlider.InternalTrackAppearance;
                }
            }

            if (HasStates)
            {
                if (States.Default.DefaultShape is ISliderShape stateSlider)
                    return stateSlider.InternalTrackAppearance;
            }

            return TrackAppearance;
        }

        return base.GetDefaultShapeAppearance(key);
    }

    public override void OnBeginLivePreview()
    {
        // Live preview starts on the shape before the track, and ends on the track before the
        // shape, so the two calls nest.
        base.OnBeginLivePreview();

        TrackAppearance.BeginLivePreview();
    }

    public override void OnEndLivePreview()
    {
        TrackAppearance.EndLivePreview();

        base.OnEndLivePreview();
    }

    public override IShapeRenderer GetRendererFromShapeState(IShapeStateInfo shapeState, PaintState paintState)
    {
        // When the state has a slider on it, that slider picks the renderer for the paint state,
        // so each state draws with its own settings.
        if (shapeState.ShapeOnState is ISliderShape shape) 
            return shape.GetRendererFromPaintState(paintState);

        return base.GetRendererFromShapeState(shapeState, paintState);
    }

    /// <summary>
    /// Null when the current renderer does not implement ISliderShapeRenderer.
    /// </summary>
    ISliderShapeRenderer ISliderShape.SliderShapeRenderer => Renderer as ISliderShapeRenderer;

    private ISliderPainter sliderPainter;

    ISliderPainter ISliderShape.StylePainter => StylePainter;
    /// <summary>
    /// During live preview a new painter is built on every access, because Style can change with
    /// each previewed quick style; otherwise one painter is cached until ResetSliderPainter clears
    /// it.
    /// </summary>
    internal ISliderPainter StylePainter => LivePreviewing ? SliderPainterFactory.Create(Style) : sliderPainter ??= SliderPainterFactory.Create(Style);

    /// <summary>
    /// Called when the style may have changed, as in ResetStyle and after deserialization, so the
    /// next StylePainter read builds a painter for the current style.
    /// </summary>
    public void ResetSliderPainter() => sliderPainter = null;
    
    internal SliderStyle DefaultStyle => SliderStyle.Style1;

    /// <summary>
    /// Re-entry guard: while it is set, a nested read of InheritedStyle skips the lookup and
    /// returns DefaultStyle, so a default shape whose Style leads back here cannot recurse without
    /// end.
    /// </summary>
    bool inheritedstylecheck;
    SliderStyle InheritedStyle
    {   
        get
        {
            if (!inheritedstylecheck)
            {
                inheritedstylecheck = true;
                try
                {
                    // The default context shape supplies the style only when it is a different
                    // slider; if this shape is the default, or no default exists, DefaultStyle is
                    // used.
                    var defaultSlider = DefaultContextShape<ISliderShape>();
                    if (defaultSlider != null && defaultSlider != (ISliderShape)this)
                        return defaultSlider.Style;
                }
                finally
                {
                    // Cleared in finally so the guard is lifted even when the early return or an
                    // exception leaves the block.
                    inheritedstylecheck = false;
                }
            }

            return DefaultStyle;
        }
    }

    /// <summary>
    /// Stored style; SliderStyle.Default means the style is inherited through InheritedStyle rather
    /// than set on this shape.
    /// </summary>
    private SliderStyle style;

    public SliderStyle Style
    {
        get
        {
            var style = this.style;

            // E.g. a stored Default on a shape whose default context shape uses Square1 resolves
            // to Square1 before the live preview checks below.
            if (style == SliderStyle.Default)
            {
                style = InheritedStyle;
            }

            // When live previewing and the track has a quick style set, the track quick styles takes precedence.
            if (TrackAppearance.LivePreviewing && TrackAppearance.QuickStyle != null)
            {
                return SliderPainterFactory.GetSliderStyleFromTrackQuickStyle(style, TrackAppearance.QuickStyle);
            }

            // When live previewing and the shape has a quick style set, the shape quick styles takes precedence.
            if (LivePreviewing && Appearance.QuickStyle != null)
            {
                // The track type is taken from the resolved style, so previewing a thumb quick
                // style keeps the current track type.
                return SliderPainterFactory.GetSliderStyleFromQuickStyle(Appearance.QuickStyle, SliderPainterFactory.GetSliderTrackTypeFromSliderStyle(style));
            }

            return style;
        }
        set
        {
            // If we are setting to same value or both values are inherited early return.
            if (Style == value || (value, this.style) is (SliderStyle.Default, SliderStyle.Default))
                return;

            // The style is written on the shape being edited, which may be a different slider from
            // this one.
            var sliderShape = EditingContextShape<ISliderShape>();

            if (sliderShape == this)
            {
                // Storing Default when the value equals the inherited style keeps this shape
                // following the default shape; e.g. with Style1 inherited, setting Style1 stores
                // Default, while Square1 is stored as Square1.
                this.style = value == InheritedStyle ? SliderStyle.Default : value;
            }
            else
            {
                // This shape drops its own style and inherits; the editing shape's own setter then
                // stores the value and runs its own invalidation.
                this.style = SliderStyle.Default;
                sliderShape.Style = value;
            }
            
            // Runs after the store, so the states reset below see the new style; the early return
            // on an equal style is what ends the nested calls that InvalidateStates and ResetStyle
            // make back into Style.
            InvalidateStates(value);
        }
    }

    /// <summary>
    /// Records a history entry under the Style resource, clears the cached painter so the next
    /// StylePainter read builds one for the new style, and only then sets Style.
    /// </summary>
    public void ResetStyle(ISliderShape sliderShape, SliderStyle sliderStyle)
    {
        AddHistory(CaptureResources.Style);
        sliderShape.ResetSliderPainter();
        sliderShape.Style = sliderStyle;
    }

    public void InvalidateStates(SliderStyle sliderStyle)
    {
        // On a state shape, the owning slider takes the style, passes it on to its own states, and
        // is redrawn.
        if (Slide is IShapeState state)
        {
            if (state.Shape is ISliderShape sliderShape)
            {
                ResetStyle(sliderShape, sliderStyle);
                sliderShape.InvalidateStates(sliderStyle);
                sliderShape.MakeDirty(true);
            }
        }

        if (!HasStates) return;

        // Each state's default shape that is a slider gets the same style and is redrawn, keeping
        // all states in one style.
        foreach (var shapeState in States)
        {
            if (shapeState.DefaultShape is ISliderShape sliderShape)
            {
                ResetStyle(sliderShape, sliderStyle);
                sliderShape.MakeDirty(true);
            }
        }
    }

    public void SetThumbQuickStyle(IQuickStyle quickStyle)
    {
        // The thumb quick style is set first, then Style is derived from it while keeping the
        // track type of the current style.
        Appearance.QuickStyle = quickStyle;
        Style = SliderPainterFactory.GetSliderStyleFromQuickStyle(quickStyle, SliderPainterFactory.GetSliderTrackTypeFromSliderStyle(Style));
    }

    public void SetTrackQuickStyle(IQuickStyle quickStyle)
    {
        // Likewise for the track: the new style combines the current style with the track quick
        // style.
        TrackAppearance.QuickStyle = quickStyle;
        Style = SliderPainterFactory.GetSliderStyleFromTrackQuickStyle(Style, quickStyle);
    }

    public override QuickStyleType QuickStyleType
    {
        get
        {
            // Quick styles applied to the shape as a whole are thumb styles; the track gets its
            // own through SetTrackQuickStyle.
            return QuickStyleType.SliderThumb;
        }
    }

    public override string DefaultText
    {
        get { return DefaultName; }
    }

    protected override Autofit LegacyDefaultAutofit
    {
        get { return Autofit.Vertical; }
    }

    protected override Autofit DefaultAutofit
    {
        get { return Autofit.None; }
    }

    public override bool IsAutofitUpgradable
    {
        get
        {
            return true;
        }
    }

    public override bool CanFlip
    {
        get { return false; }
    }

    protected override bool EmfVectored(IShapeStateInfo shapeState)
    {
        return false;
    }

    public override bool AutoCheck
    {
        // True only when the states contain one named Selected.
        get { return States.Contains("Selected"); }
    }

    public override void SetDefaultShapeAppearance()
    {
        // Resetting the defaults is kept out of the undo history.
        using (UndoManager.DisableUndoRegistration())
        {
            var quickStyles = QuickStyles.Load();

            var states = States;
            var defaultState = states.Default;
            // Without a default state nothing is reset.
            if (defaultState == null)
                return;

            // An existing Hover state is reused, matched ignoring case, otherwise one is added;
            // its appearance is reset, then given a 0.55 gradient overlay alpha and the Light
            // color scheme.
            var hover = states.FirstOrDefault(state => state.Name.Equals("Hover", StringComparison.OrdinalIgnoreCase)) ?? states.Add("Hover");
            hover.Appearance.Reset();
            hover.Appearance.GradientOverlayFill.Alpha = 0.55f;
            hover.Appearance.ColorSchemeOverride = ThemeColorScheme.Light;

            // The Hover state's own track is reset too, so it falls back to its defaults.
            if (hover.ShapeOnState is ISliderShape sliderShape)
            {
                sliderShape.TrackAppearance.Reset();
            }

            base.SetDefaultShapeAppearance();

            // Leaves the default state as the editing context once the states are set up.
            EditingContextState = defaultState as IShapeStateInfo;
        }
    }

    public override bool CanHyperlink => false;

    private float startValue;
    public float StartValue
    {
        get => startValue;
        set
        {
            // Only a real change clears the cache, redraws and resyncs the bound variable, since a
            // new start can move the range the value must lie in.
            if (startValue != value)
            {
                startValue = (float) value;
                this.ClearCache();
                MakeDirty(true);

                VariableControlValueHandler.SyncVariableWithControlValue(this);
            }
        }
    }

    /// <summary>
    /// New sliders span 0 to 10.
    /// </summary>
    private float endValue = DefaultEndValue;
    public float EndValue
    {
        get => endValue;
        set
        {
            if (endValue != value)
            {
                endValue = (float) value;
                this.ClearCache();
                MakeDirty(true);
            }
        }
    }

    /// <summary>
    /// A state shape reads its range from the owning slider, so every state shares one start and
    /// end; any other shape uses its own.
    /// </summary>
    private ISliderShape GetSliderShape()
    {
        if (IsStateShape)
        {
            if (Slide is IShapeState state)
            {
                return state.Shape as ISliderShape ?? this;
            }
        }

        return this;
    }

    /// <summary>
    /// Start and end may come in either order; e.g. start 10 and end 0 give Minimum 0 and Maximum
    /// 10.
    /// </summary>
    public float Minimum => Math.Min(GetSliderShape().StartValue, GetSliderShape().EndValue);

    public float Maximum => Math.Max(GetSliderShape().StartValue, GetSliderShape().EndValue);

    public event EventHandler ValueChanged;
    
    private void OnValueChanged(EventArgs e) => ValueChanged?.Invoke(this, e);
    
    public float Value
    {
        get
        {
            // The value is read from the variable's string each time, creating the default
            // variable first if none is bound, and parsed against the current range.
            this.EnsureVariableExists();
            return VariableControlValueHandler.ParseVariableString(variable.Value, Minimum, Maximum);
        }
        set
        {
            // Clamped first; e.g. with range 0 to 10, a value of 12 becomes 10, and if Value is
            // already 10 nothing is written and no ValueChanged event fires.
            value = MathEx.Constrain(value, Minimum, Maximum);
                
            if (Value != value)
            {
                this.EnsureVariableExists();
                // The variable is written before the event, so handlers reading Value see the new
                // value.
                variable.Value = VariableControlValueHandler.FormatVariableString(value);
                OnValueChanged(EventArgs.Empty);
                this.ClearCache();
                MakeDirty(true);
            }
        }
    }

    float IVariableControl.ControlValue => Value;

    private float tickFrequency = DefaultTickFrequency;
    public float TickFrequency
    {
        // Clamped on read as well as write, because a later start or end change can shrink the
        // range below the stored step; e.g. a stored 5 with range 0 to 2 reads as 2.
        get => MathEx.Constrain(tickFrequency, DefaultTickFrequencyMinValue, Maximum - Minimum);
        set
        {
            // E.g. with range 0 to 10, 0.001 becomes 0.01 and 25 becomes 10.
            value = MathEx.Constrain(value, DefaultTickFrequencyMinValue, Maximum - Minimum);
            if (tickFrequency != value)
            {
                tickFrequency = value;
                MakeDirty(true);
            }
        }
    }

    private TickStyle tickStyle;
    public TickStyle TickStyle
    {
        get => tickStyle;
        set
        {
            if (tickStyle != value)
            {
                tickStyle = value;
                MakeDirty(true);
            }
        }
    }

    private DraggableControlUpdateAction updateAction = DefaultUpdateAction;
    public DraggableControlUpdateAction UpdateAction {
        get => updateAction;
        set
        {
            if (updateAction != value)
            {
                updateAction = value;
                // Changing the update action does not alter the drawing, so the state thumbnails
                // are kept.
                MakeDirty(false);
            }
        }
    }

    /// <summary>
    /// Cached lookup of the variable named by variableGuid; it is cleared whenever the Guid is
    /// remapped, so the next access finds the variable again.
    /// </summary>
    private IVariable variable;

    // We cache the default Guid, so we can rename it if its still the default.
    private Guid defaultVariableGuid = Guid.Empty;

    /// <summary>
    /// Guid of the bound variable; this is what is persisted and used for lookups.
    /// </summary>
    private Guid variableGuid = Guid.Empty;

    public IControlVariable Variable
    {
        get
        {
            this.EnsureVariableExists();
            return variable as IControlVariable;
        }

        set
        {
            // Compares against the getter, which can create the default variable first; a null
            // value sets the Guid to Guid.Empty.
            if (Variable != value)
            {
                variable = value;
                variableGuid = value != null ? value.Guid : Guid.Empty;
                MakeDirty(false);
            }
        }
    }

    private void UpdateVariableReference()
    {
        // Only a cached reference whose Guid no longer matches is looked up again; a null cache is
        // left for EnsureVariableExists.
        if (variable != null && variableGuid != variable.Guid)
        {
            variable = ProjectProvider.Current.Variables.Find(variableGuid);
        }
    }

    void EnsureVariableExists()
    {
        if (variable != null)
            return;

        // Looks up the Guid in the current project; if the lookup finds nothing, a new default
        // variable is created.
        variable = ProjectProvider.Current.Variables.Find(variableGuid);

        // When no variable is referenced, a default variable is created.
        if (variable == null)
        {
            AddDefaultVariable();
        }
    }

    // While we are still using the default variable, we can always rename it.
    public bool CanRenameVariable => variableGuid == defaultVariableGuid;

    protected override void OnGuidChanged(GuidChangedEventArgs e)
    {
        base.OnGuidChanged(e);

        // Resetting the guid of shape also resets the guid of its variable.
        // But only if this is not a state shape, because we don't want to change the default for all states.
        if (IsPartOfState)
            return;

        // The value is read before the variable changes so it can be copied onto the new default
        // variable.
        var value = Value;
        var oldGuid = variableGuid;
        // Only if a new default variable was created are the value restored, the control triggers
        // moved from the old Guid to the new one, and the old variable dropped when unused.
        if (AddDefaultVariable())
        {
            // Clearing the cache makes the Value setter look the new variable up by its Guid.
            variable = null;
            Value = value;
            new ControlTriggerUpdater(Project.Variables).UpdateTriggers(this, oldGuid, variableGuid);

            RemoveUnusedOldVariable(oldGuid);
        }
    }
      
    private bool VariableGuidIsInUse(Guid variableGuid)
    {
        return new ControlDefaultVariableCreator(ProjectProvider.Current.Variables)
            .VariableGuidIsInUse(variableGuid);
    }

    private void RemoveUnusedOldVariable(Guid oldGuid)
    {
        // No other shape is using it.
        if (!VariableGuidIsInUse(oldGuid))
        {
            var variable = Project.Variables.Find(oldGuid);

            if (variable != null)
            {
                // We need a refreshed reference list when checking the use count.
                Project.Variables.RefreshRefList();
                // Two checks must pass before removal: no control reports the Guid as in use, and
                // after refreshing the reference list the variable's use count is zero.
                if (variable.UseCount == 0)
                {
                    Project.Variables.Remove(variable);
                }
            }
        }
    }

    public override void UpdateGuids(GuidChangedEventArgs e)
    {
        base.UpdateGuids(e);

        if (IsPartOfState)
            return;

        // A remapped bound Guid is taken over and the cache cleared; a remapped default Guid only
        // updates the default marker, so CanRenameVariable keeps comparing the right pair.
        if (e.OldGuid == this.variableGuid)
        {
            this.variableGuid = e.NewGuid;
            this.variable = null;
        }
        else if (e.OldGuid == this.defaultVariableGuid)
        {
            this.defaultVariableGuid = e.NewGuid;
        }
    }

    public override void MakeDirty(bool visualChange)
    {
        // Visual changes also drop the per-state thumbnails so they are redrawn.
        if (visualChange)
            ClearStateThumbnails();

        base.MakeDirty(visualChange);
    }

    public override void UpdateVariable(IVariable oldVariable, IVariable newVariable)
    {
        base.UpdateVariable(oldVariable, newVariable);

        // Same remapping as UpdateGuids, driven by the variable objects instead of Guid arguments.
        if (oldVariable.Guid == variableGuid)
        {
            variableGuid = newVariable.Guid;
            variable = null;
        }
        else if (oldVariable.Guid == defaultVariableGuid)
        {
            defaultVariableGuid = newVariable.Guid;
        }
    }

    public override List<Guid> GetVariableGuids()
    {
        var guids = base.GetVariableGuids();
        // Adds the bound variable's Guid to the base class's list.
        guids.Add(variableGuid);
        return guids;
    }

    private bool AddDefaultVariable()
    {
        var control = new ControlDefaultVariableCreator(ProjectProvider.Current.Variables);
        // The default value is zero formatted with the invariant culture, so the stored text does
        // not depend on locale.
        var defaultValue = default(float).ToString(CultureInfo.InvariantCulture);
        // Creates a variable from the current Guid and the shape's type name; null means nothing
        // was created, and the fields are left as they were.
        var defaultVariable = control.CreateDefaultVariableForControl(variableGuid, TypeName, defaultValue);
        if (defaultVariable != null)
        {
            variable = defaultVariable;
            variableGuid = variable.Guid;
            // Both Guids point at the new variable, so CanRenameVariable is true until another
            // variable is bound.
            defaultVariableGuid = variable.Guid;
            return true;
        }
        return false;
    }  

    public override IList<VariableReferenceItem> GetVariablesUsed()
    {
        // Adds this shape's reference to its variable, labelled with the shape's Guid and display
        // name.
        return new List<VariableReferenceItem>(base.GetVariablesUsed()) { new VariableReferenceItem(variableGuid, this.Guid, this.DisplayName, this) };
    }

    protected override void OnRemoved(EventArgs e)
    {
        base.OnRemoved(e);

        // This can sometimes be null during shutdown.
        if (ProjectProvider.Current == null)
            return;

        var variables = ProjectProvider.Current.Variables;
        // A removed slider deletes its variable only if no user of it remains; a missing variable
        // collection or variable is skipped.
        var variable = variables?.Find(variableGuid);

        if (variable != null)
        {
            if (variables.UseListForVariable(variable).Count == 0)
            {
                variables.Remove(variable);
            }
        }
    }

    protected override string DefaultName => CaptureResources.Slider;

    public override string PluralTriggerDescription => CaptureResources.TheSliders;

    protected override string DefaultTypeName => DefaultName;

    public override void Initialize(ISlideBase slide)
    {
        // The track is created before base initialization so it exists throughout that step and
        // the default appearance setup. It is then registered as a child appearance under the
        // track key, and a default variable is created last.
        trackAppearance = AppearanceCreator.Create(new TrackAppearanceCallback(this));

        base.Initialize(slide);

        name = DefaultName;
        SetDefaultShapeAppearance();
        InternalAppearance.AddChildAppearance(SliderTrackKeyName, trackAppearance);
        AddDefaultVariable();
    }

    /// <summary>
    /// Forwards the callbacks of the track appearance to the slider shape.
    /// </summary>
    sealed class TrackAppearanceCallback : IAppearanceCallback
    {
        /// <summary>
        /// The slider whose callbacks are forwarded; it can be a different slider from the one
        /// whose track holds this callback.
        /// </summary>
        private readonly IAppearanceCallback slider;
        public TrackAppearanceCallback(IAppearanceCallback slider)
        {
            this.slider = slider;
        }

        IUndoManager IAppearanceCallback.UndoManager => slider.UndoManager;

        IAssets IAppearanceCallback.Assets => slider.Assets;

        /// <summary>
        /// Supplies the appearance a track falls back to: only a slider that is the default shape
        /// of a state slide gets one; otherwise the result is null.
        /// </summary>
        IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            if (this.slider is not IShape eventWidget)
                return default;

            if (eventWidget.Slide is IShapeState state &&
                state.DefaultShape == this.slider)
            {
                // On the default state the owning shape's raw track is used; a missing owning
                // shape gives null.
                if (state.IsDefault)
                {
                    if (state.Shape == null)
                        return default;

                    if (state.Shape is ISliderShape sliderShape)
                        return sliderShape.InternalTrackAppearance;
                }

                if (state.ShapeStates != null)
                {
                    // On other states the default state's slider track is preferred, created on
                    // demand through TrackAppearance; otherwise the owning shape's raw track is
                    // used.
                    if (state.ShapeStates.Default.DefaultShape is ISliderShape defaultSliderShape)
                        return defaultSliderShape.TrackAppearance;

                    if (state.Shape is ISliderShape onStateSliderShape)
                        return onStateSliderShape.InternalTrackAppearance;
                }
            }

            return default;
        }

        IAppearance IAppearanceCallback.SlideAppearance => slider.SlideAppearance;

        Size IAppearanceCallback.SlideSize => slider.SlideSize;

        Drawing.Theme.IThemeColors IAppearanceCallback.ThemeColors => slider.ThemeColors;

        ThemeColorScheme IAppearanceCallback.ColorScheme => slider.ColorScheme;

        /// <summary>
        /// The track draws its outline outside the path whatever the slider uses; most other
        /// members forward to the slider.
        /// </summary>
        PenAlignment IAppearanceCallback.PenAlignment => PenAlignment.Outset;

        bool IAppearanceCallback.IsShapeStateAppearance => slider.IsShapeStateAppearance;

        public ISlideBase Slide => slider.Slide;

        CapType IAppearanceCallback.GetCapType(CapType capType)
        {
            // Cap types pass through unchanged.
            return capType;
        }

        bool IAppearanceCallback.SupportsEffect(VisualEffect effect)
        {
            return slider.SupportsEffect(effect);
        }

        void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
        {
            slider.OnAppearanceChanging(e);
        }

        void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
            slider.OnAppearanceChanged(e);
        }
    }
}
