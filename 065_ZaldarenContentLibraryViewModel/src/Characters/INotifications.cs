/*
 * Adds a PageChanged event, carrying the new Page, to the base accept and cancel notifications.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using System;
using ThreeSixty.Model;

public interface INotifications : ContentLibrary.ViewModel.INotifications
{
    event EventHandler<EventArgs<Page>> PageChanged;
}
