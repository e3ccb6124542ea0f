using Zaldaren.Caching;

namespace Zaldaren.ContentLibrary.ViewModel.Internal;

/// <summary>
/// The image cache kept on disk between runs.
/// </summary>
internal interface IPersistentImageCache : ICache
{
}
