/*
 * Creates a state notifier for the given meta items.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;

public interface IStateNotifierFactory<T>
{
	IStateNotifier Create(IEnumerable<IMetaItem<T>> metaItems);
}
