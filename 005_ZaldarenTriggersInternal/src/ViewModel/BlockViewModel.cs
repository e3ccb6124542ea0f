/*
 * Adds font style, JavaScript editing, numeric range settings and a typed value to the base block
 * contracts.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IStyledBlock : IBlock
    {
        FontStyle FontStyle { get; }
    }

    internal interface IJavascriptBlock : IEditableBlock, IStyledBlock
    {
        void Edit();
    }

    internal interface INumericEditorBlock : IValueBlock<double>, IEditableBlock, IStyledBlock
    {
        int DecimalPlaces { get; }

        double Increment { get; }

        double Minimum { get; }

        double Maximum { get; }
    }

    /// <summary>
    /// Pairs a typed read-write value with editing and styling. The numeric editor block uses it
    /// with double.
    /// </summary>
    internal interface IValueBlock<T> : IEditableBlock, IStyledBlock
    {
        T Value { get; set; }
    }
}
