/*
 * Declares a disposable wrapper over a ribbon popup gallery that adds and clears buttons, counts
 * items, sets the viewport size and has a write-only Visible property.
 */
using System;
using System.Drawing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Characters.UI
{
    internal interface IRibbonPopupGalleryWrapper
        : IDisposable
    {
        int ItemCount { get; }
        bool Visible { set; }
        RibbonPopupGallery Gallery { get; }
        void SetViewportSize(Size viewportSize);
        void AddItem(ICharacterGalleryButton button);
        void ClearItems();
    }
}
