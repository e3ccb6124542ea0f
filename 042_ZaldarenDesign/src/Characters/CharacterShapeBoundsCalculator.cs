/*
 * Recomputes a character shape's crop rectangle and bounds when its image is replaced by one of a
 * different size. CalculateCropRectangle scales the old crop by the new-to-old size ratio and
 * shifts it by an offset. CalculateBounds keeps the shape's Y and height, takes its width from the
 * region of interest's aspect ratio, and shifts X by the change in the image's proportional left
 * margin.
 */
#region
using System;
using System.Drawing;
using Zaldaren.Drawing;
using static Zaldaren.Instances;
#endregion
namespace Zaldaren.Design.Characters
{
    internal sealed class CharacterShapeBoundsCalculator : ICharacterShapeBoundsCalculator
    {
        /// <summary>
        /// Example: new size 200x400, old 100x200 gives scale 2 on both axes, so crop (10,20,50,60)
        /// becomes (20,40,100,120), and offset (5,0) moves it to (25,40,100,120). A NaN result,
        /// such as 0/0 from zero-sized images, is reported silently but still returned.
        /// </summary>
        public RectangleF CalculateCropRectangle(SizeF newImageSize, SizeF oldImageSize, RectangleF oldCropRectangle, PointF offset)
        {
            float scaleX = newImageSize.Width/oldImageSize.Width;
            float scaleY = newImageSize.Height/oldImageSize.Height;
            RectangleF cropRectangleScaled = RectangleF.FromLTRB(oldCropRectangle.Left*scaleX, oldCropRectangle.Top*scaleY, oldCropRectangle.Right*scaleX, oldCropRectangle.Bottom*scaleY);
            RectangleF newCropRectangle = new RectangleF(
                new PointF(cropRectangleScaled.X + offset.X, cropRectangleScaled.Y + offset.Y), cropRectangleScaled.Size);

            if (newCropRectangle.IsNan())
            {
                ErrorReporter.SendSilentlyAsync(new ArgumentException(
                    $"{nameof(CharacterShapeBoundsCalculator)}.{nameof(this.CalculateCropRectangle)} has arguments that result in a return {nameof(RectangleF)} with one or or more fields set to NaN:\r\n" +
                    $"{nameof(newImageSize)}={newImageSize}\r\n" +
                    $"{nameof(oldImageSize)}={oldImageSize}\r\n" +
                    $"{nameof(oldCropRectangle)}={oldCropRectangle}\r\n" +
                    $"{nameof(offset)}={offset}\r\n")).Forget();
            }

            return newCropRectangle;
        }
        
        public RectangleF CalculateBounds(RectangleF oldShapeBounds, SizeF newRegionOfInterestSize, RectangleF oldImageBounds, RectangleF newImageBounds)
        {
            //No sense adjusting y position as this value is a percentage and won't change
            RectangleF scaledShapeBounds = oldShapeBounds;

            // Width follows the aspect ratio at the current height: height 300 with region 100x200
            // gives width 150. A negative width, from a flipped shape, keeps its sign.
            scaledShapeBounds.Width = Math.Abs(scaledShapeBounds.Height) * newRegionOfInterestSize.Width /
                                      newRegionOfInterestSize.Height;
            if (oldShapeBounds.Width < 0)
            {
                scaledShapeBounds.Width *= -1;
            }

            float offsetX = GetHorizontalOffset(oldShapeBounds, oldImageBounds, scaledShapeBounds, newImageBounds);

            return new RectangleF(
                new PointF(scaledShapeBounds.X + offsetX, scaledShapeBounds.Y),
                scaledShapeBounds.Size);
        }
        
        /// <summary>
        /// Converts each image's left margin into a fraction of its width and applies it to the
        /// matching shape width. Example: old image X 10 of width 100 with old shape width 200
        /// gives 20; new image X 20 of width 100 with new shape width 150 gives 30; the offset is
        /// 10.
        /// </summary>
        static float GetHorizontalOffset(RectangleF oldShapeBounds, RectangleF oldImageBounds, RectangleF newShapeBounds, RectangleF newImageBounds)
        {
            // When neither image has a left margin, no horizontal shift is applied.
            if ((newImageBounds.X == 0) && (oldImageBounds.X == 0))
            {
                return 0;
            }
            float oldX = oldImageBounds.X/oldImageBounds.Width;
            return (newImageBounds.X/newImageBounds.Width*newShapeBounds.Width) - (oldX*oldShapeBounds.Width);
        }
    }
}
