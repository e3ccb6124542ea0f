/*
 * Slider-thumb quick-style gallery whose buttons follow the current slider track type. On each
 * formatter context update, a changed SliderTrackType is pushed to every button and then cached.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Shapes.Controls;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class SliderQuickStylesGallery : QuickStylesGallery 
    {
        private SliderTrackType? trackType;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            FormatterContext.UpdateContext += FormatterContext_UpdateContext;
        }

        private void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e)
        {
            var tt = (exFormatterContext.SliderTrackType);    

            // trackType starts null, so the first update that has a track type always reaches the
            // buttons.
            if (tt != trackType) {
                foreach (SliderThumbStyleGalleryButton item in Items)
                {
                    item.TrackType = tt;
                }

                this.trackType = tt;
            }
        }

        public SliderQuickStylesGallery() : base(typeof (SliderThumbStyleGalleryButton), 6, (QuickStyleType.SliderThumb)) {}
    }
}
