/*
 * Raises Updated when something changes.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface IUpdateable
{
	event EventHandler Updated;
}
