/*
 * Shape effects popup that supplies appearances and is notified of a chosen GlowType.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public interface IShapeEffectsRibbonPopup : ILivePreviewAppearanceProvider
    {
        void NotifyGlowSelected(GlowType type);
    }

}
