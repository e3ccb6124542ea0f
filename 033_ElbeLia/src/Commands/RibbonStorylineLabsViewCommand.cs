/*
 * Labs ribbon command variant with no keyboard shortcut and the stock add-in image; its behaviour
 * comes from the base class.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Shared;
using Zaldaren.Wpf.View;
using System.Windows.Forms;

namespace ElbeLia.Commands;

public sealed class RibbonStorylineLabsViewCommand : RibbonStorylineLabsBaseCommand
{
    private RibbonStorylineLabsViewCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Addin);
    }
}
