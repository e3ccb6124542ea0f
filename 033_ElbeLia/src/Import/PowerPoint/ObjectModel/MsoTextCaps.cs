/*
 * Capitalisation codes where 0 means no caps and so is also the default; -2 marks mixed.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoTextCaps
{
    msoCapsMixed = -2,

    msoNoCaps = 0,

    msoSmallCaps = 1,

    msoAllCaps = 2,
}
