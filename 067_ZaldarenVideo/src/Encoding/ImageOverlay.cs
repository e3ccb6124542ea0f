using System.Drawing;

namespace Zaldaren.Video.Encoding
{
    /// <summary>
    /// Specifies an encoding method's image overlay.
    /// </summary>
    public sealed class ImageOverlay
    {


        #region ImageOverlay()
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageOverlay()
        {
            // The parameterless form leaves no image file, an empty location and sizes, no
            // alignment and an alpha of zero. Callers must fill these in before the overlay is
            // usable.
            ImageFile                      = null;
            Location                       = Point.Empty;
            OriginalSize                   = Size.Empty;
            CurrentSize                    = Size.Empty;
            this.ImageOverlayHorizontalAlignment  = ImageOverlayHorizontalAlignment.None;
            this.ImageOverlayVerticalAlignment    = ImageOverlayVerticalAlignment.None;
            Alpha                          = 0;
        }
        #endregion

        #region ImageOverlay(ImageFile, Location, OriginalSize, CurrentSize, ImageOverlayHorizontalAlignment, ImageOverlayVerticalAlignment, Alpha)
        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageOverlay(
            string                       imageFile, 
            Point                        location, 
            Size                         originalSize,
            Size                         currentSize,
            ImageOverlayHorizontalAlignment   imageOverlayHorizontalAlignment, 
            ImageOverlayVerticalAlignment     imageOverlayVerticalAlignment, 
            int                          alpha)
        {
            // Values are stored exactly as given. No checks are made here on the path, on negative
            // sizes or on the alpha range.
            ImageFile                  = imageFile;
            Location                   = location;
            OriginalSize               = originalSize;
            CurrentSize                = currentSize;
            this.ImageOverlayHorizontalAlignment = imageOverlayHorizontalAlignment;
            this.ImageOverlayVerticalAlignment   = imageOverlayVerticalAlignment;
            Alpha                      = alpha;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the path to the image file on disk.
        /// </summary>
        public string ImageFile { get; set; }

        /// <summary>
        /// Gets or sets the location of the image in pixels relative to the upper left corner of the video frame.
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// Gets or sets the original size of the image in pixels when the location was selected.
        /// </summary>
        public Size OriginalSize { get; set; }

        /// <summary>
        /// Gets or sets the final size of the image in the encoded video.
        /// </summary>
        public Size CurrentSize { get; set; }

        /// <summary>
        /// Gets or sets the horizontal image alignment.
        /// </summary>
        public ImageOverlayHorizontalAlignment ImageOverlayHorizontalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the vertical image alignment.
        /// </summary>
        public ImageOverlayVerticalAlignment   ImageOverlayVerticalAlignment { get; set; }

        /// <summary>
        /// Gets or sets the transparency factor when embedding the image.
        /// </summary>
        public int Alpha { get; set; }

        #endregion

        #region ToString()
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // string.Format writes a null ImageFile as an empty string, so a blank overlay still
            // formats without throwing.
            return string.Format("image file={0}, location={1}, orig. size={2}, curr. size={3}, hor. alignment={4}, ver. alignment={5}, alpha={6}",
                this.ImageFile ?? ImageFile, this.Location, this.OriginalSize, this.CurrentSize, this.ImageOverlayHorizontalAlignment, this.ImageOverlayVerticalAlignment, this.Alpha);
        }
        #endregion
    }
}
