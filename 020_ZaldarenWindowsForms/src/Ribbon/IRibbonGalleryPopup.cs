/*
 * Ribbon popup that is disposable and exposes its popup gallery.
 */
using System;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public interface IRibbonGalleryPopup : IRibbonPopup, IDisposable
    {
        RibbonPopupGallery Gallery { get; }
    }
}
