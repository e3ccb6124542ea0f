using System;
using System.IO;
using Zaldaren.IO;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Drawing;
using Zaldaren.Package;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Drawing.Imaging;


using IImageContainer = Zaldaren.IImageContainer;

namespace Zaldaren.Design
{
    /// <summary>
    /// An <see cref="IThumbnail"/> provider instance.
    /// </summary>
    [Serializable]
    internal sealed class ThumbnailProvider : DisposableBase, IThumbnail
    {
        private const string ImageSerializationName = "image";
        private const string GuidBinarySerializationName = "guid";
        private const string GuidXmlSerializationName = "g";
        private const string PreferredSizeBinarySerializationName = "preferredsize";
        private const string PreferredSizeXmlSerializationName = "sz";
        private const int DefaultImageDimensionPixels = 96;

        /// <summary>
        /// A fresh guid is the default; the XML, binary and serialization-data constructors replace
        /// it with the stored one.
        /// </summary>
        private Guid guid = Guid.NewGuid();
        private IImageContainer imageContainer;
        private int version;
        private IThumbnailSource source;
        private readonly Size size = Size.Empty;

        /// <summary>Guards the image container against a clone made while it is disposed.</summary>
        private object SyncRoot { get; } = new object();

        /// <summary>
        /// Gets or sets the thumbnail source.
        /// </summary>
        public IThumbnailSource Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
                if (source != null)
                {
                    // Taking the source's current version means a newly assigned source always
                    // starts out valid.
                    version = source.ThumbnailVersion;
                }
            }
        }

        /// <summary>
        /// Gets the preferred size of this thumbnail in pixels.
        /// </summary>
        public int PreferredSize { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this thumbnail provider is valid.
        /// </summary>
        public bool IsValid => version == Source.ThumbnailVersion;

        /// <summary>
        /// Gets the image.
        /// </summary>
        public System.Drawing.Image Image => imageContainer?.Image;

        /// <inheritdoc />
        public int Width => size.Width;

        /// <summary>
        /// Gets the name of the resource.
        /// </summary>
        private string TargetName => "R" + CommonUtils.GetUniqueKey(guid) + Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg);

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailProvider"/> class.
        /// </summary>
        /// <param name="source">
        /// The thumbnail source.
        /// </param>
        /// <param name="imageContainer">
        /// The image.
        /// </param>
        /// <param name="preferredSize">
        /// The preferred size.
        /// </param>
        public ThumbnailProvider(IThumbnailSource source, IImageContainer imageContainer, int preferredSize) : this(source, imageContainer, preferredSize, source?.ThumbnailVersion ?? 0)
        {
        }

        public ThumbnailProvider(IThumbnailSource source, IImageContainer imageContainer, int preferredSize, int version)
        {
            this.source = source;
            this.imageContainer = imageContainer;
            PreferredSize = preferredSize;
            this.version = version;
            // Size is fixed here from the image, so a null image container throws before the
            // instance exists.
            size = Image.Size;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ThumbnailProvider"/> class as a copy of an existing instance.
        /// </summary>
        /// <param name="other">The existing instance to copy.</param>
        /// <param name="copyOptions">Copy options.</param>
        public ThumbnailProvider(ThumbnailProvider other, CopyOptions copyOptions)
        {
            // The copy keeps the new guid from the field initializer and leaves Source unset, so
            // it is stored under its own resource name.
            imageContainer = ObjectCloner.CloneMember(other.imageContainer, copyOptions);
            PreferredSize = other.PreferredSize;
            size = other.size;
            version = other.version;
        }

        /// <summary>
        /// Initializes with <see cref="XElement"/> data.
        /// </summary>
        /// <param name="element">
        /// The source element.
        /// </param>
        /// <param name="context">
        /// The deserialization context.
        /// </param>
        public ThumbnailProvider(XElement element, IXContext context)
        {
            ReadXElement(element, context);
            size = Image?.Size ?? Size.Empty;
        }

        public ThumbnailProvider(ThumbnailSerializationData thumbnailSerializationData)
        {
            // Width and version stay at zero for an instance made this way, because size is not
            // read from the decoded image.
            imageContainer = new ImageContainer(new NativeMemoryStream(thumbnailSerializationData.ImageData, true));
            PreferredSize = thumbnailSerializationData.MaxDimensionPixels;
            guid = thumbnailSerializationData.Id;
        }

        /// <inheritdoc />
        protected override void DisposeManagedResources()
        {
            lock (SyncRoot)
            {
                imageContainer?.Dispose();
                imageContainer = null;
            }
        }

        /// <inheritdoc />
        protected override void DisposeUnmanagedResources()
        {
        }

        /// <inheritdoc />
        public object Clone()
        {
            return Clone(PreferredSize);
        }

        /// <inheritdoc/>
        public IThumbnail Clone(int maxSize)
        {
            lock (SyncRoot)
            {
                // Reading Image during disposal could hit a container being released; null is
                // returned instead.
                if (!IsDisposing && !IsDisposed)
                {
                    // Clones keep this instance's version rather than re-reading the source, so a
                    // stale thumbnail stays stale. A missing image is replaced by a blank 96 by 96
                    // bitmap.
                    return new ThumbnailProvider(Source, new ImageContainer(Image != null ? new Bitmap(Image) : new Bitmap(DefaultImageDimensionPixels, DefaultImageDimensionPixels)), maxSize, version);
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public XElement CreateXElement(IModelWriter writer, XName name)
        {
            XElement element = new XElement(
                name,
                new XAttribute(GuidXmlSerializationName, guid),
                new XAttribute(PreferredSizeXmlSerializationName, PreferredSize));

            // With no image only the guid and preferred size are written, and on load the missing
            // part leaves the container null.
            if (Image == null)
            {
                return element;
            }

            // The part is written once per name, so a thumbnail already saved under this guid is
            // only referenced again.
            if (!writer.Context.MediaDataPartExists(TargetName))
            {
                using (Stream stream = writer.AddMediaDataPart(MediaDataPartType.Jpeg, TargetName).Write())
                {
                    // Images with transparency are kept as PNG to keep the alpha channel; all
                    // others go to JPEG at quality 75 to keep the project smaller.
                    if (((Bitmap)Image).HasTransparency())
                    {
                        Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else
                    {
                        Image.SaveAsJpg(stream, 75);
                    }
                }
            }

            writer.AddMediaReference(TargetName);

            return element;
        }

        /// <summary>
        /// Reads the object from an <see cref="XElement"/>.
        /// </summary>
        /// <param name="element">
        /// The source element.
        /// </param>
        /// <param name="context">
        /// The deserialization context.
        /// </param>
        private void ReadXElement(XElement element, IXContext context)
        {
            // The explicit conversions throw if either attribute is missing or malformed.
            guid = (Guid)element.Attribute(GuidXmlSerializationName);
            PreferredSize = (int)element.Attribute(PreferredSizeXmlSerializationName);

            IMediaDataPart mediaPart = context.GetMediaDataPart(TargetName);

            // A missing media part leaves the image null and the size empty.
            if (mediaPart != null)
            {
                imageContainer = new ImageContainer(mediaPart.GetImage());
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailProvider"/> class.
        /// </summary>
        /// <param name="info">Serialization data.</param>
        /// <param name="context">Streaming context.</param>
        private ThumbnailProvider(SerializationInfo info, StreamingContext context)
        {
            imageContainer = new ImageContainer((System.Drawing.Image)info.GetValue(ImageSerializationName, typeof(System.Drawing.Image)));
            PreferredSize = info.GetInt32(PreferredSizeBinarySerializationName);
            // Older binary data may lack the guid, in which case the guid made by the field
            // initializer is kept.
            guid = info.TryGetGuid(GuidBinarySerializationName, guid);
            if (Image == null)
            {
                return;
            }

            // An undefined pixel format marks an image that did not load, so it is dropped and the
            // size stays empty.
            if (Image.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined)
            {
                imageContainer.Dispose();
                imageContainer = null;
            }
            else
            {
                size = Image.Size;
            }
        }

        /// <summary>
        /// Creates serialization data.
        /// </summary>
        /// <returns>Thumbnail serialization data.</returns>
        public ThumbnailSerializationData CreateSerializationData()
        {
            using var stream = new NativeMemoryStream();
            // Always PNG, whatever format the project uses, so the bytes round-trip without loss;
            // Image must not be null here.
            Image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            return new ThumbnailSerializationData(guid, PreferredSize, stream.ToArray());
        }
    }
}
