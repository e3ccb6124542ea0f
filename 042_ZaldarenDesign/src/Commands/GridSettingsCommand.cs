/*
 * Runs the grid-and-guides dialog flow inherited from GuidesCommand under its own label and image.
 * Unlike its base, which hides without a current slide or with a selection, it stays enabled and
 * visible in every state.
 */
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// The Grid Settings dialog
/// </summary>
public sealed class GridSettingsCommand : GuidesCommand
{
    internal GridSettingsCommand()
    {
        Shortcut = Shortcut.None;
        Image = StockResources.GetSharedImage(StockImages.GridGuidesDialog);
    }

    public override string Text => Resources.GridSettingsCommandText;

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
}
