/*
 * Anything that has strings a search can match.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System.Collections.Generic;

public interface ISearchable
{
	IEnumerable<string> SearchStrings { get; }
}
