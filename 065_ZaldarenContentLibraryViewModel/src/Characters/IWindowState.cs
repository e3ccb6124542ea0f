/*
 * Internal window state that combines the base state with page change requests and page
 * notifications, and narrows AvailablePages to character pages.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System.Collections.Generic;

internal interface IWindowState : ContentLibrary.ViewModel.IWindowState, INotifier, INotifications
{
	Page Page { get; }
	new IEnumerable<Page> AvailablePages { get; }
}
