/*
 * Small ribbon spelling button with no text label; it uses the same access key and always-visible
 * rule as the large one.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonSpellingSmallCommand : SpellingCommand
{
    public RibbonSpellingSmallCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.SpellingSmallpng);
        QuickAccessKey = "SP";
    }

    /// <summary>
    /// The empty Text leaves the button with only its small image.
    /// </summary>
    public override string Text => string.Empty;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Visible = true;
    }
}
