/*
 * Gallery contracts whose items must be GalleryButtons. A context fills a gallery through
 * CreateItems, which receives the load reason and whether the gallery is empty, and reports the
 * selected item's Guid. The gallery can clear, add headings and items, size its view port and
 * report a selected item.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Ribbon.Items;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public interface IGalleryContext<T> where T : GalleryButton
    {
        Guid SelectedItemId { get; }
        bool CreateItems(IGallery<T> gallery, GalleryLoadReason reason, bool isEmpty);
    }

    public interface IGalleryEvents<T> where T : GalleryButton
    {
        void NotifyItemSelected(T item);
    }
    public interface IGallery<T> : IGalleryEvents<T> where T : GalleryButton
    {
        void ClearItems();
        void AddHeading(string heading);
        void AddItem(T item);
        void SetViewPortSize();
    }
}
