/*
 * Strikethrough codes: none 0 (the default), single 1, double 2, mixed -2.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoTextStrike
{
    msoStrikeMixed = -2,

    msoNoStrike = 0,

    msoSingleStrike = 1,

    msoDoubleStrike = 2,
}
