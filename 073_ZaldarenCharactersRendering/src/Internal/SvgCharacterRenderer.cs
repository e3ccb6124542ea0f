/*
 * Renders an SVG stream with SvgRenderer into either a Bitmap whose size is bounded by
 * maxDimension or an EMF metafile. Before rendering, FixupSvgXml sets the root width and height
 * from the CharacterWidth and CharacterHeight attributes, or keeps the existing width and height
 * when those are absent. The metafile path also reads the head's horizontal centre and draws the
 * image shifted left by that amount.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Vectors;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Characters.Rendering.Internal
{
    internal sealed class SvgCharacterRenderer : ISvgCharacterRenderer
    {
        public Bitmap RenderBitmap(Stream svgStream, int maxDimension)
        {
            using (var documentStream = FixupSvgXml(XDocument.Load(svgStream)))
            using (var container = SvgRenderer.RenderSvg(documentStream, maxImageDimensions: maxDimension).Item1)
            {
                // The image is copied so that the returned bitmap outlives the renderer's
                // container, which is disposed here.
                return new Bitmap(container.Image);
            }
        }

        public Metafile RenderMetafile(Stream svgStream)
        {
            var svgDocument = XDocument.Load(svgStream);
            // This value is read from the XML as loaded. If the attribute is absent it is 0, and
            // the drawing is not shifted.
            var originalCharacterHeadHorizantalCenter = TryGetFloatAttribute(svgDocument, SvgDocumentExtensions.CharacterHeadHorizontalCenterAttributeName);

            using (var documentStream = FixupSvgXml(svgDocument))
            using (var container = SvgRenderer.RenderSvg(documentStream).Item1)
            using (var emfStream = new MemoryStream())
            {
                Metafile emf = null;
                var succeeded = false;
                try
                {
                    using (var drawingSurface = Graphics.FromImage(container.Image))
                    {
                        // The metafile uses the device context of the rendered image as its
                        // reference. The finally block releases that context even if the
                        // constructor throws.
                        var hdc = drawingSurface.GetHdc();
                        try
                        {
                            emf = new Metafile(emfStream, hdc);
                        }
                        finally
                        {
                            drawingSurface.ReleaseHdc(hdc);
                        }
                    }

                    using (var graphics = Graphics.FromImage(emf))
                    {
                        // Drawing at minus the head centre puts the head's centre on x=0. Example:
                        // a centre of 232 starts the image at x=-232.
                        graphics.DrawImage(container.Image, new PointF(-originalCharacterHeadHorizantalCenter, 0));
                    }
                    succeeded = true;
                    return emf;
                }
                finally
                {
                    if (!succeeded)
                    {
                        emf?.Dispose();
                    }
                }
            }
        }

        private static Stream FixupSvgXml(XDocument svgXml)
        {
            // Example: CharacterWidth="464" sets width to 464. If it is missing, the existing
            // width attribute is used, and if both are missing the width is 0.
            var targetWidth = TryGetFloatAttribute(svgXml, "CharacterWidth", TryGetFloatAttribute(svgXml, "width"));
            var targetHeight = TryGetFloatAttribute(svgXml, "CharacterHeight", TryGetFloatAttribute(svgXml, "height"));

            svgXml.Root.SetAttributeValue(XName.Get("width"), targetWidth);
            svgXml.Root.SetAttributeValue(XName.Get("height"), targetHeight);
            
            // The edited XML is saved to a new stream and rewound; the caller disposes it.
            var substituteStream = new MemoryStream();
            svgXml.Save(substituteStream);
            substituteStream.Position = 0;
            return substituteStream;
        }

        private static float TryGetFloatAttribute(XDocument xml, string attributeName, float defaultIfMissing = 0f)
        {
            var value = xml.Root?.Attribute(attributeName)?.Value;
            // A missing root or attribute gives the default. A value that is present but not a
            // number makes float.Parse throw FormatException.
            return value == null ? defaultIfMissing : float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
