/*
 * Factory method returning a project resource cache.
 */
using Zaldaren.Caching.BackingStoreImplementations;
using Zaldaren.IO;
using Zaldaren.Configuration;
using Serilog;

namespace Zaldaren.Caching
{
    public interface IProjectResourceCacheFactory
    {
        IProjectResourceCache CreateCache();
    }
}
