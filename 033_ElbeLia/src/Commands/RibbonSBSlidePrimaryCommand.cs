using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands;

/// <summary>Create the RibbonSBSlidePrimaryCommand class.</summary>
public sealed class RibbonSBSlidePrimaryCommand : BaseCommand
{
    /// <summary>The ribbon sb slide primary command.</summary>
    internal RibbonSBSlidePrimaryCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;

        this.Image = SR.GetSharedImage(SharedImages.StartScene);
    }

    /// <summary>Gets the text of the command.</summary>
    /// <value>The text of the command.</value>
    public override string Text //AccMsg(n/a): shown in storyboard
    {
        get
        {
            return Resources.AndPrimary;
        }
    }

    /// <summary>Gets the tool tip title.</summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle
    {
        get { return Resources.PrimaryToolTip; }
    }

    /// <summary>Called when execute.</summary>
    /// <param name="values">Command parameters.</param>
    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide != null)
        {
            var scene = ProjectProvider.CurrentSlide.Scene;
            // The current slide becomes its scene's starting slide, and any previous one is
            // replaced. This is not wrapped in an undo group.
            scene.Primary = ProjectProvider.CurrentSlide;
            
            // Update re-runs OnUpdate, which disables the command now that this slide is the
            // starting slide.
            Update();
        }
    }

    /// <summary>Called when update.</summary>
    protected override void OnUpdate()
    {
        var slide = ProjectProvider.CurrentSlide;
        
        // Same rule as the move-up command: enabled only when a current slide in a scene is not
        // yet that scene's starting slide.
        Enabled = (slide != null) && 
                  (slide.Scene != null) &&
                  (slide.Scene.Primary != slide);

        Visible = true;
    }
}
