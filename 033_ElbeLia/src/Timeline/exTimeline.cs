/*
 * Storyline timeline control that hides the time manager name, checks deletions of timeline items
 * against the current slide, and relays the show-only-at-playhead notification to subscribers.
 * Delete checking stops at the first shape the slide refuses and reports it. Otherwise it asks for
 * confirmation when interactive shapes are among the items.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms;
using SharedResources = Zaldaren.Resources.Properties.Resources;
using ResourcesLocal = ElbeLia.Properties.Resources;

namespace ElbeLia.Timeline;

/// <summary>
///     Represents an Zaldaren Storyline timeline control.
/// </summary>
public sealed class exTimeline : SlideTimeline
{
    private CheckBoxEx showAtPlayhead;

    /// <summary>
    ///     Initializes a new instance of the <see cref="exTimeline" /> class.
    /// </summary>
    /// <param name="slideView">The slide view.</param>
    public exTimeline(SlideView slideView)
        : base(slideView) => this.InitializeComponent();
    
    private void InitializeComponent()
    {
        this.showAtPlayhead = new CheckBoxEx();
    }

    public override bool ShowTimeManagerName => false;

    /// <summary>
    /// Determines whether a specified collection of time objects can be deleted.
    /// </summary>
    /// <param name="items">The collection of time objects to check.</param>
    /// <returns><see langword="true"/> if the collection of time objects can be deleted; otherwise, <see langword="false"/>.</returns>
    public override bool CanPerformDelete(IList<ITime> items)
    {
        var slide = ProjectProvider.CurrentSlideBase;
        // With no current slide nothing can be deleted, and no message is shown.
        if (slide is null) return false;

        var deletable = true;
        var hasInteractedShapes = false;
        var isChoice = false;
        var name = "";
        
        // Only the first interaction base shape found on the slide decides whether the selected
        // items count as interactive.
        var firstSelectedInteractionBaseShape = (IInteractionBaseShape)slide.Shapes.Find(item => item is IInteractionBaseShape);

        foreach (var timeStudio in items)
        {
            var shape = timeStudio as IShape;
            // Time items that are not shapes skip the slide's delete check. The first refused
            // shape ends the loop, and its name or choice status feeds the warning.
            if (shape is not null && !slide.CanDelete(shape))
            {
                deletable = false;
                isChoice = shape is IChoice;
                name = shape.Name;
                break;
            }

            if (firstSelectedInteractionBaseShape is not null && firstSelectedInteractionBaseShape.ShapeIsInteractive(shape))
            {
                hasInteractedShapes = true;
            }
        }

        if (deletable)
        {
            // Confirmation is asked once for the whole selection; answering No cancels the delete.
            if (hasInteractedShapes)
            {
                if (MessageBoxEx.ShowWarning(ResourcesLocal.DeleteInteractionShapeConfirm, MessageBoxButtons.YesNo) == DialogResult.No)
                    deletable = false;
            }
        }
        else
        {
            // Choice shapes get a dedicated message; any other refused shape gets a formatted
            // message naming it.
            MessageBoxEx.Show(isChoice ? SharedResources.CantDeleteChoice : string.Format(SharedResources.XCannotBeDeleted, name), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        return deletable;
    }

    public EventHandler ShowOnlyAtPlayheadChanged;

    private void OnShowOnlyAtPlayheadChanged(EventArgs e)
    {
        var handler = this.ShowOnlyAtPlayheadChanged;
        if (handler != null)
            handler(this, e);
    }

    /// <summary>
    /// The base class calls this hook, which raises the public ShowOnlyAtPlayheadChanged delegate
    /// with empty args.
    /// </summary>
    protected internal override void NotifyShowOnlyAtPlayheadChanged() => 
        this.OnShowOnlyAtPlayheadChanged(EventArgs.Empty);

    /// <summary>
    /// This only sets the check box created in InitializeComponent; no handler is attached to that
    /// box in this class.
    /// </summary>
    public void SetShowOnlyAtPlayhead(bool on) => 
        this.showAtPlayhead.Checked = on;
}
