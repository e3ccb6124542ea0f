/*
 * Lets views subscribe to the URIs of videos to preview, and passes each Show call on to them only
 * while the query has Video selected. Any update of the query raises PreviewClosed, so an open
 * preview is told to close whenever the query changes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    internal sealed class VideoPreview : IVideoPreview
    {
        private readonly IStockMediaQuery stockMediaQuery;

        public event EventHandler PreviewClosed;
        public bool Enabled => stockMediaQuery.Selected == ThreeSixty.Model.StockMediaType.Video;
        private IList<IObserver<Uri>> Observers { get; }

        public VideoPreview(IStockMediaQuery stockMediaQuery)
        {
            this.stockMediaQuery = stockMediaQuery;
            Observers = new List<IObserver<Uri>>();
            this.stockMediaQuery.Updated += (sender, args) =>
            {
                NotifyClosePreview();
            };
        }

        public IDisposable Subscribe(IObserver<Uri> observer)
        {
            // Subscribing the same observer again keeps a single entry, so disposing any of its
            // tokens removes it.
            if (!Observers.Contains(observer))
            {
                Observers.Add(observer);
            }

            return Disposable.Create(() =>
            {
                // Disposing the same token twice, or after another token has already removed the
                // observer, does nothing.
                if (!Observers.Contains(observer))
                {
                    return;
                }

                Observers.Remove(observer);
            });
        }

        public void Show(Uri uri)
        {
            // With any other type selected the URI is dropped, not queued.
            if (!Enabled)
            {
                return;
            }

            // Iterates a snapshot of the list, so an observer may subscribe or unsubscribe inside
            // OnNext.
            foreach (var observer in new List<IObserver<Uri>>(Observers))
            {
                observer.OnNext(uri);
            }
        }

        private void NotifyClosePreview()
        {
            OnClosePreview(EventArgs.Empty);
        }

        private void OnClosePreview(EventArgs args)
        {
            PreviewClosed?.Invoke(this, args);
        }
    }
}
