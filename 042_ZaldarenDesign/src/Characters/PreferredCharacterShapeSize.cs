using Zaldaren.Drawing;

using System.Drawing;

namespace Zaldaren.Design.Characters
{
    /// <summary>
    /// Sizes a newly placed character so it fits within three quarters of the stage.
    /// </summary>
    public static class PreferredCharacterShapeSize
    {
        #region Constants

        // Ensure it is reasonably widely spaced.
        private const float InitialScaleFactor = 0.75f;

        #endregion

        #region Methods

        /// <summary>
        /// Calculates the preferred size of the character shape.
        /// </summary>
        /// <param name="imageSize">The size of the image.</param>
        /// <param name="stageSize">Size of the stage.</param>
        public static SizeF Calculate(SizeF imageSize, SizeF stageSize)
        {
            // An empty stage gives no bound, so the image keeps its natural size.
            if (!stageSize.IsEmpty)
            {
                // For example, a 1000×600 stage gives a 750×450 box that the image is shrunk to
                // fit.
                RectangleF scaledStageSize = new RectangleF(PointF.Empty, new SizeF(stageSize.Width * InitialScaleFactor, stageSize.Height * InitialScaleFactor));
                RectangleF fitImageSizeToStage = DrawingHelper.ShrinkRectangleToFit(scaledStageSize, new RectangleF(PointF.Empty, imageSize));
                return fitImageSizeToStage.Size;
            }

            return imageSize;
        }

        #endregion
    }
}
