/*
 * Renders SVG documents into GDI+ images and prunes their element trees. ToBitmap and
 * ToEnhancedMetafile fit the document's size within maxSize, create the target image and pass it
 * to RenderSvgToImage. If rendering fails, the new image is disposed and the exception is
 * rethrown. StripElementsOutsideViewbox recurses down the tree, collecting transforms from the
 * root, and removes elements whose transformed bounds miss the view box unless a descendant
 * survives.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

using Zaldaren.Drawing.Imaging;

using Svg;
using Svg.Transforms;

using static System.Drawing.GraphicsUnit;

namespace Zaldaren.Drawing;

public static class SvgDocumentExtensions {
    public static Bitmap ToBitmap(this SvgDocument svgDocument, SizeF maxSize) {
        var originalSize = svgDocument.GetDimensions();
        var targetSize = originalSize.ScaleToFit(maxSize);
        // Pixel sizes round up, so a fit of 50.4 × 30 gives a 51 × 30 bitmap.
        var targetImage = new Bitmap((int)Math.Ceiling(targetSize.Width), (int)Math.Ceiling(targetSize.Height), PixelFormat.Format32bppArgb);
        try {
            RenderSvgToImage(svgDocument, targetImage, originalSize, targetSize);
            return targetImage;
        }
        catch {
            // The caller owns the bitmap only when the method returns, so it is released here
            // before the exception propagates.
            targetImage.Dispose();
            throw;
        }
    }

    public static Metafile ToEnhancedMetafile(this SvgDocument svgDocument, SizeF maxSize) {
        using var _ = GdiSafeLock.Enter();

        var originalSize = svgDocument.GetDimensions();
        var targetSize = originalSize.ScaleToFit(maxSize);
        using var deviceContext = new DeviceContext();
        // The metafile is created from the device context's handle alone; targetSize only sets the
        // drawing scale.
        var targetImage = new Metafile(deviceContext.Hdc, EmfType.EmfPlusDual);
        try {
            RenderSvgToImage(svgDocument, targetImage, originalSize, targetSize);
            return targetImage;
        }
        catch {
            targetImage.Dispose();
            throw;
        }
    }

    public static int StripTextElements(this SvgDocument svgDocument) {
        // The array snapshot lets elements be removed without changing the sequence being
        // enumerated, and its length is the count returned.
        var textElements =  svgDocument.Descendants().OfType<SvgTextBase>().ToArray();
        foreach (var textElement in textElements) {
            textElement.Parent.Children.Remove(textElement);
        }
        return textElements.Length;
    }

    public static void StripElementsOutsideViewbox(this SvgDocument doc) {
        // A new collection receives the document's transforms, so the recursion appends to copies
        // and doc.Transforms is left unchanged.
        var transforms = new SvgTransformCollection();
        if (doc.Transforms is not null) {
            transforms.AddRange(doc.Transforms);
        }
        doc.Children
            .Where(child => StripElementsOutsideViewbox(child, doc.ViewBox, transforms))
            .ToList()
            .ForEach(x => doc.Children.Remove(x));
    }

    private static void RenderSvgToImage(SvgDocument svgDocument, Image targetImage, SizeF originalSize, SizeF targetSize) {
        var scaleX = targetSize.Width / originalSize.Width;
        var scaleY = targetSize.Height / originalSize.Height;
        // Taking the smaller ratio keeps the aspect ratio: fitting 200 × 100 into 100 × 80 gives
        // 0.5 and 0.8, so 0.5 is used.
        var scale = Math.Min(scaleX, scaleY);

        using var graphics = Graphics.FromImage(targetImage);
        var graphicsState = graphics.Save();
        try {
            graphics.Clear(Color.Transparent);
            graphics.ScaleTransform(scale, scale);

            svgDocument.Draw(graphics);

        }
        finally {
            graphics.Restore(graphicsState);
        }
    }

    // Recursive method to filter SVG child nodes
    private static bool StripElementsOutsideViewbox(SvgElement root, SvgViewBox viewBox, SvgTransformCollection parentTransforms) {
        // Returns true when the caller should remove root. Each level copies the inherited
        // transforms before appending its own, so siblings never see each other's transforms.
        var rootTransforms = new SvgTransformCollection();
        rootTransforms.AddRange(parentTransforms);
        if (root.Transforms is not null) {
            rootTransforms.AddRange(root.Transforms);
        }
        bool isVisible = root.IsInViewBox(viewBox, rootTransforms);
        // Filter children of current root
        root.Children
            .Where(child => StripElementsOutsideViewbox(child, viewBox, rootTransforms))
            .ToList()
            .ForEach(x => root.Children.Remove(x));

        // Keep node if it has visible children or is visible
        if (root.Children.Count > 0 || isVisible) {
            return false;
        }

        // Returning true makes the caller's Where clause select this element for removal.
        return true;
    }

    private static bool IsInViewBox(this SvgElement element, SvgViewBox viewBox, SvgTransformCollection elementTransforms) {
        var viewboxBounds = viewBox.GetBounds();
        // Elements that are not ISvgBoundable cannot be measured, so they count as visible.
        if (element is not ISvgBoundable boundable) {
            return true;
        }

        // The collection lists the root's transforms first, so reversing it applies the element's
        // own transforms to its bounds before those of each ancestor.
        var transforms = Enumerable.Reverse(elementTransforms);

        var elementBounds = boundable.CalculateBounds();
        elementBounds = transforms.Aggregate(elementBounds, (current, transform) => current.Transform(transform.Matrix));
        elementBounds = elementBounds.NormalizeRectangle();

        return viewboxBounds.IntersectsWith(elementBounds);
    }

    private static RectangleF GetBounds(this SvgViewBox viewBox) {
        return new RectangleF(viewBox.MinX, viewBox.MinY, viewBox.Width, viewBox.Height);
    }
}
