/*
 * Gives new assets display names that do not clash with the names of assets that already exist.
 * For numbered names, a base name is compared with the existing asset names, with extensions
 * removed where the name is legal, and the result is one more than the value that
 * ShapeCollection.FindLastNumberedString returns. For file names, " (n)" is placed before the
 * extension and compared without regard to case. The instance method reads its assets from the
 * injected delegate, while the static methods read the current project's assets through
 * ProjectProvider. Names built from free text are cut to 50 characters and made into valid file
 * names first.
 */
using System;
using System.IO;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.IO;

namespace Zaldaren.Design
{
    public sealed class AssetNameCalculator : StockMedia.IAssetNameCalculator
    {
        /// <summary>
        /// The delegate is invoked on every call, so names are checked against the asset collection
        /// as it is at that moment.
        /// </summary>
        private readonly Func<IAssets> _assetsFunc;

        public AssetNameCalculator(Func<IAssets> assetsFunc)
        {
            _assetsFunc = assetsFunc;
        }

        public string CalculateDisplayName(StockMediaResult stockMediaResult)
        {
            var baseName = GetBaseName(stockMediaResult);
            var assets = _assetsFunc.Invoke();
            if (assets is null) return baseName;
            var index = ShapeCollection.FindLastNumberedString(baseName, assets.Select(asset => GetFileNameWithoutExtension(asset.DisplayName)));
            // If FindLastNumberedString returns 3 for base "sunset Photo", the result is "sunset
            // Photo 4".
            return baseName + " " + (index + 1);
        }

        public static string CalculateDisplayName(string numberedName)
        {
            var baseName = numberedName.Trim();
            // Without a current project, the trimmed name is returned with no number.
            if (!ProjectProvider.TryGetCurrentAssets(out IAssets assets)) return baseName;
            var index = ShapeCollection.FindLastNumberedString(baseName, assets .Select(asset => GetFileNameWithoutExtension(asset.DisplayName)));
            return baseName + " " + (index + 1);
        }
        
        public static string CalculateDisplayFileName(string fileName)
        {
            if (!ProjectProvider.TryGetCurrentAssets(out IAssets assets)) return Path.GetFileName(fileName);
            // Names are lower-cased here and the candidate is lower-cased in the loop, so
            // "Logo.PNG" blocks "logo.png".
            var currentNames = assets.Select(asset => GetFileName(asset.DisplayName).ToLower()).ToList();
            var displayFileName = Path.GetFileName(fileName);
            var ext = Path.GetExtension(fileName);
            // Numbering starts at 2: if "logo.png" and "logo (2).png" both exist, the loop stops
            // at "logo (3).png".
            var i = 2;
            fileName = Path.GetFileNameWithoutExtension(fileName);
            while (displayFileName != null && currentNames.Contains(displayFileName.ToLower()))
            {
                displayFileName = $"{fileName} ({i}){ext}";
                i++;
            }

            return displayFileName;
        }

        public static string CreateDisplayNameFromText(string text)
        {
            text = text ?? string.Empty;
            // Text longer than 50 characters keeps its first 50 and gains "...", so the input to
            // GetValidFileName is at most 53 characters.
            text = text.Length > 50 ? text.Substring(0, 50) + "..." : text;
            return FileHelper.GetValidFileName(text);
        }

        public static string CalculateDisplayNameFromText(string text)
        {
            return CalculateDisplayName(CreateDisplayNameFromText(text));
        }

        /// <summary>
        /// A display name that fails IsLegalName is compared unchanged instead of going through
        /// Path.
        /// </summary>
        private static string GetFileName(string displayName) => FileHelper.IsLegalName(displayName) ? Path.GetFileName(displayName) : displayName;

        private static string GetFileNameWithoutExtension(string displayName) => FileHelper.IsLegalName(displayName) ? Path.GetFileNameWithoutExtension(displayName) : displayName;

        private static string GetBaseName(StockMediaResult stockMediaResult)
        {
            // The sanitized search query and the media type's singular name are joined with a
            // space.
            return FileHelper.GetValidFileName(stockMediaResult.SearchQuery) + " " + stockMediaResult.StockMediaType.GetSingularDisplayName();
        }
    }
}
