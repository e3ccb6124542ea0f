/*
 * A button that is always hidden and disabled and has empty text. It discards event subscriptions
 * because its state never changes, and it throws NotSupportedException if executed.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    sealed class NullButton : IButton
    {
        public event EventHandler VisibleChanged
        {
            add { }
            remove { }
        }

        public event EventHandler EnabledChanged
        {
            add { }
            remove { }
        }

        public bool Visible => false;

        public bool Enabled => false;

        public string Text => string.Empty;

        public Task ExecuteAsync()
        {
            throw new NotSupportedException();
        }
    }
}
