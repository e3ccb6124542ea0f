/*
 * An event argument carrying the popup that was hidden and whether it closed through the cancel
 * path.
 */
namespace Zaldaren.Windows.Forms
{
    public sealed class PopupClosedEventArgs : System.EventArgs
    {
        public PopupClosedEventArgs(Popup popup, bool cancelled)
            : this(popup)
        {
            this.Cancelled = cancelled;
        }

        public PopupClosedEventArgs(Popup popup)
        {
            this.Popup = popup;
        }

        public Popup Popup
        {
            get;
        }

        public bool Cancelled
        {
            get;
        }
    }
}
