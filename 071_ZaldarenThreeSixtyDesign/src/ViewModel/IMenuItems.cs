/*
 * Exposes menu items as a read-only observable collection for binding.
 */
using System.Collections.ObjectModel;

namespace Zaldaren.ThreeSixty.Design.ViewModel
{
    public interface IMenuItems
    {
        ReadOnlyObservableCollection<IMenuItem> Items { get; }
    }
}
