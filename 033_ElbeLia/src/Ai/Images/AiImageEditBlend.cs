/*
 * Cuts an edited picture into a transparent layer that sits over the original, trims or splits
 * such layers, and lays them back down. All of it works on BGRA byte arrays read from WPF bitmaps
 * and on one-byte-per-pixel masks of width × height. TakeChanges lays both pictures over white and
 * resizes the edit to the original's size. It can widen the chosen areas into pixels that blurred
 * channel differences or new Sobel edges mark as changed. It then softens the weights with Fade,
 * fits the edit's colours to the original where the weights are zero, and writes them as alpha in
 * CreateLayer. KeepChanged, KeepTransparency and Flatten take such a layer further, and Slide,
 * Reach, FillHoles and Fade serve as the shared mask tools.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ElbeLia.Ai.Images
{
    internal static class AiImageEditBlend
    {
        internal const int KeptOverlap = 2;

        /// <summary>
        /// Width of the soft cut edge as a share of the longer side: a 1000 × 800 picture gives
        /// ceil(15) = 15 pixels, and small pictures never go below MinimumCutOutFade.
        /// </summary>
        private const double FadeShare = 0.015;
        private const int MinimumCutOutFade = 4;
        /// <summary>
        /// Sets how many Reach steps the areas may grow in TakeChanges, 250 for a 1000-pixel side.
        /// Each step moves one pixel left, right, up or down, so this counts a walking distance,
        /// not a straight line.
        /// </summary>
        private const double TakeReachShare = 0.25;
        /// <summary>
        /// Share used by MeasureEdgeFade. At 1000 pixels it gives 35, which is wider than the
        /// 15-pixel cut fade.
        /// </summary>
        private const double EdgeFadeShare = 0.035;

        /// <summary>
        /// Blur radius for KeepChanged's difference maps. At 1000 pixels it rounds to 4, giving a
        /// 9-pixel window.
        /// </summary>
        private const double ChangedSmoothingShare = 0.004;

        /// <summary>
        /// Both FaintChange and ClearChange are compared with |blurred difference − NoDifference|,
        /// which runs from 0 to 128.
        /// </summary>
        private const int FaintChange = 14;

        private const int ClearChange = 32;

        /// <summary>
        /// At 1000 pixels this gives round(6) = 6, above MinimumChangedFade. Fade grows by 3 pixels
        /// of that and blurs over the other 3.
        /// </summary>
        private const double ChangedFadeShare = 0.006;
        private const int MinimumChangedFade = 3;

        /// <summary>
        /// In colour-only mode the clear threshold is half the strongest visible change, kept
        /// between MinimumColorChange and ClearChange.
        /// </summary>
        private const double ColorChangeShare = 0.5;
        private const int MinimumColorChange = 6;
        /// <summary>
        /// At 1000 pixels FindChanges blurs with radius 10, a 21 × 21 window. A pixel counts as
        /// changed once the blurred deviation exceeds ChangeThreshold.
        /// </summary>
        private const double SmoothingShare = 0.01;
        private const int ChangeThreshold = 24;
        /// <summary>
        /// Shows how far an edge of the original may lie from an edge of the edit and still count
        /// as the same edge. At 1000 pixels that is max(2, 2) = 2.
        /// </summary>
        private const double OutlineShiftShare = 0.002;
        private const int MinimumOutlineShift = 2;

        private const double OutlineWidthShare = 0.005;
        private const int MinimumOutlineWidth = 2;

        /// <summary>
        /// Signed differences are stored as 128 + difference so they fit a byte. Anything beyond
        /// −128 or +127 is clamped at 0 or 255.
        /// </summary>
        private const int NoDifference = 128;

        /// <summary>
        /// Fade splits its blur into at most this many box passes. Repeated box blurs give a
        /// smoother fall-off than a single wide one.
        /// </summary>
        private const int BlurPasses = 3;

        /// <summary>
        /// FitColors needs at least 5 % of all pixels to compare. Pixels that differ from the
        /// typical shift by more than MatchOutlier are left out first, and channel spreads under
        /// MinimumMatchSpread aren't stretched.
        /// </summary>
        private const double MinimumMatchShare = 0.05;
        private const int MatchOutlier = 40;
        private const double MinimumMatchSpread = 1d;
        private const byte MaskThreshold = 128;
        /// <summary>
        /// Bgra32 layout: byte 0 is blue, 1 green, 2 red and 3 alpha, so the colour channels are
        /// the first three.
        /// </summary>
        private const int Channels = 4;
        private const int ColorChannels = 3;
        private const int AlphaChannel = 3;

        // Everything the edit changed, cut out as a transparent layer. `Flatten` puts it back
        // into the original. The edges fade into the original, so there's no hard outline
        // around the cut.
        public static BitmapSource TakeChanges(BitmapSource original, BitmapSource edited, BitmapSource areas, AiImageEditSides edges = AiImageEditSides.None, bool reaches = true)
        {
            // The mask from `areas` is indexed with the original's width and height, so it must be
            // that size. The edit may have any size because it is resampled.
            int width = original.PixelWidth;
            int height = original.PixelHeight;
            int scale = Math.Max(width, height);
            int fade = Math.Max(MinimumCutOutFade, (int)Math.Ceiling(scale * FadeShare));

            // Laying both pictures over white before TakeOpacity makes them opaque lets
            // transparency count twice: once as white colour and once in the opacity arrays
            // compared by FindChanges.
            byte[] originalPixels = OverWhiteKeepingAlpha(ReadPixels(original));
            var originalOpacity = TakeOpacity(originalPixels);

            byte[] mask = ReadMask(areas);

            // The edit is laid over white before resampling, so transparent pixels blend as white
            // rather than as their hidden colour.
            var editedFull = OverWhiteKeepingAlpha(ReadPixels(edited));
            byte[] editedPixels = Resample(editedFull, edited.PixelWidth, edited.PixelHeight, width, height);
            var editedOpacity = TakeOpacity(editedPixels);

            // With `reaches` the areas grow into the surrounding pixels that really changed.
            byte[] weights = mask;
            if (reaches)
            {
                // Colours are matched in the copy only, so the changes are measured without
                // an overall colour shift counting as change.
                var editedForMasks = (byte[])editedPixels.Clone();
                // The fit is measured only where the faded mask is zero, outside the areas and
                // their fade margin, so the edited region itself doesn't skew it.
                MatchColors(editedForMasks, originalPixels, Fade(mask, width, height, fade));

                // For a 1000 × 800 picture the blur radius is max(1, round(10)) = 10.
                byte[] changed = FindChanges(originalPixels, editedForMasks, width, height, Math.Max(1, (int)Math.Round(scale * SmoothingShare)), originalOpacity, editedOpacity);
                AddNewOutlines(changed, originalPixels, editedForMasks, width, height, Math.Max(MinimumOutlineShift, (int)Math.Round(scale * OutlineShiftShare)));

                // Reach keeps every mask pixel and adds changed pixels connected to it, so changes
                // that don't touch an area are never taken.
                weights = Reach(mask, changed, width, height, (int)Math.Ceiling(scale * TakeReachShare));
            }

            byte[] fadedCutPixels = Fade(weights, width, height, fade);

            // The second fit is measured where the final weights are zero, where only the original
            // will show, and it recolours every pixel, including those inside the layer. The
            // edit's colours then meet the original's at the fade.
            MatchColors(editedPixels, originalPixels, fadedCutPixels);

            // CreateLayer writes the weights into editedPixels' alpha in place, and that array
            // becomes the layer.
            return CreateLayer(original, editedPixels, fadedCutPixels, MeasureEdgeFade(width, height), edges);
        }

        // How far inside the picture's edges the layer fades out, so the edges aren't a hard line.
        internal static int MeasureEdgeFade(int width, int height)
        {
            // For 1000 pixels this is max(max(4, 15), 35) = 35. For a 100 × 50 picture it is
            // max(max(4, 2), 4) = 4.
            int scale = Math.Max(width, height);
            return Math.Max(Math.Max(MinimumCutOutFade, (int)Math.Ceiling(scale * FadeShare)), (int)Math.Ceiling(scale * EdgeFadeShare));
        }

        // Keeps only the parts of the layer that differ from the picture under it.
        public static BitmapSource KeepChanged(BitmapSource under, BitmapSource layer, bool colorOnly = false, BitmapSource transparentUnder = null, BitmapSource edited = null)
        {
            // `under` must be the layer's size, and so must `transparentUnder` when given. The
            // edit is resampled to fit.
            int width = layer.PixelWidth;
            int height = layer.PixelHeight;
            int scale = Math.Max(width, height);
            // This array is the result. Only its alpha is changed, at the end.
            var pixels = ReadPixels(layer);
            var underPixels = ReadPixels(under);

            // With a transparent view of the picture, the opacity of the edit is compared too.
            bool seeThrough = transparentUnder != null && edited != null;
            var transparentPixels = seeThrough ? ReadPixels(transparentUnder) : null;
            var editedFull = seeThrough ? ResizeKeepingTransparency(edited, width, height) : null;

            int smoothing = Math.Max(1, (int)Math.Round(scale * ChangedSmoothingShare));
            var changes = new byte[width * height];
            var difference = new byte[width * height];
            // Three colour aspects are compared. With the transparent view a fourth compares
            // alpha, so pictureViews is 3 or 4.
            int pictureViews = seeThrough ? ColorChannels + 1 : ColorChannels;
            int aspect = 0;
            while (aspect < pictureViews)
            {
                for (int pixel = 0; pixel < difference.Length; pixel++)
                {
                    int index = pixel * Channels + aspect;

                    // Aspect 3 is the alpha byte. It compares the edit's opacity with the
                    // transparent picture's, while aspects 0–2 compare layer colours with the
                    // picture under it.
                    difference[pixel] = aspect == ColorChannels
                        ? (byte)Math.Clamp(NoDifference + editedFull[index] - transparentPixels[index], 0, 255)
                        : (byte)Math.Clamp(NoDifference + pixels[index] - underPixels[index], 0, 255);
                }
                // Blurred along rows and then along columns, so isolated noise doesn't count.
                var blurred = Slide(Slide(difference, width, height, smoothing, true, true), width, height, smoothing, false, true);
                for (int pixel = 0; pixel < blurred.Length; pixel++)
                {
                    // Each pixel keeps its strongest deviation over all aspects, from 0 to 128.
                    changes[pixel] = Math.Max(changes[pixel], (byte)Math.Abs(blurred[pixel] - NoDifference));
                }
                aspect++;
            }

            int shift = Math.Max(MinimumOutlineShift, (int)Math.Round(scale * OutlineShiftShare));
            var newOutlines = new byte[width * height];
            // New edges in the layer, away from edges of the picture under it, are marked on top
            // of the zeroed array.
            AddNewOutlines(newOutlines, underPixels, pixels, width, height, shift);
            // The new edges are widened by `shift`, so nearby pixels can bridge gaps between them
            // during the flood below.
            var lowMatches = Slide(Slide(newOutlines, width, height, shift, true, false), width, height, shift, false, false);

            // Faint changes only count where they connect to a clear one.
            int strong = ClearChange;
            if (colorOnly)
            {
                // The threshold follows the strongest visible change.
                int visible = 0;
                for (int pixel = 0; pixel < changes.Length; pixel++)
                {
                    // Only pixels the layer actually shows decide the threshold.
                    visible = pixels[pixel * Channels + AlphaChannel] != 0 ? Math.Max(visible, changes[pixel]) : visible;
                }
                // Math.Round rounds halves to even. For example, a strongest change of 21 gives
                // 10.5 → 10, so strong is 10 and faint is min(14, 10) = 10, while 100 gives 50,
                // which is clamped to 32.
                strong = Math.Clamp((int)Math.Round(visible * ColorChangeShare), MinimumColorChange, ClearChange);
            }
            // Because faint never exceeds strong, every clear change is also a changed stroke.
            int faint = Math.Min(FaintChange, strong);
            var changedStrokes = new byte[width * height];
            var clearChanges = new byte[width * height];
            var reviewHeat = new byte[width * height];
            for (int pixel = 0; pixel < changes.Length; pixel++)
            {
                bool visible = pixels[pixel * Channels + AlphaChannel] != 0;
                // A stroke is any visible pixel with at least a faint change or a new edge.
                changedStrokes[pixel] = visible && (changes[pixel] >= faint || newOutlines[pixel] != 0) ? (byte)255 : (byte)0;
                clearChanges[pixel] = visible && changes[pixel] >= strong ? (byte)255 : (byte)0;
                // Pixels the flood may pass through are the strokes plus the widened new edges.
                reviewHeat[pixel] = visible && lowMatches[pixel] != 0 ? (byte)255 : changedStrokes[pixel];
            }

            // An unlimited distance turns Reach into a full flood from the clear changes through
            // reviewHeat.
            var grown = Reach(clearChanges, reviewHeat, width, height, int.MaxValue);
            for (int pixel = 0; pixel < grown.Length; pixel++)
            {
                // Pixels reached only through the widened edges are dropped again, so they can
                // connect strokes but never be kept themselves.
                grown[pixel] = changedStrokes[pixel] != 0 ? grown[pixel] : (byte)0;
            }
            // Unchanged pixels fully enclosed by kept strokes are kept too.
            byte[] filled = FillHoles(grown, width, height);
            byte[] opening = Fade(filled, width, height, Math.Max(MinimumChangedFade, (int)Math.Round(scale * ChangedFadeShare)));
            for (int pixel = 0; pixel < opening.Length; pixel++)
            {
                int index = pixel * Channels + AlphaChannel;
                // Scales the layer's alpha by the mask with rounding. A value of 255 keeps it and
                // 0 hides the pixel.
                pixels[index] = (byte)((pixels[index] * opening[pixel] + 127) / 255);
            }

            var kept = BitmapSource.Create(width, height, layer.DpiX, layer.DpiY, PixelFormats.Bgra32, null, pixels, width * Channels);
            kept.Freeze();
            return kept;
        }

        // Splits the layer into what the edit draws and what it cuts away: where the edited
        // picture is partly transparent, its colours are taken back off the white it was laid on,
        // and the rest of the layer's opacity becomes a cut. Without any cut the second one is null.
        public static (BitmapSource, BitmapSource) KeepTransparency(BitmapSource original, BitmapSource edited, BitmapSource layer)
        {
            // The layer is assumed to be the original's size, and the edit is resampled to that
            // size.
            int width = original.PixelWidth;
            int height = original.PixelHeight;
            byte[] editedPixels = ResizeKeepingTransparency(edited, width, height);
            byte[] pixels = ReadPixels(layer);
            var cutPixels = new byte[pixels.Length];
            bool cutsAway = false;
            for (int index = 0; index < pixels.Length; index += Channels)
            {
                double layerOpacity = pixels[index + AlphaChannel] / 255d;
                double editedOpacity = editedPixels[index + AlphaChannel] / 255d;
                if (layerOpacity != 0d)
                {
                    // Undoes the white backing added by OverWhiteKeepingAlpha. For example,
                    // opacity 0.5 and a shown colour of 200 give (200 − 127.5) / 0.5 = 145.
                    if (editedOpacity > 0d && editedOpacity < 1d)
                    {
                        for (int channel = 0; channel < ColorChannels; channel++)
                        {
                            double color = (pixels[index + channel] - 255d * (1d - editedOpacity)) / editedOpacity;
                            pixels[index + channel] = (byte)Math.Clamp(Math.Round(color), 0d, 255d);
                        }
                    }
                    // Flattening the cut and then the drawn part must equal the layer at opacity L
                    // over the original, with its colour laid over white at opacity a. That needs
                    // drawn = L·a and (1 − cut)(1 − drawn) = 1 − L, so cut = L(1 − a) / (1 − L·a).
                    // For example, L = 1 and a = 0.5 give drawn 0.5 and cut 1.
                    double drawn = layerOpacity * editedOpacity;
                    // When drawn is 1 both L and a are 1. The formula would be 0 / 0, and no cut
                    // is needed.
                    double cut = drawn >= 1d ? 0d : layerOpacity * (1d - editedOpacity) / (1d - drawn);
                    pixels[index + AlphaChannel] = (byte)Math.Round(drawn * 255d);
                    cutPixels[index + AlphaChannel] = (byte)Math.Round(cut * 255d);
                    // The cut layer's colour bytes stay zero, because Flatten reads only its
                    // alpha.
                    cutsAway |= cutPixels[index + AlphaChannel] > 0;
                }
            }

            var kept = BitmapSource.Create(width, height, original.DpiX, original.DpiY, PixelFormats.Bgra32, null, pixels, width * Channels);
            kept.Freeze();
            // Pixels whose layer opacity was zero are never touched, so their cut alpha stays 0.
            if (!cutsAway)
            {
                return (kept, null);
            }

            var cutAway = BitmapSource.Create(width, height, original.DpiX, original.DpiY, PixelFormats.Bgra32, null, cutPixels, width * Channels);
            cutAway.Freeze();
            return (kept, cutAway);
        }

        private static byte[] ResizeKeepingTransparency(BitmapSource edited, int width, int height)
        {
            return Resample(OverWhiteKeepingAlpha(ReadPixels(edited)), edited.PixelWidth, edited.PixelHeight, width, height);
        }

        // The colours as they look over white; the opacity itself is kept.
        private static byte[] OverWhiteKeepingAlpha(byte[] pixels)
        {
            var result = (byte[])pixels.Clone();
            for (int index = 0; index < result.Length; index += Channels)
            {
                byte alpha = result[index + AlphaChannel];
                for (int channel = 0; channel < ColorChannels; channel++)
                {
                    // Each colour is rounded as c·a + 255·(255 − a) over 255. For example, black
                    // at alpha 128 becomes 32512 / 255 = 127.
                    result[index + channel] = (byte)((result[index + channel] * alpha + 255 * (255 - alpha) + 127) / 255);
                }
            }
            return result;
        }

        // Returns the opacity and makes the pixels themselves opaque.
        private static byte[] TakeOpacity(byte[] pixels)
        {
            // Modifies the array it is given, so callers take the opacity before using the now
            // opaque pixels.
            var opacity = new byte[pixels.Length / Channels];
            for (int pixel = 0; pixel < opacity.Length; pixel++)
            {
                opacity[pixel] = pixels[pixel * Channels + AlphaChannel];
                pixels[pixel * Channels + AlphaChannel] = 255;
            }
            return opacity;
        }

        // Everything not reachable from the border without crossing the mask.
        internal static byte[] FillHoles(byte[] mask, int width, int height)
        {
            // A mask of all zeros is reached everywhere and comes back as all zeros.
            var outside = new bool[mask.Length];
            var queue = new Queue<int>();

            void Visit(int pixel)
            {
                if (!outside[pixel] && mask[pixel] == 0)
                {
                    outside[pixel] = true;
                    queue.Enqueue(pixel);
                }
            }

            // The flood starts from every empty pixel on the four borders.
            for (int x = 0; x < width; x++)
            {
                Visit(x);
                Visit((height - 1) * width + x);
            }
            for (int y = 0; y < height; y++)
            {
                Visit(y * width);
                Visit(y * width + width - 1);
            }
            // A breadth-first walk over left, right, up and down neighbours. Diagonal gaps don't
            // let the outside in.
            while (queue.Count > 0)
            {
                int pixel = queue.Dequeue();
                int x = pixel % width;
                if (x > 0) Visit(pixel - 1);
                if (x < width - 1) Visit(pixel + 1);
                if (pixel >= width) Visit(pixel - width);
                if (pixel + width < mask.Length) Visit(pixel + width);
            }

            var filled = new byte[mask.Length];
            for (int pixel = 0; pixel < mask.Length; pixel++)
            {
                // Pixels set in the mask are never visited either, so they stay set, along with
                // every enclosed empty pixel.
                filled[pixel] = outside[pixel] ? (byte)0 : (byte)255;
            }
            return filled;
        }

        /// <summary>
        /// Overwrites the alpha of editedPixels in place and wraps that same array as the layer.
        /// </summary>
        private static BitmapSource CreateLayer(BitmapSource original, byte[] editedPixels, byte[] weights, int fade, AiImageEditSides edges = AiImageEditSides.None)
        {
            int width = original.PixelWidth;
            int height = original.PixelHeight;
            bool touchedLeft = (edges & AiImageEditSides.Left) == 0;
            bool touchedTop = (edges & AiImageEditSides.Top) == 0;
            bool touchedRight = (edges & AiImageEditSides.Right) == 0;
            bool touchedBottom = (edges & AiImageEditSides.Bottom) == 0;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int pixel = y * width + x;
                    // Sides named in `edges` don't fade out.
                    int distance = Math.Min(Math.Min(touchedLeft ? x : fade, touchedTop ? y : fade), Math.Min(touchedRight ? width - 1 - x : fade, touchedBottom ? height - 1 - y : fade));
                    // Inside the edge fade the weight falls off linearly. With a fade of 35, a
                    // weight of 255 at x = 7 on a fading side becomes 255·7/35 = 51, and at x = 0
                    // it becomes 0.
                    int weight = distance >= fade ? weights[pixel] : weights[pixel] * distance / fade;
                    editedPixels[pixel * Channels + AlphaChannel] = (byte)weight;
                }
            }

            var layer = BitmapSource.Create(width, height, original.DpiX, original.DpiY, PixelFormats.Bgra32, null, editedPixels, width * Channels);
            layer.Freeze();
            return layer;
        }

        /// <summary>
        /// Returns a picture 4 pixels wider and taller with black colour everywhere. A 2-pixel
        /// border is fully opaque, and inside it each pixel's alpha is 255 minus the source alpha.
        /// </summary>
        internal static BitmapSource InvertOpacity(BitmapSource image)
        {
            int width = image.PixelWidth;
            int height = image.PixelHeight;
            var pixels = ReadPixels(image);
            int scaledWidth = width + 4;
            int scaledHeight = height + 4;
            var scaled = new byte[scaledWidth * scaledHeight * Channels];
            // Every alpha byte starts at 255, and the loop below overwrites only the inner area.
            for (int index = AlphaChannel; index < scaled.Length; index += Channels)
            {
                scaled[index] = 255;
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int target = ((y + 2) * scaledWidth + x + 2) * Channels + AlphaChannel;
                    scaled[target] = (byte)(255 - pixels[(y * width + x) * Channels + AlphaChannel]);
                }
            }
            var scaledImage = BitmapSource.Create(scaledWidth, scaledHeight, image.DpiX, image.DpiY, PixelFormats.Bgra32, null, scaled, scaledWidth * Channels);
            scaledImage.Freeze();
            return scaledImage;
        }

        // Lays the layer over the original; where `cut` is opaque, the original is first made white.
        public static BitmapSource Flatten(BitmapSource original, BitmapSource layer, BitmapSource cut = null)
        {
            // Both layers must have the original's size. The original's own alpha is left as it
            // was.
            var pixels = ReadPixels(original);
            var layerPixels = ReadPixels(layer);
            var cutPixels = cut != null ? ReadPixels(cut) : null;
            for (int pixel = 0; pixel < pixels.Length / Channels; pixel++)
            {
                int alpha = layerPixels[pixel * Channels + AlphaChannel];
                int cutAway = cutPixels != null ? cutPixels[pixel * Channels + AlphaChannel] : 0;
                for (int channel = 0; channel < 3; channel++)
                {
                    int index = pixel * Channels + channel;
                    // The cut first moves the original towards white: a cut alpha of 255 gives
                    // pure white. The layer is then blended on by its alpha.
                    int seen = (pixels[index] * (255 - cutAway) + 255 * cutAway + 127) / 255;
                    pixels[index] = (byte)((seen * (255 - alpha) + layerPixels[index] * alpha + 127) / 255);
                }
            }

            var flattened = BitmapSource.Create(original.PixelWidth, original.PixelHeight, original.DpiX, original.DpiY, PixelFormats.Bgra32, null, pixels, original.PixelWidth * Channels);
            flattened.Freeze();
            return flattened;
        }

        /// <summary>
        /// The pixel arrays are expected to be opaque and laid over white. The opacity arrays hold
        /// the alpha taken before that.
        /// </summary>
        internal static byte[] FindChanges(byte[] original, byte[] edited, int width, int height, int smoothing, byte[] originalOpacity, byte[] editedOpacity)
        {
            var changes = new byte[width * height];
            var difference = new byte[width * height];

            void MarkChanges()
            {
                var blurred = Slide(Slide(difference, width, height, smoothing, true, true), width, height, smoothing, false, true);
                for (int pixel = 0; pixel < blurred.Length; pixel++)
                {
                    // The box blur spreads a single-pixel difference over the whole window. At
                    // radius 10 even a full 127 shift on one pixel moves the average by less than
                    // 1, so only changes over wider patches pass the threshold.
                    if (Math.Abs(blurred[pixel] - NoDifference) > ChangeThreshold)
                    {
                        changes[pixel] = 255;
                    }
                }
            }

            // A pixel is marked once if any colour channel passes the threshold, and marks are
            // never cleared.
            for (int channel = 0; channel < ColorChannels; channel++)
            {
                for (int pixel = 0; pixel < difference.Length; pixel++)
                {
                    int index = pixel * Channels + channel;
                    difference[pixel] = (byte)Math.Clamp(NoDifference + edited[index] - original[index], 0, 255);
                }
                MarkChanges();
            }

            for (int pixel = 0; pixel < difference.Length; pixel++)
            {
                // Opacity changes are blurred and tested in the same way as colour changes.
                difference[pixel] = (byte)Math.Clamp(NoDifference + editedOpacity[pixel] - originalOpacity[pixel], 0, 255);
            }
            MarkChanges();

            return changes;
        }

        // Outlines in the edit that have no outline of the original near them count as changes.
        private static void AddNewOutlines(byte[] changes, byte[] original, byte[] edited, int width, int height, int shift)
        {
            var originalOutlines = MeasureOutlines(original, width, height);
            var editedOutlines = MeasureOutlines(edited, width, height);

            for (int aspect = 0; aspect < originalOutlines.Length; aspect++)
            {
                var oldOnly = new byte[changes.Length];
                for (int pixel = 0; pixel < oldOnly.Length; pixel++)
                {
                    // A weaker threshold, 12, is used for the original than the 24 required of the
                    // edit, so even a faint old edge near a strong new one keeps it from counting.
                    oldOnly[pixel] = originalOutlines[aspect][pixel] >= 12 ? (byte)255 : (byte)0;
                }
                // Dilation along rows and then columns marks every pixel within `shift` steps in a
                // square around an old edge.
                var nearOld = Slide(Slide(oldOnly, width, height, shift, true, false), width, height, shift, false, false);
                for (int pixel = 0; pixel < changes.Length; pixel++)
                {
                    // Horizontal and vertical edges are checked separately, so a new edge beside
                    // an old one running the other way still counts.
                    if (editedOutlines[aspect][pixel] >= ChangeThreshold && nearOld[pixel] == 0)
                    {
                        changes[pixel] = 255;
                    }
                }
            }
        }

        // Edge strength across and down, the strongest over the colour channels.
        private static byte[][] MeasureOutlines(byte[] pixels, int width, int height)
        {
            var outlines = new[] { new byte[width * height], new byte[width * height] };
            var brightness = new byte[width * height];
            for (int channel = 0; channel < ColorChannels; channel++)
            {
                for (int pixel = 0; pixel < brightness.Length; pixel++)
                {
                    brightness[pixel] = pixels[pixel * Channels + channel];
                }

                // A 3 × 3 box blur first damps pixel noise before the gradient.
                var blurred = Slide(Slide(brightness, width, height, 1, true, true), width, height, 1, false, true);
                // Border pixels are skipped and keep a strength of 0.
                for (int y = 1; y < height - 1; y++)
                {
                    for (int x = 1; x < width - 1; x++)
                    {
                        int pixel = y * width + x;
                        // Sobel weights 1, 2, 1 on the right minus the left column, and the same
                        // below minus above for `down`. The largest possible magnitude is 4 × 255,
                        // so dividing by 4 keeps it within a byte.
                        int across = blurred[pixel - width + 1] + 2 * blurred[pixel + 1] + blurred[pixel + width + 1]
                            - blurred[pixel - width - 1] - 2 * blurred[pixel - 1] - blurred[pixel + width - 1];
                        int down = blurred[pixel + width - 1] + 2 * blurred[pixel + width] + blurred[pixel + width + 1]
                            - blurred[pixel - width - 1] - 2 * blurred[pixel - width] - blurred[pixel - width + 1];
                        outlines[0][pixel] = (byte)Math.Max(outlines[0][pixel], Math.Min(255, Math.Abs(across) / 4));
                        outlines[1][pixel] = (byte)Math.Max(outlines[1][pixel], Math.Min(255, Math.Abs(down) / 4));
                    }
                }
            }
            return outlines;
        }

        // Everything within `distance` pixels, without stepping into pixels that didn't really change.
        internal static byte[] Reach(byte[] areas, byte[] changes, int width, int height, int distance)
        {
            // Starting pixels are kept whatever `changes` holds there.
            var reached = (byte[])areas.Clone();
            var front = new List<int>();
            var next = new List<int>();

            void Take(int pixel)
            {
                if (reached[pixel] == 0 && changes[pixel] != 0)
                {
                    reached[pixel] = 255;
                    next.Add(pixel);
                }
            }

            for (int pixel = 0; pixel < reached.Length; pixel++)
            {
                if (reached[pixel] != 0)
                {
                    front.Add(pixel);
                }
            }
            // Each step expands the whole front by one ring. It stops after `distance` steps or
            // when nothing new was taken.
            for (int step = 0; step < distance && front.Count > 0; step++)
            {
                foreach (int pixel in front)
                {
                    int x = pixel % width;
                    if (x > 0) Take(pixel - 1);
                    if (x < width - 1) Take(pixel + 1);
                    if (pixel >= width) Take(pixel - width);
                    if (pixel + width < reached.Length) Take(pixel + width);
                }
                (front, next) = (next, front);
                next.Clear();
            }
            return reached;
        }

        // The areas as a grey mask that fades out over `distance` pixels.
        public static BitmapSource FadeOut(BitmapSource areas, int distance)
        {
            int width = areas.PixelWidth;
            int height = areas.PixelHeight;
            // ReadMask turns the areas into 0 or 255 first, so the grey levels come only from
            // Fade.
            byte[] faded = Fade(ReadMask(areas), width, height, distance);
            var fadedImage = BitmapSource.Create(width, height, areas.DpiX, areas.DpiY, PixelFormats.Gray8, null, faded, width);
            fadedImage.Freeze();
            return fadedImage;
        }

        // Draws a red line around the outside of the area.
        public static BitmapSource DrawOutline(BitmapSource picture, BitmapSource area)
        {
            int width = picture.PixelWidth;
            int height = picture.PixelHeight;
            // At a 1000-pixel side the line is max(2, 5) = 5 pixels wide.
            int outlineWidth = Math.Max(MinimumOutlineWidth, (int)Math.Round(Math.Max(width, height) * OutlineWidthShare));
            byte[] mask = ReadMask(area);
            // Square dilation of the mask by the line width.
            byte[] grown = Slide(Slide(mask, width, height, outlineWidth, true, false), width, height, outlineWidth, false, false);
            byte[] pixels = ReadPixels(picture);
            for (int pixel = 0; pixel < mask.Length; pixel++)
            {
                // Only the ring outside the area is painted, so the area itself stays visible.
                // Bytes 0, 0, 255 are blue, green, red, and alpha is kept.
                if (grown[pixel] != 0 && mask[pixel] == 0)
                {
                    pixels[pixel * Channels] = 0;
                    pixels[pixel * Channels + 1] = 0;
                    pixels[pixel * Channels + 2] = 255;
                }
            }
            var outlined = BitmapSource.Create(width, height, picture.DpiX, picture.DpiY, PixelFormats.Bgra32, null, pixels, width * Channels);
            outlined.Freeze();
            return outlined;
        }

        // Grows the areas by half the distance, then blurs them over the other half.
        internal static byte[] Fade(byte[] areas, int width, int height, int distance)
        {
            // For example, distance 15 gives half 7: a 7-pixel growth, then 3 blur passes of
            // radius 2. Distances under 2 only turn any nonzero value into 255.
            int half = distance / 2;
            byte[] faded = Slide(Slide(areas, width, height, half, true, false), width, height, half, false, false);
            int passes = Math.Clamp(half, 1, BlurPasses);
            int radius = half / passes;
            for (int pass = 0; pass < passes; pass++)
            {
                faded = Slide(Slide(faded, width, height, radius, true, true), width, height, radius, false, true);
            }
            return faded;
        }

        // Fits the edited colours onto the original's, measured where the weights are zero.
        // Pixels that differ far more than is typical are left out of the fit when possible.
        internal static void MatchColors(byte[] edited, byte[] original, byte[] weights)
        {
            var typicalShift = new int[ColorChannels];
            for (int channel = 0; channel < ColorChannels; channel++)
            {
                // Differences run from −255 to +255, so 511 bins are offset by 255.
                var counts = new int[511];
                int total = 0;
                for (int pixel = 0; pixel < weights.Length; pixel++)
                {
                    if (weights[pixel] == 0)
                    {
                        int index = pixel * Channels + channel;
                        counts[edited[index] - original[index] + 255]++;
                        total++;
                    }
                }
                int running = 0;
                for (int shift = 0; shift < counts.Length; shift++)
                {
                    running += counts[shift];
                    // The first bin where the running count reaches half the total is the median
                    // shift. With no zero-weight pixels this stops at −255, but both fits then
                    // return null and nothing changes.
                    if (running * 2 >= total)
                    {
                        typicalShift[channel] = shift - 255;
                        break;
                    }
                }
            }

            var outliers = new bool[weights.Length];
            for (int pixel = 0; pixel < weights.Length; pixel++)
            {
                int index = pixel * Channels;
                for (int channel = 0; channel < ColorChannels; channel++)
                {
                    // A pixel is left out if any channel is more than 40 away from that channel's
                    // median shift.
                    if (Math.Abs(edited[index + channel] - original[index + channel] - typicalShift[channel]) > MatchOutlier)
                    {
                        outliers[pixel] = true;
                        break;
                    }
                }
            }

            // If leaving outliers out drops the sample below 5 %, the fit is retried with every
            // zero-weight pixel. If that also fails, the colours stay as they are.
            var curves = FitColors(edited, original, weights, outliers) ?? FitColors(edited, original, weights, null);
            if (curves == null)
            {
                return;
            }
            for (int index = 0; index < edited.Length; index += Channels)
            {
                for (int channel = 0; channel < ColorChannels; channel++)
                {
                    // The curves are applied to every pixel, not only to those that were measured.
                    edited[index + channel] = curves[channel][edited[index + channel]];
                }
            }
        }

        // A lookup per channel that gives the edited colours the original's level and spread,
        // or null when too few pixels can be compared.
        private static byte[][] FitColors(byte[] edited, byte[] original, byte[] weights, bool[] leftOut)
        {
            long count = 0;
            var editedSum = new double[ColorChannels];
            var editedSquares = new double[ColorChannels];
            var originalSum = new double[ColorChannels];
            var originalSquares = new double[ColorChannels];
            for (int pixel = 0; pixel < weights.Length; pixel++)
            {
                int index = pixel * Channels;
                if (weights[pixel] == 0 && (leftOut == null || !leftOut[pixel]))
                {
                    count++;
                    for (int channel = 0; channel < ColorChannels; channel++)
                    {
                        double editedValue = edited[index + channel];
                        double originalValue = original[index + channel];
                        editedSum[channel] += editedValue;
                        editedSquares[channel] += editedValue * editedValue;
                        originalSum[channel] += originalValue;
                        originalSquares[channel] += originalValue * originalValue;
                    }
                }
            }
            // For 1000 × 800 pixels at least 40000 must be compared.
            if (count < weights.Length * MinimumMatchShare)
            {
                return null;
            }

            var curves = new byte[ColorChannels][];
            for (int channel = 0; channel < ColorChannels; channel++)
            {
                double editedMean = editedSum[channel] / count;
                double originalMean = originalSum[channel] / count;
                double editedSpread = Math.Sqrt(Math.Max(0d, editedSquares[channel] / count - editedMean * editedMean));
                double originalSpread = Math.Sqrt(Math.Max(0d, originalSquares[channel] / count - originalMean * originalMean));
                // Nearly flat channels aren't stretched, so the fit only shifts them.
                double stretch = editedSpread >= MinimumMatchSpread && originalSpread >= MinimumMatchSpread ? originalSpread / editedSpread : 1d;
                curves[channel] = new byte[256];
                for (int value = 0; value <= 255; value++)
                {
                    // Linear map matching mean and spread. For example, an edited mean of 120 with
                    // spread 20 against an original mean of 100 with spread 30 gives a stretch of
                    // 1.5, so 140 maps to 100 + 20·1.5 = 130.
                    curves[channel][value] = (byte)Math.Clamp(Math.Round(originalMean + (value - editedMean) * stretch), 0d, 255d);
                }
            }
            return curves;
        }

        // A sliding window along rows or columns: the average, or whether anything in reach is set.
        private static byte[] Slide(byte[] source, int width, int height, int radius, bool alongRows, bool average)
        {
            var result = new byte[source.Length];
            int length = alongRows ? width : height;
            int lines = alongRows ? height : width;
            int step = alongRows ? 1 : width;
            int lineStep = alongRows ? width : 1;
            // The window covers the pixel and `radius` pixels on each side. Radius 0 copies
            // averages or turns nonzero values into 255.
            int window = 2 * radius + 1;
            for (int line = 0; line < lines; line++)
            {
                int start = line * lineStep;
                int sum = 0;
                for (int offset = -radius; offset <= radius; offset++)
                {
                    // Positions beyond the line's ends repeat its first or last pixel.
                    sum += source[start + Math.Clamp(offset, 0, length - 1) * step];
                }
                for (int position = 0; position < length; position++)
                {
                    // Average mode rounds the mean, while the other mode reports 255 when anything
                    // in the window is nonzero.
                    result[start + position * step] = average ? (byte)((sum + window / 2) / window) : sum > 0 ? (byte)255 : (byte)0;
                    // Moves the running sum one pixel on by adding the pixel entering the window
                    // and removing the one leaving, with the same end clamping.
                    sum += source[start + Math.Min(position + radius + 1, length - 1) * step] - source[start + Math.Max(position - radius, 0) * step];
                }
            }
            return result;
        }

        // Bilinear resize of Bgra32 pixels.
        private static byte[] Resample(byte[] source, int sourceWidth, int sourceHeight, int width, int height)
        {
            double Lerp(double from, double to, double amount)
            {
                return from + (to - from) * amount;
            }

            var result = new byte[width * height * Channels];
            // Pixel centres are aligned. For example, halving 2000 to 1000 samples x = 0 at source
            // 0.5, midway between the first two pixels, and equal sizes copy pixels unchanged.
            double scaleX = (double)sourceWidth / width;
            double scaleY = (double)sourceHeight / height;
            for (int y = 0; y < height; y++)
            {
                // The sample is clamped so edge pixels reuse the nearest row or column.
                double sourceY = Math.Clamp((y + 0.5) * scaleY - 0.5, 0d, sourceHeight - 1);
                int top = (int)sourceY;
                int bottom = Math.Min(top + 1, sourceHeight - 1);
                double down = sourceY - top;
                for (int x = 0; x < width; x++)
                {
                    double sourceX = Math.Clamp((x + 0.5) * scaleX - 0.5, 0d, sourceWidth - 1);
                    int left = (int)sourceX;
                    int right = Math.Min(left + 1, sourceWidth - 1);
                    double across = sourceX - left;
                    for (int channel = 0; channel < Channels; channel++)
                    {
                        double upper = Lerp(source[(top * sourceWidth + left) * Channels + channel], source[(top * sourceWidth + right) * Channels + channel], across);
                        double lower = Lerp(source[(bottom * sourceWidth + left) * Channels + channel], source[(bottom * sourceWidth + right) * Channels + channel], across);
                        result[(y * width + x) * Channels + channel] = (byte)Math.Round(Lerp(upper, lower, down));
                    }
                }
            }
            return result;
        }

        private static byte[] ReadPixels(BitmapSource image)
        {
            // Converts any source format to Bgra32, whose alpha is not premultiplied, with a
            // stride of width × 4.
            var converted = new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0d);
            var pixels = new byte[converted.PixelWidth * converted.PixelHeight * Channels];
            converted.CopyPixels(pixels, converted.PixelWidth * Channels, 0);
            return pixels;
        }

        private static byte[] ReadMask(BitmapSource areas)
        {
            var converted = new FormatConvertedBitmap(areas, PixelFormats.Gray8, null, 0d);
            var mask = new byte[converted.PixelWidth * converted.PixelHeight];
            converted.CopyPixels(mask, converted.PixelWidth, 0);
            for (int pixel = 0; pixel < mask.Length; pixel++)
            {
                // Grey values of 128 and above become 255, and everything else becomes 0.
                mask[pixel] = mask[pixel] >= MaskThreshold ? (byte)255 : (byte)0;
            }
            return mask;
        }
    }
}
