using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

/// <summary>Create the RibbonSBSlideMoveUpCommand class.</summary>
public sealed class RibbonSBSlideMoveUpCommand : BaseCommand
{
    /// <summary>The ribbon sb slide move up command.</summary>
    internal RibbonSBSlideMoveUpCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;
        this.Image = StockResources.GetSharedImage(StockImages.MoveUp);
    }

    /// <summary>Gets the text of the command.</summary>
    /// <value>The text of the command.</value>
    public override string Text //AccMsg(n/a): shown in storyboard
    {
        get
        {
            return Resources.MoveAndUp;
        }
    }

    /// <summary>Gets the tool tip title.</summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle
    {
        get { return Resources.MoveSlideUpToolTip; }
    }

    /// <summary>Called when execute.</summary>
    /// <param name="values">Command parameters.</param>
    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>Called when update.</summary>
    protected override void OnUpdate()
    {
        var slide = ProjectProvider.CurrentSlide;
        
        // Disabled when the current slide is already its scene's starting slide, and also when
        // there is no current slide or scene.
        Enabled = (slide != null) && 
                  (slide.Scene != null) &&
                  (slide.Scene.Primary != slide);

        Visible = true;
    }
}
