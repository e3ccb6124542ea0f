/*
 * Supplies the track appearance for one shape state of a slider. With no adornment, it reads the
 * slider's own track appearance on each access. With an adornment, it builds a separate appearance
 * once in the constructor, passing itself as the appearance callback. As that callback, it
 * forwards most queries to the slide-level shape's callback, answers default-appearance requests
 * itself, and ignores change notifications.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using Zaldaren.Undo;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal sealed class SliderTrackState : IAppearanceCallback
    {
        private readonly IAppearance appearance;

        public IShapeStateInfo ShapeState { get; private set; }

        public ShapeStateAdornment Adornment { get; private set; }

        public IAppearance Appearance
        {
            get
            {
                // When ShapeOnState is an ISliderShape, its TrackAppearance is used. Otherwise
                // ShapeOnSlide must be an ISliderShape, because the as-cast gives null and reading
                // InternalTrackAppearance would throw NullReferenceException.
                if (this.Adornment == ShapeStateAdornment.None)
                {
                    // return slider shape track appearance
                    return this.ShapeState.ShapeOnState is ISliderShape shape
                        ? shape.TrackAppearance
                        : (this.ShapeState.ShapeOnSlide as ISliderShape).InternalTrackAppearance;
                }

                return this.appearance;
            }
        }

        /// <summary>
        /// Every forwarded callback member goes through this cast. If ShapeOnSlide does not
        /// implement IAppearanceCallback, the cast gives null and those members throw
        /// NullReferenceException.
        /// </summary>
        private IAppearanceCallback ParentCallback => ShapeState.ShapeOnSlide as IAppearanceCallback;

        private IAppearance GetSliderStateTrackAppearance(IShapeStateInfo shapeState)
        {
            return shapeState.ShapeOnState is ISliderShape shape
                ? shape.TrackAppearance
                : (shapeState.ShapeOnSlide as ISliderShape).InternalTrackAppearance;
        }

        public SliderTrackState(IShapeStateInfo shapeState, ShapeStateAdornment adornment)
        {
            this.ShapeState = shapeState;
            this.Adornment = adornment;

            // Without an adornment, the readonly field stays null; the Appearance getter never
            // reads it in that case.
            if (this.Adornment == ShapeStateAdornment.None)
            {
                return;
            }

            // pass the callback as the first parameter. this lets
            // you intercept appearance callback methods pertaining
            // to the appearance being built.
            var builder = new ShapeStateAdornmentAppearanceBuilder(this, GetSliderStateTrackAppearance);
            this.appearance = builder.BuildShapeStateAdornmentAppearance(shapeState, adornment);
        }

        IUndoManager IAppearanceCallback.UndoManager => ParentCallback.UndoManager;

        IAssets IAppearanceCallback.Assets => ParentCallback.Assets;
        
        IAppearance IAppearanceCallback.GetDefaultAppearance(IAppearance sender, AppearanceDefault prop)
        {
            // An adornment appearance on the sender takes precedence. Otherwise the slider's track
            // appearance is the default, whatever property was requested.
            if (sender.AdornmentAppearance != null)
            {
                return sender.AdornmentAppearance;
            }

            return GetSliderStateTrackAppearance(ShapeState);
        }
        
        IAppearance IAppearanceCallback.SlideAppearance => ParentCallback.SlideAppearance;

        Size IAppearanceCallback.SlideSize => ParentCallback.SlideSize;
        
        IThemeColors IAppearanceCallback.ThemeColors => ParentCallback.ThemeColors;
        
        bool IAppearanceCallback.SupportsEffect(VisualEffect effect) => ParentCallback.SupportsEffect(effect);
        
        ThemeColorScheme IAppearanceCallback.ColorScheme => ParentCallback.ColorScheme;

        PenAlignment IAppearanceCallback.PenAlignment => ParentCallback.PenAlignment;

        bool IAppearanceCallback.IsShapeStateAppearance => ParentCallback.IsShapeStateAppearance;
        public ISlideBase Slide => ParentCallback.Slide;

        CapType IAppearanceCallback.GetCapType(CapType capType) => ParentCallback.GetCapType(capType);
        
        /// <summary>
        /// Change notifications stop here and are not passed to the parent callback.
        /// </summary>
        void IAppearanceCallback.OnAppearanceChanging(AppearanceChangeEventArgs e)
        {
        }

        void IAppearanceCallback.OnAppearanceChanged(AppearanceChangeEventArgs e)
        {
        }
    }
}
