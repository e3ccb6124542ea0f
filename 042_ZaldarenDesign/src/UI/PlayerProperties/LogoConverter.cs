/*
 * Turns a logo image file into a published image in an output directory and tracks the resulting
 * path. LoadLogo saves a player image to a temporary file and passes it to ChangeLogo. ChangeLogo
 * checks that the file exists and is an image, then CreateHtmlImage publishes it through
 * ImagePublisher, limited to 1024 by 1024, names it after the image's display name, and deletes
 * the previous output. The class passes itself to the publisher as the IPlayerCache, and those
 * cache members store nothing. Size reads the published file back on demand.
 */
#nullable disable
using System;
using System.Drawing;
using System.IO;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// Converts a trimmed image into an html compatible format and returns the image size
    /// </summary>
    internal sealed class LogoConverter : IPlayerCache, IDisposable
    {
        private readonly string outputDirectory;
        private const int JpegQuality = 100;

        public LogoConverter(string outputDirectory)
        {
            this.outputDirectory = outputDirectory;
            // The directory is created up front so that later moves have a target. The result of
            // the attempt is ignored.
            DirectoryUtils.TryCreateDirectory(this.outputDirectory);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Becomes true only when CreateHtmlImage succeeds, and is reset by ClearLogo.
        /// </summary>
        public bool HasValidLogo
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the size of the logo that will be on the generated player
        /// </summary>
        public Size Size
        {
            get
            {
                try
                {
                    // Returns Size.Empty when there is no logo, when the file has gone, or when
                    // reading it fails, so this getter never throws.
                    if (!HasValidLogo || !File.Exists(Html5ImagePath))
                    {
                        return Size.Empty;
                    }
                    // The image is disposed straight after reading its size, which releases the
                    // file that Image.FromFile holds open.
                    using (var image = Image.FromFile(Html5ImagePath))
                    {
                        return image.Size;
                    }
                }
                catch (Exception)
                {
                    return Size.Empty;
                }
            }
        }

        /// <summary>
        /// Fits the image into MaxSize using DrawingHelper.ShrinkImageToFit. The resulting size is
        /// the final argument passed to SaveImageToFolder.
        /// </summary>
        private static SizeF ScaleImageToFit(Image image)
        {
            var maxSize = MaxSize;
            var destTriangle = new RectangleF(0, 0, maxSize.Width, maxSize.Height);
            var srcTriangle = new RectangleF(0, 0, image.Width, image.Height);
            var triangle = DrawingHelper.ShrinkImageToFit(destTriangle, srcTriangle, image);
            return triangle.Size;
        }

        private bool CreateHtmlImage(DummyImage image)
        {
            using (var imageContainer = image.GetImageContainer())
            {
                if (imageContainer is null)
                {
                    // This return comes before Html5ImagePath is cleared, so the current logo path
                    // is left as it was.
                    return false;
                }

                var sourceImage = imageContainer.Image;

                eImageDataType imageDataType = eImageDataType.normal;
                // path is passed by ref, and after the call the code treats it as the path of the
                // file the publisher wrote. The File.Exists check below confirms that the file is
                // there.
                string path = Path.GetTempPath();
                string tempHtml5DataPath = string.Empty;
                Point offset = Point.Empty;
                // The old path is kept so it can be deleted only once a new file exists.
                // Html5ImagePath stays empty if publishing fails below.
                string previousHtml5ImagePath = Html5ImagePath ?? string.Empty;
                Html5ImagePath = string.Empty;

                var maxSize = ScaleImageToFit(sourceImage);

                ImagePublisher.SaveImageToFolder(this, image.AssetType,
                    image.AssetSize, sourceImage, image.UniqueKey,
                    new DummyPictureFormat(), DrawingTheme.Empty, outputDirectory, MaxSize,
                    new RectangleF(PointF.Empty, image.Dimensions), JpegQuality,
                    Color.Transparent, false, RectangleF.Empty,
                    out _, ref imageDataType, false, true,
                    false, sourceImage.Size, ref path, ref tempHtml5DataPath, ref offset, maxSize);

                if (!File.Exists(path))
                {
                    return false;
                }

                // Keeps the display name but takes the published file's extension. For example,
                // "logo.bmp" published as ".png" becomes "logo.png" in outputDirectory.
                // GetFileName drops any folder part of the name.
                string fileName = Path.GetFileName(Path.ChangeExtension(image.DisplayName, Path.GetExtension(path)));
                string newPath = Path.Combine(outputDirectory, fileName);
                // Any file already at the target path and the previous output are both deleted
                // before the move, so the rename does not collide with either.
                FileHelper.TryDelete(newPath);
                FileHelper.TryDelete(previousHtml5ImagePath);
                FileHelper.TryMove(path, newPath);
                Html5ImagePath = newPath;
                this.HasValidLogo = true;
                return true;
            }
        }

        private static Size MaxSize { get; } = new Size(1024, 1024);

        public string Html5ImagePath { get; private set; }

        public string OriginalFilename { get; private set; }

        public bool LoadLogo(IPlayerImage playerLogo, string suggestedFileName = null)
        {
            string partialPath = Path.Combine(PathHelper.GetTempPath(), suggestedFileName ?? CommonUtils.GetUniqueKey());
            // The path returned by SaveToFile, not partialPath, is the one handed on to
            // ChangeLogo.
            var logoFilePath = playerLogo.SaveToFile(partialPath, true);
            return ChangeLogo(logoFilePath);
        }

        public static string CreateHtml5Logo(IPlayerService playerService, string outputDirectory, IPlayerImage playerLogo)
        {
            var converter = new LogoConverter(outputDirectory);
            // Returns an empty string when loading fails, otherwise the published path.
            return !converter.LoadLogo(playerLogo) ? string.Empty : converter.Html5ImagePath;
        }

        public bool ChangeLogo(
            string logoFilePath)
        {
            if (!File.Exists(logoFilePath))
            {
                return false;
            }

            // MaxSize is also given to DummyImage, so the asset and the publisher use the same
            // 1024 by 1024 bound.
            var dummyImage = new DummyImage(logoFilePath, MaxSize);
            if (!AssetTypeCalculator.IsImage(dummyImage.AssetType))
            {
                return false;
            }

            if (!CreateHtmlImage(dummyImage))
            {
                return false;
            }

            // OriginalFilename is updated only on success, so a failed change leaves the previous
            // value in place.
            OriginalFilename = logoFilePath;
            return true;
        }

        /// <summary>
        /// The published file and Html5ImagePath are left alone. Size still reports Empty
        /// afterwards because HasValidLogo is false.
        /// </summary>
        public void ClearLogo()
        {
            OriginalFilename = string.Empty;
            HasValidLogo = false;
        }

        #region IPlayerCache

        /// <summary>
        /// The cache members hold nothing: Count is 0, Add and Remove do nothing, and Get returns
        /// default, so the publisher gets no cached values from this object.
        /// </summary>
        int IPlayerCache.Count => 0;

        public int CacheAdds { get; }

        public int CacheRetrievals { get; }

        void IPlayerCache.Add<T>(string key, T value, Caching.CacheItemPriority priority)
        {
        }

        T IPlayerCache.Get<T>(string key)
        {
            return default;
        }

        void IPlayerCache.Remove(string key)
        {
        }

        public void ResetCacheStatistics()
        {
            throw new NotImplementedException();
        }

        void IPlayerCache.Flush()
        {
        }

        #endregion
    }
}
