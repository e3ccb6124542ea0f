using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel;

/// <summary>
/// The stored usage records; a use adds or refreshes the record of the item and returns it.
/// </summary>
public interface IUsagePersistence<in TItem, out TUsage> : IEnumerable<TUsage>
{
	TUsage Use(TItem item);
}
