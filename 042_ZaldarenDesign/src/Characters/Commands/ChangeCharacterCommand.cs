/*
 * Replaces the configuration of a character shape with one supplied by a subclass, as a single
 * undoable step. OnExecuteAsync chooses the target shape and awaits
 * GetReplacementCharacterConfigurationAsync. It then hands both to a CharacterConfigurationChanger
 * inside an undo grouping. OnUpdate shows and enables the command only while a slide is being
 * edited and the formatter's character shape has an on-state.
 */
namespace Zaldaren.Design.Characters.Commands;

using System.Threading.Tasks;
using Design.Commands;
using ThreeSixty.Model;

public abstract class ChangeCharacterCommand : AsyncBaseCommand
{
    public override string ToolTipTitle => string.Empty;

    protected internal abstract Task<ICharacterConfiguration?> GetReplacementCharacterConfigurationAsync();

    protected ChangeCharacterCommand() => Events = ProjectEvent.None;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        SlideView?.Reset();

        // A shape from ChangeableCharacterContext takes precedence over the ribbon formatter's
        // shape. If neither is set, the command does nothing.
        ICharacterShape? characterToChange = ChangeableCharacterContext.ChangeableCharacter ?? Design.UI.Ribbon.FormatterContext.CharacterShape;
        if (characterToChange == null)
            return;

        // ConfigureAwait(true) resumes on the captured context. A null result means nothing was
        // chosen, so no undo group is opened.
        var characterToChangeConfiguration = await GetReplacementCharacterConfigurationAsync().ConfigureAwait(true);
        if (characterToChangeConfiguration == null)
            return;

        using (var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.ReplaceCharacterTransactionName, NotifyShapeSelectionChanged))
        {
            undoGroup.Add(characterToChange);
            var changer = new CharacterConfigurationChanger(ThreeSixty.Facade.Factory.CharacterFactory);
            // The change is made on the same shape that was added above.
            changer.Change(undoGroup, characterToChange, characterToChangeConfiguration, ContentLibrary.View.Factory.CharacterUsages);
        }

        NotifyShapeSelectionChanged();
    }

    protected sealed override void OnUpdate()
    {
        Visible = false;
        Enabled = false;

        if (!EditingSlide || ProjectProvider.CurrentSlideBase == null)
            return;

        Enabled = Design.UI.Ribbon.FormatterContext.CharacterShape != null && Design.UI.Ribbon.FormatterContext.CharacterShape.EditingContextState.ShapeOnState != null;
        Visible = Enabled;
    }
}
