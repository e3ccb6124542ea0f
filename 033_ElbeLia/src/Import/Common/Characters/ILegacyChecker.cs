/*
 * Exposes a single read-only IsLegacyIllustrated flag, the same member IImportSource carries.
 */
namespace ElbeLia.Import.Common.Characters;

internal interface ILegacyChecker
{
    bool IsLegacyIllustrated { get; }
}
