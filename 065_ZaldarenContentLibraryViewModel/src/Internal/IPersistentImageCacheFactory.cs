/*
 * Creates a persistent image cache.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal;

internal interface IPersistentImageCacheFactory
{
	IPersistentImageCache CreateCache();
}
