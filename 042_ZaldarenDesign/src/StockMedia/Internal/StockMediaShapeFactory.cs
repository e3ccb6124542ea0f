using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// Makes the shape for one downloaded stock media item on the current slide: photos and
    /// illustrations become pictures, icons pictures of the metafile drawn from their SVG (marked as
    /// stock icons by their asset source), diagrams vector shapes, videos and audio the shapes the
    /// program's video and sound commands insert from a file. The shape is named after the search
    /// and its asset numbered after the project's assets.
    /// </summary>
    internal sealed class StockMediaShapeFactory : IStockMediaShapeFactory
    {
        private readonly IShapeFactory shapeFactory;
        private readonly IStockImageFactory stockImageFactory;
        private readonly IImageContainerFactory imageContainerFactory;
        private readonly IStockMediaFileFactory stockMediaFileFactory;
        private readonly ICommandList commandList;
        private readonly ISvgRenderer svgRenderer;
        private readonly IErrorReporter errorReporter;
        private readonly IShapeNameCalculator shapeNameCalculator;
        private readonly IAssetNameCalculator assetNameCalculator;
        private readonly ILocationCalculator locationCalculator;
        private readonly Func<IUndoManager> undoManagerFunc;

        public StockMediaShapeFactory(IShapeFactory shapeFactory,
            IStockImageFactory stockImageFactory,
            IImageContainerFactory imageContainerFactory,
            IStockMediaFileFactory stockMediaFileFactory,
            ICommandList commandList,
            ISvgRenderer svgRenderer,
            IErrorReporter errorReporter,
            IShapeNameCalculator shapeNameCalculator,
            IAssetNameCalculator assetNameCalculator,
            ILocationCalculator locationCalculator,
            Func<IUndoManager> undoManagerFunc)
        {
            this.shapeFactory = shapeFactory ?? throw new ArgumentNullException(nameof(shapeFactory));
            this.stockImageFactory = stockImageFactory ?? throw new ArgumentNullException(nameof(stockImageFactory));
            this.imageContainerFactory = imageContainerFactory ?? throw new ArgumentNullException(nameof(imageContainerFactory));
            this.stockMediaFileFactory = stockMediaFileFactory ?? throw new ArgumentNullException(nameof(stockMediaFileFactory));
            this.commandList = commandList ?? throw new ArgumentNullException(nameof(commandList));
            this.svgRenderer = svgRenderer ?? throw new ArgumentNullException(nameof(svgRenderer));
            this.errorReporter = errorReporter;
            this.shapeNameCalculator = shapeNameCalculator ?? throw new ArgumentNullException(nameof(shapeNameCalculator));
            this.assetNameCalculator = assetNameCalculator ?? throw new ArgumentNullException(nameof(assetNameCalculator));
            this.locationCalculator = locationCalculator ?? throw new ArgumentNullException(nameof(locationCalculator));
            this.undoManagerFunc = undoManagerFunc ?? throw new ArgumentNullException(nameof(undoManagerFunc));
        }

        /// <summary>
        /// Gives null when there is no current slide, or when the item could not be made into a
        /// shape (the fault is reported silently).
        /// </summary>
        public async Task<IShape> CreateAsync(StockMediaResult stockMediaResult)
        {
            var slide = ProjectProvider.CurrentSlideBase;
            if (slide == null)
            {
                return null;
            }

            var shapeName = shapeNameCalculator.CalculateDisplayName(stockMediaResult);
            var assetName = assetNameCalculator.CalculateDisplayName(stockMediaResult);
            IShape shape;
            try
            {
                using (var undoGroup = undoManagerFunc().BeginUndoGrouping(Properties.Resources.InsertPictureCommandTransactionName))
                {
                    undoGroup.Add(slide.Shapes);
                    shape = await CreateShapeAsync(slide, stockMediaResult, assetName).ConfigureAwait(true);
                    if (shape != null)
                    {
                        shape.CustomName = shapeName;
                    }
                }
            }
            catch (Exception exception) when (exception is IOException || exception is ArgumentException || exception is InvalidOperationException || exception is System.Xml.XmlException)
            {
                _ = errorReporter?.SendSilentlyAsync(exception);
                return null;
            }

            return shape;
        }

        private async Task<IShape> CreateShapeAsync(ISlideBase slide, StockMediaResult stockMediaResult, string assetName)
        {
            switch (stockMediaResult.StockMediaType)
            {
                case StockMediaType.Icon when IsSvg(stockMediaResult.Stream):
                    return CreateIcon(slide, stockMediaResult, assetName);

                case StockMediaType.Diagram:
                {
                    var file = await stockMediaFileFactory.CreateTempFileAsync(stockMediaResult).ConfigureAwait(true);
                    return shapeFactory.CreateShape<IVectorGraphicShape>(shape => shape.Initialize(slide, file));
                }

                case StockMediaType.Audio:
                {
                    var file = await stockMediaFileFactory.CreateTempFileAsync(stockMediaResult).ConfigureAwait(true);
                    var soundCommand = commandList.GetCommand<RibbonSoundFromFileCommand>(CommandName<RibbonSoundFromFileCommand>());
                    return soundCommand?.AddSoundClips(file)?.FirstOrDefault();
                }

                case StockMediaType.Video:
                {
                    var file = await CreateVideoFileAsync(stockMediaResult).ConfigureAwait(true);
                    var videoCommand = commandList.GetCommand<IInsertVideoCommand>(RibbonMovieFromFileCommand.CommandName);
                    return videoCommand?.InsertIntoCurrentSlide(file, stockMediaResult.StockMedia?.DownloadUrl, assetName, Video.VideoImportSource.ContentLibrary);
                }

                case StockMediaType.Character:
                case StockMediaType.ThreeSixtyDegreeMediaIcon:
                    // These are picked for other uses (characters, 360° markers), never put on a slide here.
                    throw new ArgumentOutOfRangeException(nameof(stockMediaResult), stockMediaResult.StockMediaType, null);

                default:
                    // Photos, illustrations, backgrounds and raster icons: the picture copies the image into its asset.
                    using (var imageContainer = stockImageFactory.Create(stockMediaResult))
                    {
                        return shapeFactory.CreateShape<IPictureShape>(shape =>
                            shape.Initialize(slide, imageContainer.Image, stockMediaResult.StockMedia?.DownloadUrl, assetName));
                    }
            }
        }

        /// <summary>
        /// The icon is drawn into a metafile no larger than the slide and centred on it; its asset's
        /// source names the icon by its MD5 id, which marks the picture as a stock icon.
        /// </summary>
        private IShape CreateIcon(ISlideBase slide, StockMediaResult stockMediaResult, string assetName)
        {
            stockMediaResult.Stream.Position = 0;
            var slideSize = slide.ActiveSlide?.Size ?? slide.Size;
            using (var metafile = svgRenderer.RenderMetafile(stockMediaResult.Stream, slideSize, true, false))
            using (var imageContainer = imageContainerFactory.Create(metafile))
            {
                var picture = shapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(slide, imageContainer.Image, assetName));
                if (picture.Asset is IMutableAsset mutableAsset)
                {
                    mutableAsset.Source = string.Format(StockMediaAssetSourceMd5IDs.IconMd5IdFormat, stockMediaResult.StockMedia.Id.ToLowerInvariant());
                }

                picture.Location = locationCalculator.CenterOnSlide(slide, Size.Round(picture.Location.Size));
                return picture;
            }
        }

        private static bool IsSvg(Stream stream)
        {
            if (stream == null || !stream.CanSeek)
            {
                return false;
            }

            stream.Position = 0;
            var head = new byte[256];
            var read = stream.Read(head, 0, head.Length);
            stream.Position = 0;
            var text = System.Text.Encoding.UTF8.GetString(head, 0, read).TrimStart('\uFEFF', ' ', '\t', '\r', '\n');
            return text.StartsWith("<", StringComparison.Ordinal);
        }

        /// <summary>
        /// A video is inserted from a file: the download is written to a temporary file with the
        /// extension of its download address (".mp4" when it has none).
        /// </summary>
        internal static async Task<string> CreateVideoFileAsync(StockMediaResult stockMediaResult)
        {
            var extension = Path.GetExtension(stockMediaResult.StockMedia?.DownloadUrl?.AbsolutePath ?? string.Empty);
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + (string.IsNullOrEmpty(extension) ? ".mp4" : extension));
            if (stockMediaResult.Stream.CanSeek)
            {
                stockMediaResult.Stream.Position = 0;
            }

            using (var fileStream = File.Create(fileName))
            {
                await stockMediaResult.Stream.CopyToAsync(fileStream).ConfigureAwait(true);
            }

            return fileName;
        }

        private static string CommandName<TCommand>() => Zaldaren.Windows.Forms.CommandAttribute.GetName(typeof(TCommand));
    }
}
