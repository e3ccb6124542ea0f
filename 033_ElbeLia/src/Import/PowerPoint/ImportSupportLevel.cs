/*
 * Import support levels, from Native down to FailedImport, tagged for localized description
 * lookup.
 */
using Zaldaren.Attributes;

namespace ElbeLia.Import.PowerPoint
{
    [LocalizableDescription(typeof(ImportSupportLevelInfo))]
    public enum ImportSupportLevel
    {
        Native,
        NativePartial,
        NonNativeImage,
        Unsupported,
        FailedImport,
    }
}
