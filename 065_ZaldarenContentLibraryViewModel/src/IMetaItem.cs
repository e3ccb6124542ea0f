/*
 * An item backed by package meta. It enumerates its filter value references, reports its state and
 * download progress, and offers a context menu that maps labels to a flag and an action.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;
using System.Collections.Generic;

public interface IMetaItem<out T> : IItem, IEnumerable<ThreeSixty.Model.IFilterValueReference>
{
	event EventHandler StateChanged;
	T Meta { get; }
	State State { get; }
	int ProgressPercent { get; }
	bool CanExecuteOnIndicatorClick { get; }
	Dictionary<string, Tuple<bool, Action>> ContextMenu { get; }
}
