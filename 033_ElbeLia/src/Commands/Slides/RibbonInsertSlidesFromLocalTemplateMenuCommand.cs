/*
 * Menu variant of the local-template command. It keeps all of that command's behaviour and changes
 * only its label and image.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonInsertSlidesFromLocalTemplateMenuCommand : RibbonInsertSlidesFromLocalTemplateCommand
{
    [Resource(typeof(ElbeLia.Properties.Resources), nameof(ElbeLia.Properties.Resources.MyTemplatesEllipsis))]
    public override string Text => ElbeLia.Properties.Resources.MyTemplatesEllipsis;

    /// <summary>
    /// The 16x16 image replaces the 32x32 one the base constructor set, since the base constructor
    /// runs first.
    /// </summary>
    private RibbonInsertSlidesFromLocalTemplateMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.OpenFileColorBeyond16x16);
    }
}
