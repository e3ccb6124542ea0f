/*
 * Builds a cache key by joining the template Id, slide Id, thumbnail Md5Checksum and cache item
 * type name with no separator. For built-in slides the checksum is the image id, so a changed
 * image gives a new key.
 */
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates
{
    internal sealed class CacheKeyCalculator : ICacheKeyCalculator
    {
        public string Calculate(ISlideMeta slideMeta, CacheItemType cacheItemType)
        {
            return slideMeta.PackageReference.Id + slideMeta.Id + slideMeta.Thumbnail.Md5Checksum + cacheItemType.ToString();
        }
    }
}
