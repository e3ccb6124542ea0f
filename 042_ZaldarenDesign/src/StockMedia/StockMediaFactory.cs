/*
 * Builds stock media providers from a set of collaborators held in static fields and shared by
 * every provider the factory creates. The first overload wires the full design-time path: the main
 * form as parent window, a shape inserter over a shape factory that uses the undo manager, a
 * placeholder inserter for movie files, and both name calculators. The second overload takes the
 * caller's parent window and inserter and passes null for the placeholder inserter and both name
 * calculators. The name calculators hold delegates, so they read the current project and slide
 * when used rather than when built.
 */
using System;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.StockMedia.Internal;
using Zaldaren.Doubles.IO;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Autofac;

namespace Zaldaren.Design.StockMedia
{
    public sealed class StockMediaFactory : IStockMediaFactory
    {
        /// <summary>
        /// Static initialisers run in textual order, so the image container factory must stay above
        /// the stock image factory and shape factory that receive it; moved below, they would be
        /// handed null.
        /// </summary>
        private static readonly IImageContainerFactory ImageContainerFactory = new ImageContainerFactory();
        private static readonly IStockImageFactory StockImageFactory = new StockImageFactory(ImageContainerFactory);
        private static readonly IStockMediaFileFactory StockMediaFileFactory = new Design.StockMedia.StockMediaFileFactory(new PathHelperService(), new FileSystemWrapper());
        /// <summary>
        /// Built during static initialisation, but only a delegate is captured here; the current
        /// slide base is read each time the delegate runs.
        /// </summary>
        private static readonly IShapeNameCalculator ShapeNameCalculator = CreateShapeNameCalculator();
        private static readonly IAssetNameCalculator AssetNameCalculator = CreateAssetNameCalculator();

        public IStockMediaProvider CreateProvider(Func<Zaldaren.Undo.IUndoManager> undoManagerFunc, Func<SlideView> slideViewFunc)
        {
            return new StockMediaProvider(new WaitCursorWrapper(),
                () => ContentLibrary.View.Factory.View,
                () => Zaldaren.Windows.Forms.Commands.UICommandBase.MainFormBase,
                () => ThreeSixty.Facade.Factory.Connection.CheckStockMediaStatusAsync(),
                CreateShapeInserter(undoManagerFunc, slideViewFunc),
                StockImageFactory,
                StockMediaFileFactory, 
                CreatePlaceholderItemInserter(),
                ShapeNameCalculator,
                AssetNameCalculator);
        }

        public IStockMediaProvider CreateProvider(Func<IWin32Window> parentWindow, Func<IStockMediaShapeInserter> stockMediaShapeInserter)
        {
            return new StockMediaProvider(new WaitCursorWrapper(),
                () => ContentLibrary.View.Factory.View,
                parentWindow,
                () => ThreeSixty.Facade.Factory.Connection.CheckStockMediaStatusAsync(),
                stockMediaShapeInserter(),
                StockImageFactory,
                StockMediaFileFactory,
                null,
                null, 
                null);
        }

        private static IStockMediaShapeInserter CreateShapeInserter(Func<Zaldaren.Undo.IUndoManager> undoManagerFunc, Func<SlideView> slideViewFunc)
        {
            return new StockMediaShapeInserter(undoManagerFunc, slideViewFunc, CreateShapeFactory());
        }

        private static IStockMediaShapeFactory CreateShapeFactory()
        {
            return new StockMediaShapeFactory(new ShapeFactoryWrapper(),
                StockImageFactory, ImageContainerFactory,
                StockMediaFileFactory, new CommandList(),
                new SvgIconRenderer(new SvgPathCoordinatesNormalizer()),
                Zaldaren.Instances.ErrorReporter, ShapeNameCalculator, AssetNameCalculator, new LocationCalculator(),
                () => Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<Zaldaren.Undo.IUndoManagerProvider>().UndoManager);
        }

        private static IPlaceholderItemInserter CreatePlaceholderItemInserter()
        {
            return new PlaceholderItemInserter(() => Command.GetCommand<RibbonMovieFromFileCommand>());
        }

        private static ShapeNameCalculator CreateShapeNameCalculator()
        {
            // When there is no current slide base, the cast yields null and the shapes delegate
            // returns null; a slide base that is not a shape manager makes the cast throw.
            return new ShapeNameCalculator(() => ((Zaldaren.Model.IShapeManager)ProjectProvider.CurrentSlideBase)?.Shapes);
        }

        private static AssetNameCalculator CreateAssetNameCalculator()
        {
            return new AssetNameCalculator(() => ProjectProvider.Current.Assets);
        }
    }
}
