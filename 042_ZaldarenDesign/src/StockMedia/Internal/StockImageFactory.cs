using System;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Drawing;

namespace Zaldaren.Design.StockMedia.Internal
{
    /// <summary>
    /// Makes the picture of a downloaded stock media item from its stream, read from the start.
    /// </summary>
    internal sealed class StockImageFactory : IStockImageFactory
    {
        private readonly IImageContainerFactory imageContainerFactory;

        public StockImageFactory(IImageContainerFactory imageContainerFactory)
        {
            this.imageContainerFactory = imageContainerFactory ?? throw new ArgumentNullException(nameof(imageContainerFactory));
        }

        public IImageContainer Create(StockMediaResult stockMediaResult)
        {
            var stream = stockMediaResult.Stream;
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            return imageContainerFactory.Create(stream);
        }
    }
}
