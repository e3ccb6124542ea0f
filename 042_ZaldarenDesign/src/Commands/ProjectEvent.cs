/*
 * Bit flags for project changes, held in a uint so several events combine into one value and are
 * tested with HasFlag or a bitwise AND.
 */
using System;

namespace Zaldaren.Design.Commands
{
    [Flags]
    public enum ProjectEvent : uint
    {
        /// <summary>
        /// None is 0, and bit 0 (value 1) has no member, so the first event, ViewChanged, is 2.
        /// </summary>
        None = 0,
        ViewChanged = (1 << 1),
        /// <summary>
        /// Worked example: CurrentProjectChanged | ZoomChanged is 4 + 32 = 36; the highest member,
        /// PreviewReadyChanged, is 1 &lt;&lt; 26 = 67108864.
        /// </summary>
        CurrentProjectChanged = (1 << 2),
        CurrentSceneChanged = (1 << 3),
        CurrentSlideChanged = (1 << 4),
        ZoomChanged = (1 << 5),
        HistoryChanged = (1 << 6),
        ClipboardChanged = (1 << 7),
        ShapeSelectionChanged = (1 << 8),
        ShapeEffectChanged = (1 << 9),
        SlideTransitionChanged = (1 << 10),
        ModeChanged = (1 << 11),
        LicenseStateChanged = (1 << 12),
        ShapeAnimationChanged = (1 << 13),
        CurrentTimeChanged = (1 << 14),
        TimeManagerChanged = (1 << 15),
        VariableReferenceChanged = (1 << 16),
        TriggerChanged = (1 << 17),
        QuickStyleChanged = (1 << 18),
        DialConversion = (1 << 19),
        FeaturesChanged = (1 << 20),
        GuideChanged = (1 << 21),
        ProjectSizeChanged = (1 << 22),
        ThemeChanged = (1 << 23),
        PlayerPropertiesChanged = (1 << 24),    // Used to invalidate any content based on the Player (i.e. Themes, ToCs etc)
        CurrentLanguageChanged = (1 << 25),
        PreviewReadyChanged = (1 << 26),
    }
}
