/*
 * Narrows the stock picture zoom command: after the base update it also disables zoom when no
 * picture is in context or the picture's parent is a free-form hotspot interaction shape.
 */
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Shapes.Interactions;
using Ribbon = Zaldaren.Design.Commands.Ribbon;

namespace ElbeLia.Commands;
public sealed class RibbonPictureZoomCommand : Zaldaren.Design.Commands.Ribbon.RibbonPictureZoomCommand
{
    protected override void OnUpdate()
    {
        base.OnUpdate();
        
        bool isValidParent = FormatterContext.Picture != null && !(FormatterContext.Picture.Parent is IFreeFormHotspotInteractionShape);
        Enabled &= isValidParent;
    }
}
