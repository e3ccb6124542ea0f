/*
 * Turns a character id into a picture in two stages: first an SVG document that merges a head part
 * and a body part, then an EMF metafile or a PNG made by the injected SVG renderer. Each public
 * method looks up the character, asks it for the head and body parts that match the expression,
 * pose and perspective, and passes them to RenderCombined. RenderCombined places the two parts
 * together, crops and mirrors them with transforms, and writes the crop size and head centre as
 * custom attributes that the SVG renderer reads back. The head-only variants skip the body part
 * and use the default pose. The caller owns every returned stream, and any stream that fails
 * partway is disposed before the exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Svg;
using Svg.Transforms;

namespace Zaldaren.Characters.Rendering.Internal
{
    internal sealed class IllustratedCharacterRenderer : IIllustratedCharacterRenderer
    {
        /// <summary>
        /// Smallest headshot size in SVG units when a body is present. A narrower or shorter head
        /// crop is padded by the same amount on each side to reach it.
        /// </summary>
        private const int MinimumHeadshotWidth = 464;
        private const int MinimumHeadshotHeight = 430;
        /// <summary>
        /// A torso crop keeps this fraction of the combined height, measured from the top edge. For
        /// example, a figure 1000 units tall becomes a torso 400 units tall.
        /// </summary>
        private const float TorsoHeightPercentage = 0.4f;

        private readonly ICharacterLibrary characterLibrary;
        private readonly ICharacterCreator characterCreator;
        private readonly ISvgCharacterRenderer svgCharacterRenderer;

        public IllustratedCharacterRenderer(ICharacterLibrary characterLibrary, ICharacterCreator characterCreator, ISvgCharacterRenderer svgCharacterRenderer)
        {
            this.characterLibrary = characterLibrary;
            this.characterCreator = characterCreator;
            this.svgCharacterRenderer = svgCharacterRenderer;
        }

        /// <summary>
        /// Renders the head alone (headOnly true), so the headshot crop fits the head tightly with
        /// no minimum-size padding.
        /// </summary>
        public Stream RenderHeadMetafile(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective)
        {
            using (var svgStream = RenderSvg(CreateCharacter(characterId), expression, default(IllustratedCharacterPose), perspective, CropType.Headshot, true))
            using (var emf = svgCharacterRenderer.RenderMetafile(svgStream))
            {
                var metafileStream = new NativeMemoryStream();
                // The flag lets the finally block dispose the new stream only when saving throws.
                // A stream that is saved without error passes to the caller, who then owns it.
                var succeeded = false;
                try
                {
                    ImagingHelper.SaveEmfToStream(emf, metafileStream);
                    // The stream is rewound so that the caller reads the metafile from its first
                    // byte.
                    metafileStream.Position = 0;

                    succeeded = true;
                    return metafileStream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        metafileStream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Renders head and body together. With a Headshot crop here, headOnly is false, so the
        /// head bounds are padded to the minimum headshot size.
        /// </summary>
        public Stream RenderMetafile(
            string characterId,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective,
            CropType cropType)
        {
            using (var svgStream = RenderSvg(CreateCharacter(characterId), expression, pose, perspective, cropType, false))
            using (var emf = svgCharacterRenderer.RenderMetafile(svgStream))
            {
                var metafileStream = new NativeMemoryStream();
                var succeeded = false;
                try
                {
                    ImagingHelper.SaveEmfToStream(emf, metafileStream);
                    metafileStream.Position = 0;

                    succeeded = true;
                    return metafileStream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        metafileStream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the head alone into a bitmap whose size is bounded by maxDimension, then encodes
        /// it as PNG.
        /// </summary>
        public Stream RenderHeadBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective, int maxDimension)
        {
            using (var svgStream = RenderSvg(CreateCharacter(characterId), expression, default(IllustratedCharacterPose), perspective, CropType.Headshot, true))
            using (var bitmap = svgCharacterRenderer.RenderBitmap(svgStream, maxDimension))
            {
                var pngStream = new NativeMemoryStream();
                var succeeded = false;
                try
                {
                    bitmap.Save(pngStream, ImageFormat.Png);
                    pngStream.Position = 0;

                    succeeded = true;
                    return pngStream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        pngStream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// The same as RenderMetafile, except that the output is a PNG whose size is bounded by
        /// maxDimension.
        /// </summary>
        public Stream RenderBitmap(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective, CropType cropType, int maxDimension)
        {
            using (var svgStream = RenderSvg(CreateCharacter(characterId), expression, pose, perspective, cropType, false))
            using (var bitmap = svgCharacterRenderer.RenderBitmap(svgStream, maxDimension))
            {
                var pngStream = new NativeMemoryStream();
                var succeeded = false;
                try
                {
                    bitmap.Save(pngStream, ImageFormat.Png);
                    pngStream.Position = 0;

                    succeeded = true;
                    return pngStream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        pngStream.Dispose();
                    }
                }
            }
        }

        private Stream RenderSvg(
            IIllustratedCharacter illustratedCharacter,
            IllustratedCharacterExpression expression,
            IllustratedCharacterPose pose,
            IllustratedCharacterPerspective perspective,
            CropType cropType,
            bool headOnly)
        {
            // GetParts returns a pair: Item1 is the head part and Item2 is the body part.
            var parts = illustratedCharacter.GetParts(expression, pose, perspective);
            return RenderCombined(illustratedCharacter, parts.Item1, parts.Item2, cropType, headOnly);
        }

        /// <summary>
        /// Merges both parts into one document that has a head group and a body group. The body is
        /// moved into the head's coordinates, the crop window is chosen, and each group is
        /// translated so that the crop starts at the origin, with mirroring added for flipped
        /// parts.
        /// </summary>
        private Stream RenderCombined(IIllustratedCharacter illustratedCharacter, IIllustratedCharacterPart head, IIllustratedCharacterPart body, CropType cropType, bool headOnly)
        {
            var svgDocument = new SvgDocument();
            // The handle from OpenRead stays open while both part streams are read, and is
            // disposed after them.
            using (illustratedCharacter.OpenRead())
            using (var headStream = illustratedCharacter.GetStream(head))
            using (var bodyStream = headOnly ? new NativeMemoryStream() : illustratedCharacter.GetStream(body))
            {
                var svgHeadDocument = SvgDocument.Open<SvgDocument>(headStream);
                // The view box is cleared before measuring. The negated origin of the bounds is
                // the shift that would move this part's top-left corner to zero.
                svgHeadDocument.ViewBox = SvgViewBox.Empty;
                var headBounds = svgHeadDocument.CalculateBounds();
                var headTranslationX = -headBounds.X;
                var headTranslationY = -headBounds.Y;

                var svgBodyDocument = !headOnly ? SvgDocument.Open<SvgDocument>(bodyStream) : new SvgDocument();
                svgBodyDocument.ViewBox = SvgViewBox.Empty;
                var bodyBounds = svgBodyDocument.CalculateBounds();
                var bodyTranslationX = -bodyBounds.X;
                var bodyTranslationY = -bodyBounds.Y;

                // This shift puts the body's top-left corner on the head's top-left corner.
                // Example: head bounds at (10,20) and body bounds at (50,5) give (-50+10, -5+20) =
                // (-40,15), which moves the body corner to (10,20).
                var centeringTranslationX = bodyTranslationX - headTranslationX;
                var centeringTranslationY = bodyTranslationY - headTranslationY;

                var headGroup = new SvgGroup();
                var bodyGroup = new SvgGroup();
                svgDocument.Children.Add(headGroup);
                svgDocument.Children.Add(bodyGroup);

                // A one-element array lets the lambda raise a counter that the whole tree walk
                // shares. It is reset to zero before the body is walked.
                var count = new[] { 0 };
                foreach (var element in svgHeadDocument.Children)
                {
                    element.ApplyRecursive(el => SetUniqueId(el, count));
                    headGroup.Children.Add(element);
                }

                count[0] = 0;
                foreach (var element in svgBodyDocument.Children)
                {
                    element.ApplyRecursive(el => SetUniqueId(el, count));
                    bodyGroup.Children.Add(element);
                }

                // The full bounds are measured before the alignment shapes are removed, so the
                // invisible shapes still set the frame about which flipped parts are mirrored. The
                // body bounds are shifted into head coordinates before the union.
                var fullHeadBounds = headGroup.CalculateBounds();
                var fullBodyBounds = bodyGroup.CalculateBounds();
                var fullBounds = RectangleF.Union(fullHeadBounds, new RectangleF(fullBodyBounds.X + centeringTranslationX, fullBodyBounds.Y + centeringTranslationY, fullBodyBounds.Width, fullBodyBounds.Height));

                // Removes shapes that have neither fill nor stroke, so the bounds measured next
                // cover only visible content.
                RemoveAlignmentElements(svgDocument);

                var actualHeadBounds = headGroup.CalculateBounds();
                var actualBodyBounds = bodyGroup.CalculateBounds();
                // A headshot uses the head bounds alone. Every other crop uses the union of the
                // head with the shifted body.
                var actualBounds = cropType == CropType.Headshot
                    ? actualHeadBounds
                    : RectangleF.Union(actualHeadBounds, new RectangleF(actualBodyBounds.X + centeringTranslationX, actualBodyBounds.Y + centeringTranslationY, actualBodyBounds.Width, actualBodyBounds.Height));

                // Inflate grows each side by the given amount. Example: a 400×450 head gives
                // inflationX = (464-400)/2 = 32 and inflationY = 0, which makes the crop 464×450.
                if (cropType == CropType.Headshot && !headOnly)
                {
                    var inflationX = Math.Max(MinimumHeadshotWidth - actualBounds.Width, 0) / 2;
                    var inflationY = Math.Max(MinimumHeadshotHeight - actualBounds.Height, 0) / 2;
                    actualBounds.Inflate(inflationX, inflationY);
                }

                if (cropType == CropType.Torso && !headOnly)
                {
                    // Keeps the top-left corner and the width, and shortens only the height.
                    actualBounds = new RectangleF(actualBounds.Location, new SizeF(actualBounds.Width, actualBounds.Height * TorsoHeightPercentage));
                }

                // When the body is flipped, the crop window is mirrored about the centre of the
                // full bounds. Example: full bounds 0–500 and crop 100–300 give 100-200 = -100.
                // The mirrored crop is 200–400, and -100-100 = -200 moves it to x=0.
                var flippedTranslationX = body.Flipped
                    ? actualBounds.X - fullBounds.X - (fullBounds.Right - actualBounds.Right)
                    : 0;

                // In an SVG transform list, the mirror added below acts on the points first, and
                // this crop translation acts after it.
                bodyGroup.Transforms = new SvgTransformCollection
                {
                    new SvgTranslate(-actualBounds.X + centeringTranslationX + flippedTranslationX, -actualBounds.Y + centeringTranslationY)
                };
                if (body.Flipped)
                {
                    // Mirrors about the centre of the full bounds, expressed in the body's own
                    // coordinates by subtracting the centering shift. The leading translation then
                    // adds that shift back.
                    bodyGroup.Transforms.AddRange(new SvgTransform[]
                    {
                        new SvgTranslate(fullBounds.X + fullBounds.Width / 2 - centeringTranslationX),
                        new SvgScale(-1, 1),
                        new SvgTranslate(-fullBounds.X - fullBounds.Width / 2 + centeringTranslationX)
                    });
                }

                // The head is already in the reference coordinates, so it gets the crop offset and
                // the flip shift without any centering term.
                headGroup.Transforms = new SvgTransformCollection
                {
                    new SvgTranslate(-actualBounds.X + flippedTranslationX, -actualBounds.Y)
                };

                if (head.Flipped)
                {
                    headGroup.Transforms.AddRange(new SvgTransform[]
                    {
                        new SvgTranslate(fullBounds.X + fullBounds.Width / 2),
                        new SvgScale(-1, 1),
                        new SvgTranslate(-fullBounds.X - fullBounds.Width / 2)
                    });
                }

                // Records the crop size. SvgCharacterRenderer later writes it as the root width
                // and height.
                svgDocument.SaveCharacterSize(actualBounds.Size);
                // The head centre is measured in the crop that was just computed. It is mirrored
                // only when both parts are flipped.
                var characterHeadHorizantalCenter = CalculateHorizontalCenter(
                    actualHeadBounds: actualHeadBounds,
                    characterBounds: actualBounds,
                    bodyFlipped: body.Flipped,
                    headFlipped: head.Flipped);

                svgDocument.SaveCharacterHeadHorizontalCenter(characterHeadHorizantalCenter);

                var stream = new NativeMemoryStream();
                var succeeded = false;
                try
                {
                    svgDocument.Write(stream, true);
                    stream.Position = 0;

                    succeeded = true;
                    return stream;
                }
                finally
                {
                    if (!succeeded)
                    {
                        stream.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gives the horizontal position of the head's centre, measured from the left edge of the
        /// crop. Example: crop left 0, width 464, head left 100, head width 200 gives 200, or
        /// 464-200 = 264 when both parts are flipped.
        /// </summary>
        private static float CalculateHorizontalCenter(
            RectangleF actualHeadBounds,
            RectangleF characterBounds,
            bool bodyFlipped,
            bool headFlipped)
        {
            var characterHeadHorizantalCenter =
                (actualHeadBounds.Left - characterBounds.Left) + (actualHeadBounds.Width / 2);

            var defaultFlippedHorizontalCenter =
                characterBounds.Width - characterHeadHorizantalCenter;

            if (bodyFlipped && headFlipped)
            {
                // Both were flipped, which means we need to correct for the flip to make sure the placement
                // logic matches with the rendered image.
                return defaultFlippedHorizontalCenter;
            }

            return characterHeadHorizantalCenter;
        }


        /// <summary>
        /// Finds visual elements outside any definitions list whose fill and stroke are both None
        /// or null, then removes them.
        /// </summary>
        private static void RemoveAlignmentElements(SvgDocument svgDocument)
        {
            var alignmentElements = svgDocument.Children
                .FindSvgElementsOf<SvgVisualElement>()
                .Where(svgVisualElement =>
                {
                    var inDefs = svgVisualElement.Parents.OfType<SvgDefinitionList>().Any();
                    if (inDefs)
                    {
                        return false;
                    }

                    var fillIsNone = svgVisualElement.Fill == SvgPaintServer.None || svgVisualElement.Fill == null;
                    if (fillIsNone)
                    {
                        return svgVisualElement.Stroke == null || svgVisualElement.Stroke == SvgPaintServer.None;
                    }

                    return false;
                })
                .ToList();

            foreach (var element in alignmentElements)
            {
                element.Parent.Children.Remove(element);
            }
        }

        private IIllustratedCharacter CreateCharacter(string characterId)
        {
            // The cast throws InvalidCastException if the created character does not implement
            // IIllustratedCharacter.
            return (IIllustratedCharacter)characterCreator.Create(characterLibrary.Metas.SingleById(characterId));
        }

        /// <summary>
        /// IDs that are null or parse as a GUID stay as they are. Any other ID gets the prefix
        /// "head" plus the counter, and the counter then rises. Example: "eye" with a count of 3
        /// becomes "head3eye", and the count becomes 4.
        /// </summary>
        internal static void SetUniqueId(SvgElement element, int[] count)
        {
            Guid guid;
            if (element.ID != null && !Guid.TryParse(element.ID, out guid))
            {
                element.ID = $"head{count[0]++}{element.ID}";
            }
        }
    }
}
