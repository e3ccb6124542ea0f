using System.Collections.Generic;

namespace Zaldaren.Design.UI;

/// <summary>
/// isolates the underlying multiselection mechanism
/// https://en.wikipedia.org/wiki/Dependency_inversion_principle
/// </summary>
public interface IMultiSelection<T>
{
	/// <summary>
	/// Select replaces the current selection with the items given.
	/// </summary>
	IEnumerable<T> Selected { get; }

	void Select(IEnumerable<T> selected);

}
