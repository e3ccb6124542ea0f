/*
 * Draws master slides as rows of an owner-drawn combo box, each with a small thumbnail fetched
 * asynchronously next to the master's name. On each paint, OnDrawItem hands the row to its item.
 * The item's DrawItem asks GetThumbnail for the current image. GetThumbnail starts a request when
 * the master is an IThumbnailFactory and returns whatever thumbnail it already holds, possibly
 * none. The factory later calls GetThumbnailCallback, which swaps in the new thumbnail under the
 * item's lock and calls the combo box's Redraw; Redraw moves to the UI thread and refreshes the
 * items so they are painted again. The combo box disposes the items when they are cleared or when
 * the control is disposed.
 */
using System;
using System.Linq;
using Zaldaren.Windows.Forms.Metro;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Drawing;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Forms.SidePanels
{
    internal sealed class FeedbackMasterComboBox : MetroComboBox
    {
        /// <summary>
        /// Disposes each item before the list is emptied, so clearing also cancels pending
        /// thumbnail requests and releases thumbnails.
        /// </summary>
        public override void ClearItems()
        {
            DisposeItems();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to paint, and indexes past the end are skipped
            // too; nothing is drawn in either case.
            if (e.Index == -1 || e.Index >= Items.Count)
            {
                return;
            }

            // Items of any other type are not drawn.
            var item = Items[e.Index] as FeedbackMasterComoBoxItem;

            if (item != null)
            {
                item.DrawItem(e);
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Items are disposed after the base control, and only when disposing is true; on a
            // finalizer pass they are left as they are.
            base.Dispose(disposing);

            if (disposing)
            {
                DisposeItems();
            }
        }

        private void DisposeItems()
        {
            foreach (var item in Items)
            {
                var mci = item as FeedbackMasterComoBoxItem;
                if (mci != null)
                {
                    mci.Dispose();
                }
            }
            Items.Clear();

        }

        /// <summary>
        /// The thumbnail callback may arrive on a worker thread, so the call is repeated on the UI
        /// thread with Invoke, which waits until RefreshItems has run there.
        /// </summary>
        public void Redraw()
        {
            if (InvokeRequired)
            {
                Invoke(new RedrawHandler(this.Redraw), null);
            }
            else
            {
                RefreshItems();
            }
        }

        public delegate void RedrawHandler();
    }

    internal sealed class FeedbackMasterComoBoxItem : IDisposable
    {
        private readonly IMasterSlide master;
        private readonly FeedbackMasterComboBox owner;

        private Image cashedthumbnail;

        private IAsyncResult _result;
        private IThumbnail _thumb;
        private IThumbnail _staleThumb;
        /// <summary>
        /// Holds the boxed size of the latest request, which GetThumbnailCallback compares results
        /// against; Dispose sets it to null, which stops later redraws.
        /// </summary>
        private object asyncstate;
        /// <summary>
        /// One identifier per item, passed with every thumbnail request it makes.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();

        public FeedbackMasterComoBoxItem(IMasterSlide master, FeedbackMasterComboBox owner)
        {
            this.master = master;
            this.owner = owner;

            this.master.ThumbnailChanged += (new EventHandler(master_ThumbnailChanged));
        }

        private void master_ThumbnailChanged(object sender, EventArgs e)
        {
        }

        public void DrawItem(DrawItemEventArgs e)
        {
            const int imageSize = 16;

            var image = GetThumbnail(imageSize);
            var text = master.Name;

            // The row reserves a 16 x 16 box before any thumbnail exists; once one does,
            // ShrinkRectangleToFit fits the image's size into that box and the result replaces the
            // box.
            var optimalSize = new Size(imageSize, imageSize);

            int spacing = 1, thumbSpacing = 3;

            if (image != null)
            {
                optimalSize = DrawingHelper.ShrinkRectangleToFit(new Rectangle(new Point(0, 0), image.Size)
                    , new Rectangle(new Point(0, 0), optimalSize)).Size;
            }

            // Example: with a 16 x 16 thumbnail the image spans x 3 to 19 at y 1, and in a 200 px
            // wide row the text starts at x 20, is 180 px wide and covers the row's full height.
            var thumbbounds = new Rectangle
                (
                    new Point(thumbSpacing, spacing)
                , optimalSize);
            var textbounds = new Rectangle(
                thumbbounds.Right + spacing
                , 0
                , e.Bounds.Width - thumbbounds.Right - spacing
                , e.Bounds.Height);

            Painter.DrawComboBoxItem(e.Graphics
                , text
                , owner.Font
                , e.Bounds
                , image
                , e.State
                , thumbbounds
                , textbounds);

        }

        public IMasterSlide MasterSlide
        {
            get { return master; }
        }

        private Image GetThumbnail(int maxSize)
        {

            #region Cache Update

            // GetThumbnailCallback and Dispose take the same lock, so the pending request, the
            // current thumbnail and the stale one change together.
            lock (this)
            {
                // A replaced thumbnail is released here, once the previous draw has finished with it.
                _staleThumb?.Dispose();
                _staleThumb = null;

                // A new request is made when there is no usable thumbnail or it was made at another
                // size, unless a request for this size is pending, or when a pending request asked
                // for another size.
                if ((_result == null || (int)_result.AsyncState != maxSize) && (_thumb == null || !_thumb.IsValid || _thumb.PreferredSize != maxSize || _result != null))
                {

                    IThumbnailFactory factory = this.master as IThumbnailFactory;

                    if (factory != null)
                    {
                        if (_result != null)
                        {
                            // A pending request for another size is cancelled before the new one
                            // replaces it in _result.
                            factory.Cancel(_result);
                        }
                        if (maxSize > 0)
                        {
                            asyncstate = maxSize;
                            // AsyncState carries the requested size, which the check above casts
                            // back to int.
                            _result = factory.BeginGetThumbnail(GetThumbnailCallback, maxSize, asyncstate, thumbnailid);
                        }
                    }
                }

                if (_thumb != null)
                {
                    // The current thumbnail is returned even while a newer request is pending, so
                    // the row keeps its old image until the callback swaps in the new one; null
                    // means nothing has arrived yet.
                    return _thumb.Image;
                }
            }

            #endregion

            return null;
        }

        private void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            var factory = this.master as IThumbnailFactory;

            if (factory != null)
            {
                // The result is ended before the state check, so a result for an outdated request
                // is still collected and then disposed below.
                var newThumb = factory.EndGetThumbnail(asyncResult);

                if (ThumbnailFactory.StateIsEqual(asyncResult.AsyncState, this.asyncstate))
                {
                    lock (this)
                    {
                        // The old thumbnail may still be drawn outside the lock, so it is kept until
                        // the next read.
                        _staleThumb?.Dispose();
                        _staleThumb = _thumb;
                        _thumb = newThumb;
                        if (cashedthumbnail != null)
                        {
                            cashedthumbnail.Dispose();
                            cashedthumbnail = null;
                        }
                        _result = null;
                    }

                }
                else
                {
                    newThumb.Dispose();
                }
            }
            // The combo box is redrawn even for a discarded result, unless the item has been
            // disposed; the repaint then draws from the cached thumbnail.
            if (this.asyncstate == null)
            {
                return;
            }
            // Redraw is called after the lock is released; because Invoke waits for the UI thread,
            // holding the lock here could block a paint that is waiting in GetThumbnail.
            owner.Redraw();
        }

        public void Dispose()
        {
            // The handler is removed through a new delegate, which works because delegates for the
            // same target and method compare equal.
            this.master.ThumbnailChanged -= (new EventHandler(master_ThumbnailChanged));
            // Under the lock, the pending request is cancelled and asyncstate is cleared, so a
            // callback that arrives after this point returns without calling Redraw.
            lock (this)
            {
                var factory = this.master as IThumbnailFactory;
                if (_result != null && factory != null)
                {
                    factory.Cancel(_result);
                }
                _result = null;
                asyncstate = null;
            }
            if (_thumb != null)
            {
                _thumb.Dispose();
                _thumb = null;
            }
            _staleThumb?.Dispose();
            _staleThumb = null;
        }
    }
}
