/*
 * Lets the user pick another character for the selected illustrated character and applies it as
 * one undoable change. Execution first fetches the content library's character status under a wait
 * cursor. It passes that status and the current configuration to EditCharacter with a full crop. A
 * non-null result is applied to FormatterContext.CharacterShape through
 * CharacterConfigurationChanger inside an undo group named by the Character resource.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Characters.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using ContentLibrary.View;
using ThreeSixty.Model;
using Undo;
using Windows.Forms;
using Properties;
using Resources;
using Windows.Forms.Commands;

internal sealed class RibbonIllustratedCharacterChangeCharacterCommand : RibbonIllustratedCharacterCommand
{
    public override string Text => Resources.CharacterNewLine;

    public override string ToolTipTitle => Resources.CharacterToolTip;

    internal RibbonIllustratedCharacterChangeCharacterCommand()
    {
        QuickAccessKey = "CH";
        Image = StockResources.GetSharedImage(StockImages.Insert_Characters);
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        ConnectionStatus status;
        using (new WaitCursor())
        {
            status = await ThreeSixty.Facade.Factory.Connection.CheckContentLibraryCharactersStatusAsync().ConfigureAwait(true);
        }

        var illustratedCharacterToChange = GetIllustratedCharacterConfiguration();
        var characterToChange = ContentLibrary.View.Factory.View.EditCharacter(MainFormBase, CropType.Full, illustratedCharacterToChange, status);

        // A null result from the editor ends execution without opening an undo group or notifying
        // selection listeners.
        if (characterToChange == null)
            return;

        using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.Character, NotifyShapeSelectionChanged))
        {
            var changer = new CharacterConfigurationChanger(ThreeSixty.Facade.Factory.CharacterFactory);
            changer.Change(undoGroup, Design.UI.Ribbon.FormatterContext.CharacterShape, characterToChange, ContentLibrary.View.Factory.CharacterUsages);
        }

        NotifyShapeSelectionChanged();
    }
}
