using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands
{
    /// <summary>
    /// Fills the gallery once, lazily, the first time the popup opens.
    /// </summary>
    abstract class ThreeSixtyDegreeMediaRibbonGalleryPopup : RibbonPopup
    {
        protected RibbonPopupGallery gallery;
        private bool _galleryPopulated;
        
        protected Zaldaren.Design.ThreeSixtyDegreeMedia.ThreeSixtyDegreeMediaEditor Editor =>
            Design.Commands.BaseCommand.SlideView?.ThreeSixtyDegreeMediaEditor;

        internal ThreeSixtyDegreeMediaRibbonGalleryPopup()
        {
            HideAnimation = PopupAnimation.Slide;

            gallery = new RibbonPopupGallery();

            Items.Add(gallery);
            ResizeType = PopupResizeType.Horizontal;
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            // Population runs before the popup shows, so items are present on first display.
            PopulateGallery();
        }

        private void PopulateGallery()
        {
            // Later openings reuse the items added the first time.
            if (_galleryPopulated)
            {
                return;
            }

            AddItemsToGallery();
            // Set only after the add succeeds, so a throw from AddItemsToGallery leads to another
            // try on the next opening.
            _galleryPopulated = true;
        }

        protected abstract void AddItemsToGallery();
    }
}
