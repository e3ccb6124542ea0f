/*
 * An in-ribbon gallery of shape insert buttons that mirrors the shapes popup. It creates the popup
 * first, then adds a new Insert button with the same command for each shape button in the popup's
 * gallery, skipping entries of any other kind.
 */
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    /// <summary>
    /// ShapesGallery class.
    /// </summary>
    /// <seealso cref="Zaldaren.Windows.Forms.Ribbon.RibbonGallery" />
    public sealed class ShapesGallery : RibbonGallery
    {
        private void InitializeComponent()
        {
            Stretch = true;
            ViewportSize = new System.Drawing.Size(123, 60);

            PopupWidget = new ShapesRibbonPopup(ShapeButtonAction.Insert);
            LoadShapes();
        }

        /// <summary>
        /// Needs PopupWidget to be a ShapesRibbonPopup already, as InitializeComponent sets it just
        /// before this call.
        /// </summary>
        private void LoadShapes()
        {
            foreach (var item in (PopupWidget as ShapesRibbonPopup).Gallery.Items)
            {
                ShapeGalleryButton button = item as ShapeGalleryButton;
                if (button != null)
                {
                    this.Items.Add(new ShapeGalleryButton(button.Command, ShapeButtonAction.Insert));
                }
            }
        }

        public void UpdateSelection()
        {
        }

        public ShapesGallery()
        {
            InitializeComponent();
        }
    }
}
