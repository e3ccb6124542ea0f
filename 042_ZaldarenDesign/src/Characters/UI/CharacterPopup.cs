/*
 * Ribbon popup that hosts one gallery provider's gallery as its only, resizable item and refills
 * that gallery each time the popup is about to open. The popup owns the provider and disposes it
 * with itself.
 */
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Ribbon;

using System.ComponentModel;

namespace Zaldaren.Design.Characters.UI
{
    [ToolboxItem(false)]
    internal sealed class CharacterPopup<T> : RibbonPopup
        where T : ICharacterConfiguration
    {
        #region Fields

        private readonly ICharacterGalleryProvider<T> galleryProvider;

        #endregion

        #region Initialization

        internal CharacterPopup(ICharacterGalleryProvider<T> galleryProvider)
        {
            this.galleryProvider = galleryProvider;
            Items.Add(galleryProvider.Gallery);
            ResizableGallery = galleryProvider.Gallery;
            ResizeType = PopupResizeType.BothDirections;
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
                return;

            this.galleryProvider.Dispose();
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs beforePopupEventArgs)
        {
            base.OnBeforePopup(beforePopupEventArgs);
            // Runs after the base handler, so the gallery is brought up to date before it is
            // shown.
            this.galleryProvider.PopulateGallery();
        }

        #endregion
    }
}
