namespace Zaldaren.Caching
{
    /// <summary>
    /// The resource cache of one open project, as its factory creates it.
    /// </summary>
    public interface IProjectResourceCache : IResourceCache
    {
    }
}
