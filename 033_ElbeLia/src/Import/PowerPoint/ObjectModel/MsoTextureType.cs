/*
 * Texture source codes: preset 1, user-defined 2, mixed -2; zero has no member.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoTextureType
{
    msoTextureTypeMixed = -2,

    msoTexturePreset = 1,

    msoTextureUserDefined = 2,
}
