/*
 * Menu items as a read-only collection that raises change notifications.
 */
using System.Collections.ObjectModel;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IMenuItems
{
    ReadOnlyObservableCollection<IMenuItem> Items { get; }
}
