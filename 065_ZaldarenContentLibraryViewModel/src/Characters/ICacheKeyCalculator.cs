/*
 * Turns an illustrated or photographic character configuration, or a character's meta, into a
 * string cache key. The configuration overloads also take the cached image variant; the meta
 * overload takes only the crop type.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

using ThreeSixty.Model;

public interface ICacheKeyCalculator
{
	string Calculate(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType, CacheItemType cacheItemType);
	string Calculate(IPhotographicCharacterConfiguration photographicCharacterConfiguration, CropType cropType, CacheItemType cacheItemType);
	string Calculate(ICharacterMeta characterMeta, CropType cropType);
}
