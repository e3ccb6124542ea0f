/*
 * Maps each zoom-pan view mode to its localized description text.
 */
using System;

namespace ElbeLia.Controls;

internal static class ZoomPanViewModesInfo
{
    public static string GetDescription(this ZoomPanViewModes zoomPanViewModes)
    {
        return zoomPanViewModes switch
        {
            ZoomPanViewModes.Wysiwyg =>
                Properties.Resources.ZoomPanViewWysiwyg,
            ZoomPanViewModes.LightBox =>
                Properties.Resources.ZoomPanViewLightBox,
            _ =>
                throw new ArgumentOutOfRangeException(nameof(zoomPanViewModes))
        };
    }
}
