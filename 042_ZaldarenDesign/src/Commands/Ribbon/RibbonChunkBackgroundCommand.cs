/*
 * Background chunk that opens the background formatting window for the current slide. It refreshes
 * when the current slide changes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkBackgroundCommand : RibbonChunkCommand
{
    internal RibbonChunkBackgroundCommand() 
    {
        QuickAccessKey = "G";
        Events |= ProjectEvent.CurrentSlideChanged;
       
    }
    public override string Text => Resources.Background;

    public override string ToolTipTitle => Resources.FormatBackgroundToolTip;

    protected override void OnExecute(params object[] values)
    {
        // When there is no current slide there is nothing to format, so a click does nothing.
        if(ProjectProvider.CurrentSlide is not null)
        {
            FormatBackground.Show();
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // The base sets Enabled to true, so this line turns it off while a shape is being edited.
        Enabled = Enabled && !EditingShapeState;
    }
}
