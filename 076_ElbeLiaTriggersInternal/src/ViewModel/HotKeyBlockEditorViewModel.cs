/*
 * Provides the hot-key editor for a value block holding Keys, created through Factory with the
 * coordinator supplied separately.
 */
using System.Windows.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class HotKeyBlockEditorViewModel : ValueBlockEditorViewModelBase<Keys>
{
    public delegate HotKeyBlockEditorViewModel Factory(IValueBlock<Keys> valueBlock);

    public HotKeyBlockEditorViewModel(IValueBlock<Keys> valueBlock, EditingCoordinator editingCoordinator)
        : base(valueBlock, editingCoordinator)
    {
    }
}
