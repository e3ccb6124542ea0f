using Zaldaren.ContentLibrary.ViewModel.StockMedia;

namespace Zaldaren.Design.StockMedia
{
    /// <summary>
    /// A component that calculates the name that an asset should have in the project.
    /// </summary>
    public interface IAssetNameCalculator
    {
        /// <summary>
        /// Calculates the display name.
        /// </summary>
        /// <param name="stockMediaResult">The stock media result.</param>
        /// <returns></returns>
        string CalculateDisplayName(StockMediaResult stockMediaResult);
    }
}
