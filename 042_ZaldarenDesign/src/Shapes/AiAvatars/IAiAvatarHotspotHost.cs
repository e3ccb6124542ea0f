/*
 * Contract a shape implements so hotspot logic can check whether a hotspot is available, get its
 * bounds, activate it and request a repaint.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.AiAvatars;

internal interface IAiAvatarHotspotHost
{
    bool IsHotspotAvailable(AiAvatarHotspot hotspot);

    bool TryGetHotspotBounds(AiAvatarHotspot hotspot, out RectangleF bounds);

    void Activate(AiAvatarHotspot hotspot);

    void Invalidate();
}
