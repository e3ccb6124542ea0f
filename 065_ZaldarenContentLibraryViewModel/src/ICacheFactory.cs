/*
 * Exposes the cache instance the browser uses. It implements IDisposable, so its holder must
 * dispose it.
 */
namespace Zaldaren.ContentLibrary.ViewModel;

using System;

public interface ICacheFactory : IDisposable
{
	Caching.ICache Cache { get; }
}
