/*
 * Shows one slide layout as a tile; choosing it appends a new slide to the current scene, makes
 * that slide current and applies the layout. The preview is a thumbnail fetched asynchronously
 * from the layout. Reading Image starts a request when the stored thumbnail is missing, invalid or
 * the wrong width, and a stock image stands in until the callback stores the result and
 * invalidates the tile. A single lock guards the thumbnails, the pending request and the disposed
 * flag, which drawing, the callback and Dispose all share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Resources;
using Gallery = Zaldaren.Ribbon.Items.Containers.Gallery;

namespace ElbeLia.Storyboard;

using Properties = Zaldaren.Resources.Properties;

public sealed class SlideListLayoutGalleryButton : SlideListGalleryBaseButton
{
    private readonly string layoutName;
    private readonly Guid thumbnailid = Guid.NewGuid();
    private IAsyncResult _result;
    private IThumbnail _thumb;
    private readonly object _thumblocker = new object();
    private IThumbnail _oldThumb;
    private bool _disposed;

    public SlideListLayoutGalleryButton(SlideListPopup popup, ILayout layout)
    {
        this.popup = popup;
        layoutName = layout.Name;
        Layout = layout;
    }

    public override string Text
    {
        get { return layoutName; }
    }

    public override ISlide CreateSlide()
    {
        // The new slide becomes the current slide before the layout is assigned. The returned
        // slide already carries the layout.
        ISlide slide = ProjectProvider.CurrentScene.Slides.New();
        ProjectProvider.CurrentSlide = slide;
        slide.Layout = Layout;
        return slide;
    }

    /// <summary>
    /// Public and settable. Each thumbnail request and each new slide uses the value at that
    /// moment, and PopulateGalleryWithLayouts compares it with the current slide's layout to mark
    /// the matching tile.
    /// </summary>
    public ILayout Layout { get; set; }

    public override Image Image
    {
        get
        {
            lock(_thumblocker)
            {
                // The thumbnail replaced by the last callback is released on the next read, after
                // the draw that could still be using it has finished.
                if(_oldThumb != null)
                {
                    _oldThumb.Dispose();
                    _oldThumb = null;
                }
                // With 4 pixels of padding on each side, the requested width is 108 - 8 = 100. A
                // stored thumbnail of another width triggers a new request.
                int width = 108 - Padding.Horizontal;
                if(_thumb == null || !_thumb.IsValid || _thumb.PreferredSize != width)
                {
                    // Only one request runs at a time. While it is pending, reads return the
                    // current or stock image without asking again.
                    if(_result == null) //Not already running
                    {
                        var thumbnailProvider = Layout;
                        if(thumbnailProvider != null)
                        {
                            if(_result != null)
                                thumbnailProvider.Cancel(_result);
                            if(width > 0)
                                _result = thumbnailProvider.BeginGetThumbnail(GetThumbnailCallback, width, thumbnailid);
                        }
                    }
                }

                if(_thumb != null)
                    return _thumb.Image;
            }

            // Shown until the first thumbnail arrives, or when the layout is null or no width is
            // left.
            return StockResources.GetSharedImage(StockImages.Wasteland40x40);
        }
        set { }
    }

    private void GetThumbnailCallback(IAsyncResult asyncResult)
    {
        lock(_thumblocker)
        {
            var thumbnailProvider = Layout;
            if(_disposed)
            {
                // A request that finishes after Dispose is released at once.
                thumbnailProvider?.EndGetThumbnail(asyncResult)?.Dispose();
            }
            else if(thumbnailProvider != null)
            {
                // The replacement is stored and the old thumbnail is kept until the next image read,
                // then the tile is redrawn.
                IThumbnail thumb = thumbnailProvider.EndGetThumbnail(asyncResult);
                IThumbnail oldThumb = _thumb;
                _thumb = thumb;
                // When there was no previous thumbnail, nothing is parked, and any thumbnail
                // already waiting stays until the next read.
                if(oldThumb != null)
                {
                    if(_oldThumb != null)
                        _oldThumb.Dispose();
                    _oldThumb = oldThumb;
                }
                InvalidateDrawing();
            }
            // Cleared in every case, including after Dispose, so the next read is free to start a
            // new request.
            _result = null;
        }
    }

    public override IScene CreateScene()
    {
        return null;
    }

    protected override void Dispose(bool disposing)
    {
        if(disposing)
        {
            lock(_thumblocker)
            {
                _disposed = true;
                var thumbnailProvider = Layout;
                // Cancelling and clearing the pending request means a later callback, if any,
                // still sees the disposed flag and releases its thumbnail.
                if(_result != null && thumbnailProvider != null)
                {
                    thumbnailProvider.Cancel(_result);
                    _result = null;
                }
                if(_thumb != null)
                {
                    _thumb.Dispose();
                    _thumb = null;
                }
                if(_oldThumb != null)
                {
                    _oldThumb.Dispose();
                    _oldThumb = null;
                }
            }
        }

        base.Dispose(disposing);
    }
}
