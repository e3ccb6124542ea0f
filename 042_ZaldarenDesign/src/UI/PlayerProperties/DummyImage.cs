#nullable disable
using System;
using System.Drawing;
using System.IO;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.IO;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// A picture file that is not part of the project (the player logo chosen in the player
    /// properties), described as the image publisher needs it: its asset type, size in bytes, key,
    /// name, pixel size and image.
    /// </summary>
    internal sealed class DummyImage
    {
        private readonly string filePath;

        public DummyImage(string filePath, Size maxSize)
        {
            this.filePath = filePath;
            MaxSize = maxSize;
            AssetType = AssetTypeCalculator.ExtractAssetType(filePath);
            AssetSize = FileHelper.GetFileSizeSafe(filePath) ?? 0;
            UniqueKey = CommonUtils.GetUniqueKey();
            DisplayName = Path.GetFileName(filePath);
            using (var container = GetImageContainer())
            {
                Dimensions = container?.Image?.Size ?? SizeF.Empty;
            }
        }

        public AssetType AssetType { get; }

        public long AssetSize { get; }

        public string UniqueKey { get; }

        public string DisplayName { get; }

        /// <summary>The picture's size in pixels; empty when the file holds no readable image.</summary>
        public SizeF Dimensions { get; }

        public Size MaxSize { get; }

        /// <summary>
        /// The picture read from the file, or null when the file holds no readable image. The
        /// caller disposes it.
        /// </summary>
        public IImageContainer GetImageContainer()
        {
            try
            {
                var container = new ImageContainer(filePath);
                if (container.Image == null)
                {
                    container.Dispose();
                    return null;
                }

                return container;
            }
            catch (Exception e) when (e is IOException or ArgumentException or OutOfMemoryException or UnauthorizedAccessException)
            {
                return null;
            }
        }
    }
}
