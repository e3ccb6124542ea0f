/*
 * Shows one existing slide as a tile whose picture is a thumbnail fetched asynchronously from the
 * slide. Reading Image starts a request when no usable thumbnail exists and returns a shared stock
 * image in the meantime. The callback installs the result and invalidates the tile, and the redraw
 * reads Image again. One lock guards the current thumbnail, the replaced one, the pending request
 * and the disposed flag, since drawing, the callback and Dispose all touch them. Selecting the
 * tile yields the slide itself.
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

public sealed class SlideListGalleryButton : SlideListGalleryBaseButton
{
    private readonly string slideName;
    /// <summary>
    /// Fixed per tile and passed with every thumbnail request.
    /// </summary>
    private readonly Guid thumbnailid = Guid.NewGuid();
    /// <summary>
    /// Non-null while a request is pending; the callback clears it.
    /// </summary>
    private IAsyncResult _result;
    private IThumbnail _thumb;
    private IThumbnail _staleThumb;
    private bool _disposed;
    private readonly object _thumblocker = new object();

    public SlideListGalleryButton(SlideListPopup popup, ISlide slide)
    {
        this.popup = popup;
        slideName = slide.Name;
        Slide = slide;
    
    }

    public override string Text
    {
        get { return slideName; }
    }

    public override Image Image
    {
        get {
            lock(_thumblocker)
            {
                // A replaced thumbnail is released here, once the previous draw has finished with it.
                if(_staleThumb != null)
                {
                    _staleThumb.Dispose();
                    _staleThumb = null;
                }
                // The thumbnail width is the tile's 108 pixels less its padding. With 4 pixels on
                // each side a thumbnail is requested at 100, and it is refetched if the padding
                // changes.
                int width = 108 - Padding.Horizontal;
                // A new request is needed when there is no thumbnail, when it has been
                // invalidated, or when it was made for a different width.
                if(_thumb == null || !_thumb.IsValid || _thumb.PreferredSize != width)
                {
                    if(_result == null) //Not already running
                    {
                        var thumbnailProvider = Slide;
                        if(thumbnailProvider != null)
                        {
                            if(_result != null)
                                thumbnailProvider.Cancel(_result);
                            // No request is made when the padding leaves no positive width.
                            if(width > 0)
                                _result = thumbnailProvider.BeginGetThumbnail(GetThumbnailCallback, width, thumbnailid);
                        }
                    }
                }

                if(_thumb != null)
                    return _thumb.Image;
            }
            // Returned while the first thumbnail is pending, or when no request could be made.
            return StockResources.GetSharedImage(StockImages.Wasteland40x40);
        }
        set { }
    }

    private void GetThumbnailCallback(IAsyncResult asyncResult)
    {
        lock(_thumblocker)
        {
            IThumbnailFactory thumbnailProvider = Slide;
            if(thumbnailProvider != null)
            {
                // The new thumbnail is swapped in and the old one is kept until the next Image read,
                // so an image still being drawn is never disposed; the redraw then picks it up.
                IThumbnail thumb = thumbnailProvider.EndGetThumbnail(asyncResult);
                // After Dispose, the fresh thumbnail is released at once instead of being stored.
                if(_disposed)
                {
                    if(thumb != null)
                        thumb.Dispose();
                }
                else
                {
                    if(_staleThumb != null)
                        _staleThumb.Dispose();
                    _staleThumb = _thumb;
                    _thumb = thumb;
                    InvalidateDrawing();
                }
            }
            // Clearing the pending request lets the next Image read start another one.
            _result = null;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if(disposing)
        {
            lock(_thumblocker)
            {
                _disposed = true;
                var thumbnailProvider = Slide;
                // A pending request is cancelled. If its callback still arrives, the disposed flag
                // makes it release the thumbnail.
                if(_result != null && thumbnailProvider != null)
                    thumbnailProvider.Cancel(_result);
                if(_thumb != null)
                {
                    _thumb.Dispose();
                    _thumb = null;
                }
                if(_staleThumb != null)
                {
                    _staleThumb.Dispose();
                    _staleThumb = null;
                }
            }
        }

        base.Dispose(disposing);
    }

    public override ISlide CreateSlide()
    {
        return Slide;
    }

    public override IScene CreateScene()
    {
        return null;
    }

    private ISlide Slide { get; set; }
}
