using System;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Model;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// Names a shape made from stock media after the search and the kind of media ("sunset photo"),
    /// numbered after the shapes of the slide that already carry that name: with "sunset photo 3"
    /// on the slide the new shape is "sunset photo 4".
    /// </summary>
    public sealed class ShapeNameCalculator : IShapeNameCalculator
    {
        private readonly Func<IShapeList> shapesFunc;

        /// <param name="shapesFunc">The shapes of the slide the shape goes on, read at each call; null when there is none.</param>
        public ShapeNameCalculator(Func<IShapeList> shapesFunc)
        {
            this.shapesFunc = shapesFunc;
        }

        public string CalculateDisplayName(StockMediaResult stockMediaResult) =>
            GetBaseName(stockMediaResult) + " " + CalculateId(stockMediaResult);

        public int CalculateId(StockMediaResult stockMediaResult) =>
            (shapesFunc()?.FindLastNumberedName(GetBaseName(stockMediaResult)) ?? 0) + 1;

        private static string GetBaseName(StockMediaResult stockMediaResult) =>
            stockMediaResult.SearchQuery + " " + stockMediaResult.StockMediaType.GetSingularDisplayName();
    }
}
