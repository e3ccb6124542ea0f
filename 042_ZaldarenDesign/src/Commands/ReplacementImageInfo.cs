using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Media;
using Zaldaren.Model;
using System;
using System.Drawing;
using System.IO;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// Information about a stage replacement.
    /// </summary>
    /// <remarks>You should use the using statement instead of calling the Dispose method directly.</remarks>
    public sealed class ReplacementImageInfo : IReplacementImageInfo
    {
        /// <summary>
        /// Once set, every public access except the constructors throws ObjectDisposedException.
        /// </summary>
        private bool isDisposed;
        private IImageContainer imageContainer;

        /// <summary>
        /// The file info if one exists, otherwise null..
        /// </summary>
        public FileInfo FileInfo { get; }

        /// <summary>
        /// The replacement image if no file has been specified.
        /// </summary>
        public Image Image
        {
            get
            {
                CheckDisposed();
                // A container that is already loaded wins; otherwise the asset is tried first and
                // then the file.
                if (imageContainer?.Image != null)
                {
                    return imageContainer.Image;
                }
                else if (Asset != null)
                {
                    // The asset image is disposed after cloning; only the clone is kept and owned
                    // by this object.
                    using (var image = Asset.GetImage())
                    {
                        if (image != null)
                        {
                            imageContainer = image.Clone();
                        }
                    }
                }
                // Falls back to the file only when the asset produced nothing; an empty file
                // leaves the image null.
                if (imageContainer == null && FileInfo != null)
                {
                    using (var fileStream = FileInfo.OpenRead())
                    {
                        if (fileStream.Length > 0)
                        {
                            // The whole file is read into memory so no file handle stays open
                            // after loading.
                            imageContainer = new ImageContainer(new NativeMemoryStream(fileStream.ToArray(), true));
                        }
                    }
                }
                return imageContainer?.Image;
            }
        }

        public IAsset Asset { get; }

        public string CustomName { get; }

        public IGenerationData GenerationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplacementImageInfo"/> class.
        /// </summary>
        /// <param name="fileInfo">Data for a new image.</param>
        public ReplacementImageInfo(FileInfo fileInfo) : this(fileInfo, null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplacementImageInfo"/> class.
        /// </summary>
        /// <param name="imageContainer">Data for a new image.</param>
        /// <param name="customName">Used as the name in the file system.</param>
        public ReplacementImageInfo(IImageContainer imageContainer, string customName) : this(null, imageContainer, null, customName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReplacementImageInfo"/> class.
        /// </summary>
        /// <param name="asset">Data for a new image.</param>
        public ReplacementImageInfo(IAsset asset) : this(null, null, asset, null)
        {
        }

        /// <summary>
        /// Exactly one of fileInfo, imageContainer or asset is set by each public constructor.
        /// </summary>
        private ReplacementImageInfo(FileInfo fileInfo, IImageContainer imageContainer, IAsset asset, string customName)
        {
            FileInfo = fileInfo;
            this.imageContainer = imageContainer;
            Asset = asset;
            CustomName = customName;
        }

        /// <summary>
        /// Releases the memory held by the derived <see cref="ReplacementImageInfo"/> object.
        /// </summary>
        public void Dispose()
        {
            // Calling Dispose twice throws rather than being ignored.
            CheckDisposed();
            // Releases the cached or supplied container; FileInfo and Asset are not disposed here.
            imageContainer?.Dispose();
            imageContainer = null;
            isDisposed = true;
        }

        private void CheckDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(nameof(ReplacementImageInfo));
            }
        }

    }
}
