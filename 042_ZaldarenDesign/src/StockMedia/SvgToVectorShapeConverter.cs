using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Svg;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Design.StockMedia;

/// <summary>
/// Makes a shape of the slide from an SVG icon: the outline of its paths becomes a merged shape
/// (a vector shape whose fill colours the icon), fitted into the given size. An icon with no
/// usable outline becomes a picture of its rendering, centred on the slide.
/// </summary>
public sealed class SvgToVectorShapeConverter
{
    private readonly IImageContainerFactory imageContainerFactory;
    private readonly ISvgRenderer svgRenderer;
    private readonly ILocationCalculator locationCalculator;
    private readonly IErrorReporter errorReporter;

    public SvgToVectorShapeConverter(IImageContainerFactory imageContainerFactory, ISvgRenderer svgRenderer, ILocationCalculator locationCalculator, IErrorReporter errorReporter)
    {
        this.imageContainerFactory = imageContainerFactory ?? throw new ArgumentNullException(nameof(imageContainerFactory));
        this.svgRenderer = svgRenderer ?? throw new ArgumentNullException(nameof(svgRenderer));
        this.locationCalculator = locationCalculator ?? throw new ArgumentNullException(nameof(locationCalculator));
        this.errorReporter = errorReporter;
    }

    /// <summary>
    /// The shape keeps the icon's aspect ratio inside maxSize, at the slide's top left;
    /// stripTextElements leaves the icon's text out.
    /// </summary>
    public IShape ConvertToShape(Stream svgStream, SizeF maxSize, ISlideBase slide, bool stripTextElements)
    {
        var buffer = new MemoryStream();
        svgStream.CopyTo(buffer);

        GraphicsPath path = null;
        try
        {
            buffer.Position = 0;
            var document = SvgDocument.Open<SvgDocument>(buffer);
            if (stripTextElements)
            {
                document.StripTextElements();
            }

            path = document.Path;
        }
        catch (Exception exception) when (exception is System.Xml.XmlException || exception is ArgumentException || exception is InvalidOperationException)
        {
            _ = errorReporter?.SendSilentlyAsync(exception);
        }

        var bounds = path?.PointCount > 0 ? path.GetBounds() : RectangleF.Empty;
        if (bounds.Width < float.Epsilon || bounds.Height < float.Epsilon)
        {
            path?.Dispose();
            buffer.Position = 0;
            return CreatePicture(buffer, maxSize, slide, stripTextElements);
        }

        var scale = Math.Min(maxSize.Width / bounds.Width, maxSize.Height / bounds.Height);
        return ShapeFactory.Create<MergedShape>(slide, shape =>
        {
            shape.MergeAction = MergeShapeAction.Union;
            ((MergedShapeRenderer)shape.Renderer).MergedPath = path;
            shape.Location = new RectangleF(0, 0, bounds.Width * scale, bounds.Height * scale);
        });
    }

    private IShape CreatePicture(Stream svgStream, SizeF maxSize, ISlideBase slide, bool stripTextElements)
    {
        using (var metafile = svgRenderer.RenderMetafile(svgStream, maxSize, true, stripTextElements))
        using (var imageContainer = imageContainerFactory.Create(metafile))
        {
            var picture = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, imageContainer.Image));
            picture.Location = locationCalculator.CenterOnSlide(slide, Size.Round(picture.Location.Size));
            return picture;
        }
    }
}
