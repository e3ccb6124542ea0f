/*
 * Base for stock-media imports. The constructor builds one provider from StockMediaFactory,
 * passing lambdas rather than values, so the undo manager and slide view are read whenever the
 * provider calls them. Each execution forwards that provider to ImportStockMediaAsync. Initialize
 * makes the command visible and enabled, and OnUpdate leaves both unchanged.
 */
using Zaldaren.Design.StockMedia;
using System.Threading.Tasks;
using Zaldaren.Model;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Initializes from stock media provider
/// </summary>
public abstract class ImportStockMediaCommand : AsyncBaseCommand, IInitializable
{
    private readonly IStockMediaProvider stockMediaProvider;

    protected ImportStockMediaCommand()
    {
        stockMediaProvider = new StockMediaFactory().CreateProvider(() => UndoManager, () => SlideView);
    }

    public override string ToolTipTitle => string.Empty;

    public void Initialize()
    {
        Visible = true;
        Enabled = true;
    }

    protected override void OnUpdate()
    {
        // doing nothing
    }

    protected override Task OnExecuteAsync(params object[] values) => ImportStockMediaAsync(stockMediaProvider);

    protected abstract Task ImportStockMediaAsync(IStockMediaProvider stockMediaProvider);
}
