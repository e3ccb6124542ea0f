/*
 * Fills a placeholder from stock media by calling the provider's InsertIntoPlaceholderAsync with a
 * fixed set of media types. The public constructor offers every StockMediaType except Character.
 * Subclasses pass their own set through the protected constructor. Both paths end in the private
 * constructor, which builds the provider from a StockMediaFactory.
 */
using Zaldaren.Design.StockMedia;
using Zaldaren.Design.Shapes;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Resources;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Inserts stock media into a placeholder
/// </summary>
internal class InsertPlaceholderItemFromStockMediaCommand : InsertPlaceholderItemCommand
{
    /// <summary>
    /// Except is deferred, so this static field holds a query that re-reads the enum values and
    /// reapplies the exclusion on each enumeration.
    /// </summary>
    private static readonly IEnumerable<StockMediaType> DefaultStockMediaTypes =
        Zaldaren.EnumHelper.GetValues<StockMediaType>().Except(new[] { StockMediaType.Character });

    private readonly IEnumerable<StockMediaType> stockMediaTypes;
    private readonly IStockMediaProvider stockMediaProvider;

    public InsertPlaceholderItemFromStockMediaCommand()
        : this(DefaultStockMediaTypes)
    {
    }

    protected InsertPlaceholderItemFromStockMediaCommand(IEnumerable<StockMediaType> stockMediaTypes)
        : this(stockMediaTypes, new StockMediaFactory())
    {
    }

    private InsertPlaceholderItemFromStockMediaCommand(IEnumerable<StockMediaType> stockMediaTypes,
        IStockMediaFactory stockMediaFactory)
    {
        this.stockMediaTypes = stockMediaTypes;
        // The lambdas read UndoManager and SlideView only when the provider invokes them, not at
        // construction.
        stockMediaProvider = stockMediaFactory.CreateProvider(() => UndoManager, () => SlideView);
        Image = StockResources.GetSharedImage(StockImages.InsertChartC);
    }

    protected override Task OnInsertPlaceholderItemAsync(IPlaceholder placeholder) =>
        stockMediaProvider.InsertIntoPlaceholderAsync(placeholder, stockMediaTypes);
}
