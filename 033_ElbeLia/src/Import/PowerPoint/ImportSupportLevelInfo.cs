/*
 * Extension mapping each handled ImportSupportLevel to its localized description string taken from
 * Resources.
 */
using System;
using ElbeLia.Properties;

namespace ElbeLia.Import.PowerPoint
{
    internal static class ImportSupportLevelInfo
    {
        public static string GetDescription(this ImportSupportLevel importSupportLevel)
        {
            switch (importSupportLevel)
            {
                case ImportSupportLevel.NativePartial:
                    return Resources.ImportSupportLevelNativePartial;
                case ImportSupportLevel.NonNativeImage:
                    return Resources.ImportSupportLevelNonNativeImage;
                case ImportSupportLevel.Unsupported:
                    return Resources.ImportSupportLevelUnsupported;
                case ImportSupportLevel.FailedImport:
                    return Resources.ImportSupportLevelFailedImport;
                // Any value without a case here, including an out-of-range cast, throws
                // ArgumentOutOfRangeException naming the parameter, so adding a level requires
                // adding its case.
                default:
                    throw new ArgumentOutOfRangeException(nameof(importSupportLevel));
            }
        }
    }
}
