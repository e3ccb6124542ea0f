/*
 * Duplicates the slides selected in the storyboard by copying them and pasting them back into the
 * current scene, inside one undo group. The command is enabled when there is a current slide that
 * belongs to a scene. Running it also needs the storyboard view, a current scene and a non-empty
 * selection.
 */
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Properties;
using ElbeLia.Storyboard;

namespace ElbeLia.Commands;

/// <summary>Create the RibbonSBSlideDuplicateCommand class.</summary>
public sealed class RibbonSBSlideDuplicateCommand : BaseCommand
{
    /// <summary>The ribbon sb slide duplicate command.</summary>
    internal RibbonSBSlideDuplicateCommand()
    {
        this.Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentProjectChanged;

        this.Image = StockResources.GetSharedImage(StockImages.Duplicate);
    }

    /// <summary>Gets the text of the command.</summary>
    /// <value>The text of the command.</value>
    public override string Text //AccMsg(n/a): shown in storyboard
    {
        get
        {
            return Resources.AndDuplicate;
        }
    }

    /// <summary>Gets the tool tip title.</summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle
    {
        get { return Zaldaren.Resources.Properties.Resources.DuplicateSlideToolTip; }
    }

    /// <summary>Called when execute.</summary>
    /// <param name="values">Command parameters.</param>
    protected override void OnExecute(params object[] values)
    {
        // Outside the storyboard view the command does nothing, even when enabled.
        if (View == Zaldaren.Design.UI.ViewType.StoryBoard)
        {
            var scene = ProjectProvider.CurrentScene;

            if (scene != null)
            {
                // The as cast yields null for other views, so selectedSlides stays null and the
                // next check rejects it.
                var storyboard = ProjectView as IStoryBoard;
                
                var selectedSlides = storyboard?.SelectedSlides();

                if (selectedSlides != null && selectedSlides.Count > 0)
                {
                    // The undo group is a using declaration, so it is disposed after EndSlidePaste
                    // and covers both copy and paste.
                    using var undoGrouping = ProjectProvider.CurrentSlide.UndoManager.BeginUndoGrouping(Resources.DuplicateSlides); //AccMsg(n/a)
                    scene.BeginSlidePaste();
                    try
                    {
                        scene.Slides.Copy(selectedSlides.ToArray());
                        scene.Slides.Paste(Zaldaren.Model.PasteFormatting.None);
                    }
                    finally
                    {
                        // This is in finally, so the paste bracket is closed even if Copy or Paste
                        // throws.
                        scene.EndSlidePaste();
                    }
                }
            }
        }
    }

    /// <summary>Called when update.</summary>
    protected override void OnUpdate()
    {
        var slide = ProjectProvider.CurrentSlide;
        
        // OnExecute reads CurrentSlide.UndoManager, and this check enables the command only while
        // a current slide with a scene exists.
        Enabled = (slide != null && slide.Scene != null);

        Visible = true;
    }
}
