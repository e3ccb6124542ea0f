/*
 * Receives filter type changes through FilterTypeChangeEventArgs.
 */
namespace Zaldaren.Windows.Forms.VisualStyles
{
    public interface IDialogEvents
    {
        void OnTypeChange(FilterTypeChangeEventArgs e);
    }
}
