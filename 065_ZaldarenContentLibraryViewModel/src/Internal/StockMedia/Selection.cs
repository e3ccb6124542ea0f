/*
 * Stock-media selection that always reports itself initialized and never locked.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.StockMedia
{
    internal sealed class Selection : Selection<IStockMedia>
    {
        public override bool IsInitialized => true;
        public override bool IsLocked => false;
    }
}
