/*
 * Raises PageChanged carrying a Page wrapped in EventArgs<Page>.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IPageNotifications
{
    event EventHandler<EventArgs<Page>> PageChanged;
}
