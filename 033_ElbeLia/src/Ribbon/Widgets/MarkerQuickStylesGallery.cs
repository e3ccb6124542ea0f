/*
 * Marker quick-style gallery that keeps its button previews in step with the marker pictogram. On
 * each formatter context update it pushes a changed pictogram to every button and caches it.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MarkerQuickStylesGallery : QuickStylesGallery 
    {
        private Zaldaren.Enums.Pictogram markerpictogram;

        protected override void InitializeComponent()
        {
            base.InitializeComponent();

            FormatterContext.UpdateContext += FormatterContext_UpdateContext;
        }

        private void FormatterContext_UpdateContext(object sender, UpdateContextEventArgs e)
        {
            var pictogram = FormatterContext.MarkerPictogram;

            // None is ignored, so the buttons keep the last real pictogram. The cached value stops
            // unchanged pictograms from being pushed again.
            if (pictogram != markerpictogram && pictogram != Zaldaren.Enums.Pictogram.None)
            {
                foreach (MarkerStyleGalleryButton button in Items)
                {
                    button.Pictogram = pictogram;
                }

                this.markerpictogram = pictogram;
            }
        }

        public MarkerQuickStylesGallery() : base(typeof (MarkerStyleGalleryButton)) {}
    }
}
