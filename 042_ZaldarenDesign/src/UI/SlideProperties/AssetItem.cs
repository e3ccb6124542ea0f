using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Resources;
using System;

// ReSharper disable ConvertToAutoProperty

namespace Zaldaren.Design.UI.SlideProperties
{
    /// <summary>
    /// An asset item.
    /// </summary>
    public sealed class AssetItem : IDisposable
    {
        //create a thumbnail that will be 60x45 pixels 
        private readonly IAsset asset;
        private const int thumbnailWidth = 60;
        private const int thumbnailHeight = 45;
        private Bitmap? thumbnail;
        private bool disposed;

        /// <summary>
        /// Content of the asset.
        /// </summary>
        public IAsset Asset => asset;

        /// <summary>
        /// Gets the thumbnail.
        /// </summary>
        public Bitmap? Thumbnail
        {
            get
            {
                // Built lazily on first read and then cached. If the asset has no image, the
                // method is retried on every read and returns null.
                UpdateThumbnail();
                return thumbnail;
            }
        }

        private void UpdateThumbnail()
        {
            if (thumbnail == null && asset != null)
            {
                // Disposed right after scaling, because the new Bitmap holds its own copy of the
                // pixels at 60x45.
                using var imageContainer = asset.GetImage();
                if (imageContainer?.Image != null)
                    thumbnail = new Bitmap(imageContainer.Image, thumbnailWidth, thumbnailHeight);
            }
        }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName => asset != null ? asset.DisplayName : "Image item";

        /// <summary>
        /// Instanties a new instance of the <see cref="AssetItem"/> class.
        /// </summary>
        /// <param name="asset"></param>
        public AssetItem(IAsset asset)
        {
            this.asset = asset;
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
            if ( !disposed )
            {
                // The thumbnail is released only on an explicit Dispose, never from the finalizer,
                // because another managed object may already be finalized.
                if ( disposing && thumbnail != null )
                {
                    thumbnail.Dispose();
                    thumbnail = null;
                }
            }

            disposed = true;
        }

        ~AssetItem()
        {
            Dispose( false );
        }
    }
}
