/*
 * Uses reflection to read the MaxDimension attribute on a CacheItemType enum member; if the member
 * has no such attribute, First throws InvalidOperationException.
 */
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    public static class CacheItemTypeExtensions
    {
        public static int GetMaxDimension(this CacheItemType cacheItemType)
        {
            var maxDimensionAttribute = cacheItemType.GetType().GetField(cacheItemType.ToString());
            var attribute = (MaxDimensionAttribute)maxDimensionAttribute.GetCustomAttributes(typeof(MaxDimensionAttribute), false).OfType<MaxDimensionAttribute>().First();
            return attribute.MaxDimension;
        }
    }
}
