/*
 * Raised when the browser is accepted or canceled.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface INotifications
{
	event EventHandler Accepted;
	event EventHandler Canceled;
}
