/*
 * Wraps a thumbnail model as a disposable thumbnail whose image, preferred size and guid live in
 * the model. It records the source's version when it is created, so IsValid can report when the
 * source has changed since. Cloning copies the bitmap, or makes a blank one, into a deep-cloned
 * model and carries the recorded version across, so a copy is stale exactly when the original is.
 * Disposal frees the image held in the model, and the legacy loader restores image, preferred size
 * and guid from serialized fields.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Slides;

[Serializable]
internal sealed class  ModelThumbnailProvider : ModelDisposableItem<ThumbnailModel>, IThumbnail
{
    /// <summary>
    /// Side length of the blank bitmap that Clone makes when there is no image, so a clone always
    /// owns a bitmap of its own.
    /// </summary>
    private const int DefaultImageDimensionPixels = 96;

    int version;
    IThumbnailSource source;

    public IThumbnailSource Source
    {
        get => source;
        private set
        {
            source = value;
            if (source != null)
            {
                this.version = source.ThumbnailVersion;
            }
        }
    }

    public int PreferredSize => Model.PreferredSize;

    /// <summary>
    /// With no source the thumbnail counts as valid. Otherwise it is stale once the source's
    /// version differs from the captured one: captured 3 and source now 4 gives false.
    /// </summary>
    public bool IsValid => Source == null || version == Source.ThumbnailVersion;

    public Image Image => Model.Thumbnail;

    public int Width => size.Width;

    /// <summary>
    /// Cached image size, set only by the constructor and the legacy loader. It stays empty, so
    /// Width is 0, when there is no image.
    /// </summary>
    Size size = Size.Empty;

    public ModelThumbnailProvider(IThumbnailSource source, ThumbnailModel model) : base(model)
    {
        Source = source;

        if (Image != null)
        {
            size = Image.Size;
        }
    }

    protected override void DisposeManagedResources()
    {
        Model.Thumbnail?.Dispose();
        Model.Thumbnail = null;
    }
    
    protected override void DisposeUnmanagedResources() { }

    public object Clone()
    {
        return Clone(PreferredSize);
    }

    public IThumbnail? Clone(int maxSize)
    {
        // The disposed check and the image copy happen under the same lock, and a disposed
        // provider yields null instead of a clone.
        lock (this.SyncRoot)
        {
            if (IsDisposed == false)
            {
                Bitmap newImage;

                if (Image != null)
                {
                    newImage = new Bitmap(Image);
                }
                else
                {
                    newImage = new Bitmap(DefaultImageDimensionPixels, DefaultImageDimensionPixels);
                }

                var model = (ThumbnailModel) Model.Clone(true);
                model.PreferredSize = maxSize;
                model.Thumbnail = newImage;
                
                // The initializer runs after the constructor has read the source's current version
                // and overwrites it with this instance's captured version.
                return new ModelThumbnailProvider(Source, model)
                {
                    version = version
                };
            }
        }

        return null;
    }

    ModelThumbnailProvider(SerializationInfo info, StreamingContext context) : base(info, context)
    {

    }

    private static class SerializationConstants
    {
        public const string Image = "image";
        public const string Guid = "guid";
        public const string PreferredSize = "preferredsize";
    }
    protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.LegacySetObjectData(info, context);
        Model.Thumbnail = (Image)info.GetValue(SerializationConstants.Image, typeof(Image));
        Model.PreferredSize = info.GetInt32(SerializationConstants.PreferredSize);
        Model.Guid = Serialization.TryGetGuid(info, SerializationConstants.Guid, Model.Guid.Value)!;

        if (Image != null)
        {
            // An image whose pixel format is undefined is disposed and dropped, which leaves size
            // empty.
            if (Image.PixelFormat == PixelFormat.Undefined)
            {
                Model.Thumbnail?.Dispose();
                Model.Thumbnail = null;
            }
            else
            {
                size = Image.Size;
            }
        }
    }
}
