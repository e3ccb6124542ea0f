/*
 * Declares a video preview that can be observed as a stream of URIs and shown for a URI. It has an
 * enabled flag and a closed event.
 */
using System;
namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    public interface IVideoPreview : IObservable<Uri>
    {
        event EventHandler PreviewClosed;

        bool Enabled { get; }

        void Show(Uri uri);
    }
}
