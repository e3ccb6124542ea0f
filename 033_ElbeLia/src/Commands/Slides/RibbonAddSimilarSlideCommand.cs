/*
 * Adds a new slide that reuses the layout of the most recent current slide, remembering that
 * layout on each update and passing it to the base command on execute.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using System.Windows.Forms;

namespace ElbeLia.Commands.Slides;

internal sealed class RibbonAddSimilarSlideCommand
    : RibbonAddSlideCommand
{
    private ILayout? lastLayout;

    public RibbonAddSimilarSlideCommand()
    {
        Shortcut = Shortcut.CtrlM;
        // Subscribing to slide changes makes OnUpdate run again, so lastLayout follows the
        // selection.
        Events |= ProjectEvent.CurrentSlideChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        //Direct the last layout through
        base.OnExecute(lastLayout);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // If there is no current slide or its layout isn't an ILayout, the previously remembered
        // layout is kept.
        lastLayout = ProjectProvider.CurrentSlide?.Layout as ILayout ?? lastLayout;
    }
}
