/*
 * Shows one slide as a grid row made of its display name and a cached thumbnail that is fetched
 * asynchronously. Until a thumbnail arrives, a gray placeholder bitmap in the slide's thumbnail
 * size is shown. When the slide raises ThumbnailChanged, the cache is marked dirty, and the next
 * read of GridListDisplayImage starts a new fetch. The callback swaps in the new image under the
 * slide's SyncRoot, disposes the old one and refreshes the grid value. Disposal detaches from the
 * slide and frees the cached image.
 */
using System;
using System.Drawing;

using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Drawing.Text;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    public sealed class SlideGridListItem : DisposableBase, IGridListItem, IGridListItemBigThumbnailProvider
    {
        private ISlide slide;
        private Image displayimage;
        /// <summary>
        /// Non-null while a thumbnail request is outstanding, which stops a second request from
        /// starting.
        /// </summary>
        private IAsyncResult _result;

        public const string dataIDSlideText = "slideText";

        private GridListItemValue glivText;

        public ISlide Slide
        {
            get
            {
                return this.slide;
            }
        }

        /// <summary>
        /// Starts dirty, so the first display starts a fetch.
        /// </summary>
        private bool thumbnaildirty = true;
        /// <summary>
        /// Fixed for the life of the item and passed with every thumbnail request.
        /// </summary>
        private readonly Guid thumbnailid = Guid.NewGuid();


        public SlideGridListItem(ISlide slide)
        {
            this.slide = slide;
            // The handler is detached on dispose, so the slide keeps this item alive until then.
            slide.ThumbnailChanged += this.slide_ThumbnailChanged;
            glivText = new GridListItemValue(dataIDSlideText);
        }

        private void slide_ThumbnailChanged(object sender, EventArgs e)
        {
            this.thumbnaildirty = true;
        }

        public bool Checked
        {
            get
            {
                //we need to return true here so IncludeCount => Count
                return true;
            }
        }

        private Image DisplayImage
        {
            get
            {
                // Created once, on first use. The callback later replaces it with the real
                // thumbnail, so later reads return that image instead.
                if (null == this.displayimage && null != slide)
                {
                    var size = slide.ThumbnailSize;
                    this.displayimage = new Bitmap(size.Width, size.Height);
                    using (Graphics g = Graphics.FromImage(this.displayimage))
                    {
                        g.Clear(Color.FromArgb(197, 200, 209));
                    }
                }
                return this.displayimage;
            }
        }

        public Image GetGridListDisplayImage(GridListItemValue itemValue)
        {
            //we only want to return the image if it's actually on the grid, otherwise we get off the UI thread.
            if (null != itemValue && null != itemValue.Item && null != itemValue.Item.Row && null != itemValue.Item.Row.GridList && !itemValue.Item.Row.GridList.Updating)
            {
                // This path may start a fetch. The else branch only returns the cached or
                // placeholder image and never starts one.
                return GridListDisplayImage;
            }
            else
            {
                return DisplayImage;
            }
        }

        public Image GridListDisplayImage
        {
            get
            {
                Image image = null;
                // When the cache is empty or stale, the current image is returned at once, and a
                // fetch starts only if none is pending. The dirty flag is cleared before the fetch
                // starts, so a ThumbnailChanged during the fetch marks it dirty again and leads to
                // another fetch later.
                if (this.displayimage == null || thumbnaildirty)
                {
                    image = DisplayImage;
                    if (this._result == null)
                    {
                        thumbnaildirty = false;
                        this.GetThumbnail();
                    }
                }
                else
                {
                    image = DisplayImage;
                }
                return image;
            }
        }

        private void GetThumbnail()
        {
            if (this.slide != null && this._result == null)
            {
                var provider = this.Slide as IThumbnailFactory;
                // Slides that do not implement IThumbnailFactory never start a fetch and keep the
                // placeholder.
                if (null != provider)
                {
                    this._result = provider.BeginGetThumbnail(this.GetThumbnailCallback, 80, thumbnailid);
                }
            }
        }

        private void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            var provider = this.Slide as IThumbnailFactory;
            if (provider != null && this.slide != null)
            {
                // The new bitmap is a copy of the provider's image, which the using block
                // disposes. The old cached image is disposed only after displayimage and glivText
                // point at the replacement.
                lock (this.slide.SyncRoot)
                {
                    Image temp = this.displayimage;
                    using (var thumb = provider.EndGetThumbnail(asyncResult))
                    {
                        this.displayimage = new Bitmap(thumb.Image);
                        this.glivText.Image = this.displayimage;
                    }

                    if (null != temp)
                    {
                        temp.Dispose();
                        temp = null;
                    }
                    this._result = null;
                }

                // The refresh runs after the lock is released.
                if (null != this.glivText)
                {
                    glivText.Refresh();
                }
            }
            // Clearing _result here as well releases the pending-request guard even when no
            // provider was found, so a later read can try again.
            this._result = null;
        }

        private void UpdateThumbGuids()
        {
            // Has the same effect as the ThumbnailChanged handler: the next display read fetches
            // again.
            this.thumbnaildirty = true;
        }

        #region IGridListItem

        public GridListItemValues Values
        {
            get
            {
                // Each read rewrites the one shared value with the current display name and image,
                // so a rename shows on the next read. Reading it can also start a thumbnail fetch.
                if (null == glivText)
                {
                    glivText = new GridListItemValue(dataIDSlideText);
                }

                glivText.Value = slide.DisplayName;
                glivText.Image = this.GridListDisplayImage;

                GridListItemValues vals = new GridListItemValues(new[] { glivText });
                return vals;
            }
        }

        public Enums.GridListItemLinkType Link
        {
            get
            {
                return Enums.GridListItemLinkType.none;
            }
            set
            {
            }
        }

        /// <summary>
        /// Explicit implementation, so the ID is reachable only through IGridListItem. It comes
        /// from the slide's UniqueKey.
        /// </summary>
        string IGridListItem.ID
        {
            get
            {
                return this.Slide.UniqueKey;
            }
        }

        public bool Visible
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
        }

        #endregion

        public Image GetTempThumbnail()
        {
            // Returns null in every case.
            var s = this.slide;
            if (null == s)
                return null;
            return null;
        }

        protected override void DisposeManagedResources()
        {
            // Detaching ends the slide's reference to this item. The cached image is freed here
            // too, and only on the managed disposal path.
            if (null != slide)
                slide.ThumbnailChanged -= this.slide_ThumbnailChanged;
            if (null != displayimage)
                displayimage.Dispose();
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
