/*
 * One call hands the implementer a flag saying whether it is selected.
 */
namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public interface ISelectionFormattingConsumer
    {
        void FormatControl(bool selected);
    }
}
