using System.Collections.Generic;
using System.Collections.Specialized;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The desktop product rows, kept in order as products come and go.
/// </summary>
internal interface IDesktopProductItems : IEnumerable<IDesktopProductItem>, INotifyCollectionChanged
{
}
