/*
 * Exposes an Enabled flag, with an EnabledChanged event raised when it changes.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface IEnableable
{
	event EventHandler EnabledChanged;
	bool Enabled { get; }
}
