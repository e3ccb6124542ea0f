using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

/// <summary>Create the RibbonSBSlideMoveDownCommand class.</summary>
public sealed class RibbonSBSlideMoveDownCommand : BaseCommand
{
    /// <summary>The ribbon sb slide move down command.</summary>
    internal RibbonSBSlideMoveDownCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;

        this.Image = StockResources.GetSharedImage(StockImages.MoveDown);
    }

    /// <summary>Gets the text of the command.</summary>
    /// <value>The text of the command.</value>
    public override string Text //AccMsg(n/a): shown in storyboard
    {
        get
        {
            return Resources.MoveAndDown;
        }
    }

    /// <summary>Gets the tool tip title.</summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle
    {
        get { return Resources.MoveSlideDownToolTip; }
    }

    /// <summary>Called when execute.</summary>
    /// <param name="values">Command parameters.</param>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>Called when update.</summary>
    protected override void OnUpdate()
    {
        // Always enabled and visible, whether or not a project or slide exists.
        Enabled = true;

        Visible = true;
    }
}
