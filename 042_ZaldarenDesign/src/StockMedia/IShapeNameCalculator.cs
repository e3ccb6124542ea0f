using Zaldaren.ContentLibrary.ViewModel.StockMedia;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// A component that calculates the name that a shape should have in the project.
    /// </summary>
    public interface IShapeNameCalculator
    {
        /// <summary>
        /// Calculates the display name.
        /// </summary>
        /// <param name="stockMediaResult">The stock media result.</param>
        /// <returns></returns>
        string CalculateDisplayName(StockMediaResult stockMediaResult);
        /// <summary>
        /// Gives the numeric id for the shape created from this stock media result.
        /// </summary>
        int CalculateId(StockMediaResult stockMediaResult);
    }
}
