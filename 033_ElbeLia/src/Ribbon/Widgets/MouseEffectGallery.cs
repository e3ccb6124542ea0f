/*
 * Ribbon gallery of mouse effects whose behaviour comes entirely from the generic RibbonGallery
 * base.
 */
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using ElbeLia.Shapes;
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Ribbon.Widgets
{
    public sealed class MouseEffectGallery :  RibbonGallery<MouseEffectGalleryButton, MouseEffectData, MouseEffectContext> 
    {}
}
