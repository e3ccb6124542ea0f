using Zaldaren.Design.StockMedia.Internal;
using Zaldaren.Undo;
using System;
using System.Windows.Forms;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// A component that will creat a StockMediaProvider
    /// </summary>
    public interface IStockMediaFactory
    {
        /// <summary>
        /// Creates the provider.
        /// </summary>
        /// <param name="undoManagerFunc">The undo manager function.</param>
        /// <param name="slideViewFunc">The slide view function.</param>
        /// <returns></returns>
        IStockMediaProvider CreateProvider(Func<IUndoManager> undoManagerFunc, Func<SlideView> slideViewFunc);
        /// <summary>
        /// Creates the provider.
        /// </summary>
        /// <param name="parentWindow">Delegate that will return the parent</param>
        /// <param name="stockMediaShapeInserter">Func method that will return the shape inserter</param>
        /// <returns></returns>
        IStockMediaProvider CreateProvider(Func<IWin32Window> parentWindow, Func<IStockMediaShapeInserter> stockMediaShapeInserter);
    }
}
