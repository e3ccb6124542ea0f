/*
 * Keeps SliderStyle3's pill thumb and three dots, but makes the thumb 1.4 times the track height
 * (0.49 instead of 0.35) and gives it a soft shadow below.
 */
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Controls
{
    class SliderStyle4 : SliderStyle3
    {
        public override float DefaultTrackHeight => 0.35f;
        public override float DefaultThumbHeight => DefaultTrackHeight * 1.4f;

        public override void AddDefaultThumbAppearance(IAppearance appearance)
        {
            // The base defaults are applied first, so these shadow values replace any the base
            // sets.
            base.AddDefaultThumbAppearance(appearance);

            appearance.Shadow.Preset = ShadowPreset.OffsetBottom;
            appearance.Shadow.Distance = 1f;
            appearance.Shadow.Blur = 3f;
        }
    }
}
