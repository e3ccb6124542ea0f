using System.Threading.Tasks;
using Zaldaren.Design.Characters.Commands;
using Zaldaren.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

/// <summary>
/// Replaces the selected character with one picked in the content library's character browser.
/// </summary>
[Command("ChangeCharacterFromCharacterLibrary")]
public class ChangeCharacterFromCharacterLibraryCommand : ChangeCharacterCommand
{
    public ChangeCharacterFromCharacterLibraryCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Character16);
    }

    public override string Text => Zaldaren.Design.Properties.Resources.ContentLibraryCharactersDotDotDot;

    /// <summary>
    /// The same browser as inserting a character; null when the author cancels.
    /// </summary>
    protected internal override Task<ICharacterConfiguration?> GetReplacementCharacterConfigurationAsync()
        => RibbonInsertCharacterCommand.BrowseAsync();
}
