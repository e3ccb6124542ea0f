/*
 * Single entry point that starts a scavenging pass over cached items.
 */
namespace Zaldaren.Caching
{
    public interface ICacheScavenger
    {
        void StartScavenging();
    }
}
