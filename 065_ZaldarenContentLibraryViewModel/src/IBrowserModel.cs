/*
 * Common contract for a browser window model: caption, accept and cancel notifier and
 * notifications, marquee, items, window settings, tab focus manager and color table. It is
 * disposable.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using Zaldaren.Windows.Forms.Metro;

public interface IBrowserModel : IDisposable
{
	string Caption { get; }
	INotifier Notifier { get; }
	INotifications Notifications { get; }
	IMarquee Marquee { get; }
	IItems Items { get; }
	IWindowSettings WindowSettings { get; }
	ITabFocusManager TabFocusManager { get; }
	IMetroColorTable ColorTable { get; }
}
