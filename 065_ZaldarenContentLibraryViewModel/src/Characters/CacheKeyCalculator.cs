/*
 * Builds string cache keys for character images by joining, with no separator, the MD5 checksum of
 * the character's package, the configuration's fields, the crop type and the cache item type.
 * Illustrated and photographic configurations differ only in which fields follow the checksum. A
 * thumbnail key is simply that thumbnail's own checksum. The package checksum comes from a
 * case-insensitive id lookup in the package library, and an unmatched id puts the marker constant
 * where the checksum would be.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters
{
   using System;
   using System.Linq;
   using Zaldaren.ContentLibrary.ViewModel.Internal;
   using Zaldaren.ThreeSixty.Model;

   public sealed class CacheKeyCalculator : ICacheKeyCalculator
   {
      /// <summary>
      /// GetPackageChecksum returns this in place of a checksum when no meta matches the id, so a
      /// key is still built but begins with this marker.
      /// </summary>
      public const string InvalidCacheKeyComponent = "DONOTCACHE";

      private readonly IPackageLibrary<ICharacterMeta> packageLibrary;

      public CacheKeyCalculator(IPackageLibrary<ICharacterMeta> packageLibrary)
      {
         this.packageLibrary = packageLibrary;
      }

      /// <summary>
      /// Enum values are concatenated by their ToString names, so an illustrated key reads
      /// checksum, expression, pose, perspective, crop type, then item type; a different package
      /// checksum gives a different key for the same configuration.
      /// </summary>
      public string Calculate(IIllustratedCharacterConfiguration illustratedCharacterConfiguration, CropType cropType, CacheItemType cacheItemType) => GetPackageChecksum(illustratedCharacterConfiguration.CharacterId)
                                                                                                                                                       + illustratedCharacterConfiguration.Expression
                                                                                                                                                       + illustratedCharacterConfiguration.Pose
                                                                                                                                                       + illustratedCharacterConfiguration.Perspective
                                                                                                                                                       + cropType
                                                                                                                                                       + cacheItemType;

      /// <summary>
      /// The pose id takes the place of the expression, pose and perspective used for illustrated
      /// characters.
      /// </summary>
      public string Calculate(IPhotographicCharacterConfiguration photographicCharacterConfiguration, CropType cropType, CacheItemType cacheItemType) => GetPackageChecksum(photographicCharacterConfiguration.CharacterId)
                                                                                                                                                       + photographicCharacterConfiguration.PoseId
                                                                                                                                                       + cropType
                                                                                                                                                       + cacheItemType;

      /// <summary>
      /// Uses no configuration at all: the key is the checksum stored for the thumbnail under this
      /// crop type.
      /// </summary>
      public string Calculate(ICharacterMeta characterMeta, CropType cropType) => characterMeta.Thumbnails[cropType].Md5Checksum;

      private string GetPackageChecksum(string packageId)
      {
         // The id is compared ignoring case, and if several metas match, the first one supplies
         // the checksum.
         ICharacterMeta characterMeta = packageLibrary.Metas.FirstOrDefault(meta => meta.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase));
         if (characterMeta == null)
         {
            return InvalidCacheKeyComponent;
         }

         return characterMeta.Package.Md5Checksum;
      }
   }
}
