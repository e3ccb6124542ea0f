/*
 * Matches content templates to a project's aspect ratio using a 4x3 or 16x9 suffix at the end of
 * the file name. The project size is reduced to the nearest supported ratio, and the suffix is
 * compared against it. For the two installed templates the suffix is also removed from the name
 * that is shown to users.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    internal static class TemplatesAspectRatioHelper
    {
        private const string   FourThreeSuffix = "4x3";
        private const string SixteenNineSuffix = "16x9";

        public static bool TemplateMatchesAspect(System.Drawing.Size projectSize, string templateFile)
        {
            var fileMatch = TemplatesAspectRatioHelper.GetSizeSuffixFromFile(templateFile);

            // A template with no recognised suffix matches every project, and an unrecognised
            // project ratio gives an empty suffix that only such unsuffixed templates match.
            return string.IsNullOrEmpty(fileMatch) || fileMatch == TemplatesAspectRatioHelper.GetSizeSuffixFromSize(projectSize);
        }

        public static bool IsInstalledTemplate(string templateFile)
        {
            var filename = Path.GetFileNameWithoutExtension(templateFile);

            // Installed templates are recognised only by exact base file name, ignoring case and
            // directory.
            return  string.Equals(filename, "Velocity 4x3", StringComparison.InvariantCultureIgnoreCase) || 
                    string.Equals(filename, "Velocity 16x9", StringComparison.InvariantCultureIgnoreCase);
        }

        public static string GetTemplateDisplayName(string templateFile)
        {
            var filename = Path.GetFileNameWithoutExtension(templateFile);

            if (!TemplatesAspectRatioHelper.IsInstalledTemplate(templateFile))
            {
                return filename;
            }

            var   sizeSuffix = TemplatesAspectRatioHelper.GetSizeSuffixFromFile(templateFile);

            if (!string.IsNullOrEmpty(sizeSuffix) && filename.EndsWith(sizeSuffix,  StringComparison.Ordinal))
            {
                // For "Velocity 16x9.ext" the base name is "Velocity 16x9" and the suffix is
                // "16x9"; removing the last four characters leaves "Velocity ", and Trim gives
                // "Velocity".
                filename = filename.Remove(filename.Length - sizeSuffix.Length).Trim();
            }

            return filename;
        }

        private static string GetSizeSuffixFromSize(System.Drawing.Size projectSize)
        {
            // The project size is mapped to the closest aspect ratio the content library supports,
            // not compared exactly, so sizes near 16:9 still get the 16x9 suffix.
            switch (AspectRatioHelper.GetBestContentLibraryAspectRatio(projectSize))
            {
                case TemplateAspectRatio.FourThree:
                    return FourThreeSuffix;
                
                case TemplateAspectRatio.SixteenNine:
                    return SixteenNineSuffix;
                
                default:
                    return string.Empty;
            }
        }

        private static string GetSizeSuffixFromFile(string templateFile)
        {
            var filename = Path.GetFileNameWithoutExtension(templateFile);

            // The 4x3 suffix is checked first, and a name ending in neither suffix yields the
            // empty string.
            return  filename.EndsWith(FourThreeSuffix, StringComparison.InvariantCultureIgnoreCase)   ? 
                    FourThreeSuffix : (filename.EndsWith(SixteenNineSuffix, StringComparison.CurrentCultureIgnoreCase) ? 
                    SixteenNineSuffix : string.Empty);
        }
    }
}
