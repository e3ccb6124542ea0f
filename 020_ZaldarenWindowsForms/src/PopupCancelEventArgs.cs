/*
 * An event argument carrying the popup being dismissed and a Cancel flag, initially false, that a
 * handler sets to keep it open.
 */
namespace Zaldaren.Windows.Forms
{
    public sealed class PopupCancelEventArgs : System.EventArgs
    {
        public PopupCancelEventArgs(Popup popup)
        {
            this.Popup = popup;
            this.Cancel = false;
        }

        public bool Cancel
        {
            get;
            set;
        }

        public Popup Popup
        {
            get;
        }
    }
}
