using System.Drawing;
using System.IO;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Design.StockMedia;

/// <summary>
/// Makes a slide shape of an SVG icon: the icon drawn into a metafile no larger than the given
/// size, as a picture on the slide, centred on it (callers place it where they want it).
/// </summary>
public sealed class SvgToVectorShapeConverter
{
    private readonly IImageContainerFactory imageContainerFactory;
    private readonly ISvgRenderer svgRenderer;
    private readonly ILocationCalculator locationCalculator;

    /// <summary>
    /// The error reporter is taken as the stock media shape factory takes it; a fault in the icon
    /// passes on to the caller here.
    /// </summary>
    public SvgToVectorShapeConverter(IImageContainerFactory imageContainerFactory, ISvgRenderer svgRenderer, ILocationCalculator locationCalculator, IErrorReporter errorReporter)
    {
        this.imageContainerFactory = imageContainerFactory;
        this.svgRenderer = svgRenderer;
        this.locationCalculator = locationCalculator;
    }

    public IShape ConvertToShape(Stream svgStream, SizeF size, ISlideBase slide, bool stripElementsOutsideViewbox)
    {
        using (var metafile = svgRenderer.RenderMetafile(svgStream, size, stripElementsOutsideViewbox, false))
        using (var imageContainer = imageContainerFactory.Create(metafile))
        {
            var picture = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, imageContainer.Image, Size.Round(size)));
            picture.Location = locationCalculator.CenterOnSlide(slide, Size.Round(picture.Location.Size));
            return picture;
        }
    }
}
