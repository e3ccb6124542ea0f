/*
 * Speed codes slow 1, medium 2 and fast 3 rise with speed; -2 marks mixed.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum PpTransitionSpeed
{
    ppTransitionSpeedMixed = -2,

    ppTransitionSpeedSlow = 1,

    ppTransitionSpeedMedium = 2,

    ppTransitionSpeedFast = 3,
}
