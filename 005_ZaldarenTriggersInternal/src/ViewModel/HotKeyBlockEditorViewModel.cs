/*
 * A value block editor view model for Windows Forms Keys values, adding nothing to its base.
 */
using System;
using System.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class HotKeyBlockEditorViewModel : ValueBlockEditorViewModelBase<Keys>
    {
        public HotKeyBlockEditorViewModel(IValueBlock<Keys> valueBlock, Action commitAction) : base(valueBlock, commitAction)
        {
        }
    }
}
