using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// MetroMessageBox variant for <see cref="AsyncMessageBox"/>: the dialog's task is not observed
    /// when it is shown, and the members <see cref="IUnobservedMessageBox"/> requires are forwarded
    /// explicitly.
    /// </summary>
    public sealed class UnobservedMessageBox : MetroMessageBox, IUnobservedMessageBox
    {
        /// <summary>
        /// Suppresses observing the dialog's task when it is shown.
        /// </summary>
        protected override bool ObserveWhenShown
        {
            get
            {
                // Always false for this type. The rest of the class only forwards
                // IUnobservedMessageBox members to the Form members of the same name.
                return false;
            }
        }

        /// <summary>
        /// Passes no in-product content id and a null second argument to the base.
        /// </summary>
        public UnobservedMessageBox()
            : base(default(InProductContentId?), null)
        {
        }



        event FormClosingEventHandler IUnobservedMessageBox.FormClosing
        {
            add
            {
                this.FormClosing += value;
            }
            remove
            {
                this.FormClosing -= value;
            }
        }



        DialogResult IUnobservedMessageBox.DialogResult => this.DialogResult;



        System.IAsyncResult IUnobservedMessageBox.BeginInvoke(System.Delegate method)
        {
            return this.BeginInvoke(method);
        }



        void IUnobservedMessageBox.Close()
        {
            this.Close();
        }



        DialogResult IUnobservedMessageBox.ShowDialog(IWin32Window parentWindow)
        {
            return this.ShowDialog(parentWindow);
        }
    }
}
