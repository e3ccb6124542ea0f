/*
 * Disposable notifier whose one action signals that updates are available.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface INotifier : IDisposable
{
    void ShowUpdatesAvailable();
}
