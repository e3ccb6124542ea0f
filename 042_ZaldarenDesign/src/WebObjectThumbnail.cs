/*
 * Holds one thumbnail image for a web object, owns it, and raises ThumbnailChanged whenever the
 * image is assigned. Assigning a different image disposes the previous one, and disposing the
 * holder disposes the current image. ImageIsPlaceholder is set by the caller to mark a fallback
 * image.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using Zaldaren.ComponentModel;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Web;
using Image = System.Drawing.Image;

namespace Zaldaren.Design;

public sealed class WebObjectThumbnail : DisposableBase
{
    public event EventHandler<EventArgs> ThumbnailChanged;

    private void OnThumbnailChanged(EventArgs e) => ThumbnailChanged?.Invoke(this, e);

    private Image image;

    public Image Image
    {
        get => image;
        set
        {
            // Reassigning the same instance skips disposal, so the kept image is not destroyed;
            // the event still fires either way.
            if (!ReferenceEquals(image, value))
            {
                DisposeOfImage();
            }

            image = value;
            OnThumbnailChanged(EventArgs.Empty);
        }
    }

    public bool IsReady => Image != null;

    public bool ImageIsPlaceholder { get; set; }

    public void Save(string fileName)
    {
        if (IsReady)
        {
            Image.Save(fileName);
        }
    }

    private void DisposeOfImage()
    {
        if (IsReady)
        {
            image.Dispose();
            image = null;
        }
    }

    /// <summary>
    /// A null holder converts to a null Image instead of throwing.
    /// </summary>
    public static implicit operator Image(WebObjectThumbnail webObjectThumbnail) => webObjectThumbnail?.Image;

    public WebObjectThumbnail() { }

    public WebObjectThumbnail(Image image)
    {
        Image = image;
    }

    protected override void DisposeManagedResources() => DisposeOfImage();

    protected override void DisposeUnmanagedResources() { }
}
