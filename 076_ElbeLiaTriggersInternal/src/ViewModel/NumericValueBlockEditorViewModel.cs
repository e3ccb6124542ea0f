/*
 * Editor view model for a numeric value block. It exposes the block's step, decimal places and
 * bounds to the view, and the generic base handles the value editing.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class NumericValueBlockEditorViewModel : ValueBlockEditorViewModelBase<double>
{
    private readonly INumericEditorBlock valueBlock;

    public double Increment => valueBlock.Increment;

    public int DecimalPlaces => valueBlock.DecimalPlaces;

    public double Maximum => valueBlock.Maximum;

    public double Minimum => valueBlock.Minimum;

    public NumericValueBlockEditorViewModel(INumericEditorBlock valueBlock, EditingCoordinator editingCoordinator) :
        base(valueBlock, editingCoordinator) => this.valueBlock = valueBlock;

    /// <summary>
    /// The factory signature carries only the block. The EditingCoordinator required by the
    /// constructor must come from whatever implements this delegate.
    /// </summary>
    public delegate NumericValueBlockEditorViewModel Factory(INumericEditorBlock valueBlock);
}
