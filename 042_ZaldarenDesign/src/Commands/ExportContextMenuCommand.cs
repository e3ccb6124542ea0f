/*
 * Context-menu parent for exporting the selection. It offers two sub-commands: saving as a picture
 * and exporting the original asset. Its caption switches to a character-pose wording when every
 * selected shape is a character. The sub-command list is built on first access and then reused.
 * The command is always visible and enabled, and subscribes to no project events.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

#endregion

namespace Zaldaren.Design.Commands;

[Command("ExportContextMenu")]
internal sealed class ExportContextMenuCommand : BaseCommand
{
    #region Properties

    private List<ICommand>? subCommands;

    public override string Text
    {
        get
        {
            // All returns true on an empty selection, so no selection shows the character-pose
            // caption.
            return FormatterContext.Shapes.All(shape => shape is Characters.ICharacterShape)
                ? Design.Properties.Resources.ExportCharacterPoseCommandText
                : Design.Properties.Resources.ExportPictureCommandText;
        }
    }

    public override string? ToolTipTitle
    {
        get { return string.Empty; }
    }

    #endregion

    public ExportContextMenuCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.SaveImage);
        Events = ProjectEvent.None;
    }

    protected override void OnExecute(params object?[]?values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }

    public IReadOnlyList<ICommand> SubCommands
    {
        get
        {
            // Commands are fetched through GetCommand only once. Later reads return the same list.
            return subCommands ??= new List<ICommand>
                                {
                                    GetCommand<SaveAsPictureCommand>(),
                                    GetCommand<ExportOriginalCommand>()
                                };
        }
    }
}
