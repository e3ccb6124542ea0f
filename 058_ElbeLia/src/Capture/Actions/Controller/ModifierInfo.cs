/*
 * Maps a single Modifier value to its localized display name, with an empty string for None; any
 * other value, such as a combination of flags, throws ArgumentOutOfRangeException.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;

using ElbeLia.Properties;

namespace ElbeLia.Capture.Actions.Controller;

internal static class ModifierInfo
{
    public static string GetDescription(this Modifier modifier) => modifier switch
    {
        Modifier.None => string.Empty,
        Modifier.Ctrl => CaptureResources.Resources.Control,
        Modifier.Alt => CaptureResources.Resources.Alt,
        Modifier.Shift => CaptureResources.Resources.Shift,
        Modifier.LButton => CaptureResources.Resources.LeftButton,
        Modifier.RButton => CaptureResources.Resources.RightButton,
        _ => throw new ArgumentOutOfRangeException(nameof(modifier)),
    };
}
