/*
 * Shadow style codes: inner 1, outer 2, and -2 for mixed; zero has no member.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoShadowStyle
{
    msoShadowStyleMixed = -2,

    msoShadowStyleInnerShadow = 1,

    msoShadowStyleOuterShadow = 2,
}
