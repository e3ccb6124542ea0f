/*
 * Changes only the label, to the ellipsis resource, and the image, to the menu icon; the gallery
 * popup, transaction name and enable rules are inherited.
 */
using Zaldaren.Resources.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Menu variant of the basic layout command.
/// </summary>
internal sealed class RibbonInsertBasicLayoutMenuCommand
    : RibbonInsertBasicLayoutCommand
{
    #region Properties

    public override string Text => ElbeLia.Properties.Resources.BasicLayoutsEllipsis;

    private RibbonInsertBasicLayoutMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.BasicLayouts_Menu);
    }
    #endregion
}
