/*
 * Computes a shape's slide rectangle, rotation, flip flags and aspect lock from its transform, and
 * falls back to the placeholder chain when the shape has no transform of its own. Position and
 * size are converted through the geometry context. They are then shifted or shrunk to undo
 * negative picture-fill crop edges, and finally raised to a minimum of 1 for shapes that are not
 * lines. All results are fixed in the constructor and exposed as read-only properties.
 */
using ElbeLia.Import.PowerPoint.Fills;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Placeholders;
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml.Drawing;
using System.Drawing;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal sealed class BoundsImport
    {
        public BoundsImport(SlidelikePart? slidelikePart, GeometryContext geometryContext, Shapelike shapelike)
        {
            Transformlike? transformInformation = Transformlike.FromShapelike(shapelike);

            // Some elements (like pictures and music files) have offset/extents nulls
            if (transformInformation is null && shapelike.IsPlaceholder)
            {
                // The layout's placeholder transform is tried before the master's, and the first
                // non-null one is used.
                PlaceholderChain chain = new PlaceholderChain(slidelikePart!, shapelike);
                transformInformation = Transformlike.FromShapelike(chain.Layout?.Shapelike) ??
                                       Transformlike.FromShapelike(chain.Master?.Shapelike);
            }

            PointF offset = geometryContext.LogicalPixelPositionFromChild(transformInformation);

            float posX = offset.X;
            float posY = offset.Y;

            PointF size = geometryContext.LogicalPixelSizeFromChild(transformInformation);

            float width = size.X;
            float height = size.Y;

            // shapeWidth and shapeHeight hold the left and top position, and shapeShapeWidth and
            // shapeShapeHeight hold the size. The crop steps below adjust them in pairs.
            float shapeWidth = posX;
            float shapeHeight = posY;
            float shapeShapeWidth = width;
            float shapeShapeHeight = height;

            // Determine if shape has picture fill
            BlipFilllike? blipFill = BlipFilllike.FromAnyChild(shapelike.Element);

            if (blipFill is not null)
            {
                var pictureImport = PictureFillImport.CreateMetadataOnly(blipFill);

                if (pictureImport.SourceRectangle is { } sourceRectangle)
                {
                    // Horizontal adjustment to compensate for slice cropping
                    float croppedWidth = 1.0f - sourceRectangle.Left - sourceRectangle.Right;

                    // A crop that leaves zero span is skipped, which also avoids dividing by zero.
                    if (croppedWidth != 0.0f)
                    {
                        // Only negative crop edges change the bounds. Example: width 200, Left
                        // -0.25 and Right 0 give croppedWidth 1.25 and pixelToMagnitude 160, so
                        // add is 40. X moves right by 40 and the width shrinks to 160.
                        float pixelToMagnitude = width / croppedWidth;
                        if (sourceRectangle.Left < 0)
                        {
                            float add = -sourceRectangle.Left * pixelToMagnitude;

                            shapeWidth += add;
                            shapeShapeWidth -= add;
                        }

                        // A negative right edge only shrinks the width and leaves the position as
                        // it is.
                        if (sourceRectangle.Right < 0)
                        {
                            float add = -sourceRectangle.Right * pixelToMagnitude;
                            shapeShapeWidth -= add;
                        }
                    }

                    // Vertical adjustment to compensate for slice cropping
                    float croppedHeight = 1.0f - sourceRectangle.Top - sourceRectangle.Bottom;

                    if (croppedHeight != 0.0f)
                    {
                        // Same scaling as the horizontal case: a negative top moves Y down and
                        // shrinks the height, and a negative bottom only shrinks the height.
                        float pixelToMagnitude = height / croppedHeight;
                        if (sourceRectangle.Top < 0)
                        {
                            float add = -sourceRectangle.Top * pixelToMagnitude;

                            shapeHeight += add;
                            shapeShapeHeight -= add;
                        }

                        if (sourceRectangle.Bottom < 0)
                        {
                            float add = -sourceRectangle.Bottom * pixelToMagnitude;

                            shapeShapeHeight -= add;
                        }
                    }
                }
            }

            // PowerPoint allows shapes to have zero width and zero height.
            // Use a minimum size for everything that is not a line
            bool isLine = shapelike.PresetGeometry?.Preset.Nullable() is
                ShapeTypeValues.Line or ShapeTypeValues.LineInverse or ShapeTypeValues.StraightConnector1;

            // Lines keep their extent even when it is zero, so a flat horizontal line stays 0
            // tall. Every other shape is raised to at least 1 in each axis.
            if (!isLine && shapeShapeWidth < 1)
            {
                shapeShapeWidth = 1;
            }

            if (!isLine && shapeShapeHeight < 1)
            {
                shapeShapeHeight = 1;
            }

            // Build rectangle and save
            Bounds = new RectangleF(shapeWidth, shapeHeight, shapeShapeWidth, shapeShapeHeight);

            // Get rotation
            Rotation = transformInformation is null ? 0 : OpenXmlTypes.DegreesFromAngle(transformInformation.Rotation);

            // Without any transform the flips default to false and the rotation to 0.
            HorizontalFlip = transformInformation?.HorizontalFlip ?? false;
            VerticalFlip = transformInformation?.VerticalFlip ?? false;

            // A null NoChangeAspect counts as unlocked.
            LockAspectRatio = shapelike.NoChangeAspect == true;
        }

        public RectangleF Bounds { get; }

        public float Rotation { get; }

        public bool HorizontalFlip { get; }

        public bool VerticalFlip { get; }

        public bool LockAspectRatio { get; }
    }
}
