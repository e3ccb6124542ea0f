/*
 * Chooses which gallery-button type to use for a quick-style type. A fixed mapping from style type
 * to button type is checked first. If that finds nothing, the caller's own button type is kept
 * only when its simple class name is listed for that exact style type. Any other case falls back
 * to QuickStyleGalleryButton.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.UI.Ribbon.Popups;

internal static class QuickStyleButtonTypeLookup
{
    /// <summary>
    /// These six style types always get their listed button, whatever type the caller passed.
    /// </summary>
    private static readonly Dictionary<QuickStyleType, Type> QuickStyleTypeToTypeMap = new()
    {
        { QuickStyleType.Line, typeof(LineStyleGalleryButton) },
        { QuickStyleType.Callout, typeof(CalloutStyleGalleryButton) },
        { QuickStyleType.Button, typeof(ButtonStyleGalleryButton) },
        { QuickStyleType.Marker, typeof(MarkerStyleGalleryButton) },
        { QuickStyleType.Radio, typeof(RadioStyleGalleryButton) },
        { QuickStyleType.Check, typeof(CheckStyleGalleryButton) }
    };

    /// <summary>
    /// These entries are matched on the simple class name only, without the namespace.
    /// </summary>
    private static readonly Dictionary<string, QuickStyleType> TypeNameToQuickStyleTypeMap = new()
    {
        { "SliderThumbStyleGalleryButton", QuickStyleType.SliderThumb },
        { "SliderTrackQuickStyleGalleryButton", QuickStyleType.SliderTrack },
        { "MarkerLabelQuickStyleGalleryButton", QuickStyleType.Shape },
        { "DialPointerWithPinQuickStyleGalleryButton", QuickStyleType.DialPointerWithPin },
        { "DialPointerWithFaceQuickStyleGalleryButton", QuickStyleType.DialPointerWithFace },
        { "DialFaceQuickStyleGalleryButton", QuickStyleType.DialFace },
        { "DialPinQuickStyleGalleryButton", QuickStyleType.DialPin },
        { "TableQuickStyleGalleryButton", QuickStyleType.Table }
    };

    /// <summary>
    /// Example: Line returns LineStyleGalleryButton. Table with a type named
    /// TableQuickStyleGalleryButton returns that type. Table with any other type returns
    /// QuickStyleGalleryButton.
    /// </summary>
    internal static Type GetButtonTypeForQuickStyleType(QuickStyleType styleType, Type quickStyleButtonType)
    {
        if (QuickStyleTypeToTypeMap.TryGetValue(styleType, out var type))
        {
            return type;
        }

        // This line is reached only when the first lookup misses. A null quickStyleButtonType then
        // throws when its Name is read.
        if (TypeNameToQuickStyleTypeMap.TryGetValue(quickStyleButtonType.Name, out var mapped) && styleType == mapped)
        {
            return quickStyleButtonType;
        }

        return typeof(QuickStyleGalleryButton);
    }
}
