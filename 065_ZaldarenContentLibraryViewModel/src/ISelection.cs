/*
 * A suspendable selection of items with Updating and UpdateComplete events. Add, Remove and Set
 * change it, and flags report whether it is empty, locked or initialized.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using System.Collections.Generic;

public interface ISelection<T> : IUpdateable, ISuspendable
{
	event EventHandler Updating;
	event EventHandler UpdateComplete;
	IEnumerable<T> Current { get; }
	bool IsEmpty { get; }
	bool IsLocked { get; }
	bool IsInitialized { get; }
	void Add(T item);
	void Remove(T item);
	void Set(T item);
}
