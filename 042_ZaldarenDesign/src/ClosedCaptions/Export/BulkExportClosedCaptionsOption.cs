/*
 * Pairs a display string with a typed value, and ToString returns the text, so a list control
 * bound to these options shows that text.
 */
namespace Zaldaren.Design.ClosedCaptions.Export;

internal sealed class BulkExportClosedCaptionsOption<T>
{
    public string Text { get; }

    public T Value { get; }

    public BulkExportClosedCaptionsOption(string text, T value)
    {
        this.Text = text;
        this.Value = value;
    }

    public override string ToString()
    {
        return this.Text;
    }
}
