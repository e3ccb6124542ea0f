/*
 * Adapter that exposes a RibbonPopupGallery through IRibbonPopupGalleryWrapper and owns it, so
 * disposing the wrapper disposes the gallery.
 */
using System.Drawing;

namespace Zaldaren.Design.Characters.UI;
using Windows.Forms.Ribbon;

internal sealed class RibbonPopupGalleryWrapper(RibbonPopupGallery gallery) : DisposableBase, IRibbonPopupGalleryWrapper
{
    public bool Visible
    {
        set => gallery.Visible = value;
    }

    public RibbonPopupGallery Gallery => gallery;

    public int ItemCount => gallery.Items.Count;

    protected override void DisposeManagedResources() => gallery.Dispose();
    protected override void DisposeUnmanagedResources()
    {
    }

    public void SetViewportSize(Size viewportSize) => gallery.ViewportSize = viewportSize;

    /// <summary>
    /// Only RibbonGalleryButton instances can be added. Any other ICharacterGalleryButton throws
    /// InvalidCastException here.
    /// </summary>
    public void AddItem(ICharacterGalleryButton button) => gallery.Items.Add((RibbonGalleryButton)button);

    public void ClearItems() => gallery.Items.Clear();
}
