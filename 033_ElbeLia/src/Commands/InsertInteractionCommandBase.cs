/*
 * Base class for commands that insert an interaction shape onto a slide. OnExecute chooses the
 * slide and asks the virtual CreateInteraction(ISlideBase) for a shape. This runs inside a stage
 * update, a wait cursor, a batch operation and an undo group. It then lays the shape out, selects
 * it and calls OnAfterInteractionCreated. Subclasses override the factory methods, whose base
 * versions return null.
 */
using Zaldaren.Windows.Forms;
using ElbeLia.Shapes;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Undo;
namespace ElbeLia.Commands;

public class InsertInteractionCommandBase : BaseCommand
{
    internal InsertInteractionCommandBase()
    {
        QuickAccessKey = "IN";
        Events = ProjectEvent.None; 
    }

    public override string Text => Properties.Resources.Interaction;

    public override string ToolTipTitle => Properties.Resources.InsertInteraction;

    #region operations
    protected virtual IInteractionBaseShape CreateInteraction()
    {
        return null;
    }

    protected virtual IInteractionBaseShape CreateInteraction(ISlideBase slide)
    {
        return null;
    }
    #endregion

    protected override void OnExecute(params object[] values)
    {
        // The current slide base is the default; a slide passed as the first value replaces it,
        // and a first value of any other type is ignored.
        ISlideBase slide = ProjectProvider.CurrentSlideBase;
        if (!IsNullOrEmpty(values) && values[0] is ISlideBase)
        {
            slide = values[0] as ISlideBase;
        }

        if (slide != null)
        {
            // BeginUpdate is paired with EndUpdate in the finally block, so the stage resumes
            // updating even if creating or laying out the shape throws.
            Stage.BeginUpdate();
            try
            {
                using (new WaitCursor())
                {
                    using (new BatchOperation("Create Slide", Project, true))
                    {
                        using (IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.InsertInteraction, null))
                        {
                            // The slide's shape collection is registered with the undo group
                            // before the new shape is created, so the change made by creation
                            // falls inside this undo step.
                            group.Add(slide.Shapes);
                            var shape = CreateInteraction(slide);
                            // The steps run in order: content placeholder layout, title box check,
                            // layout at the shape's own location, and then the shape becomes the
                            // only selection.
                            shape.ApplyLayout(Zaldaren.Enums.PlaceholderType.Content);
                            shape.CheckTitleBox(true);
                            shape.PerformLayout(shape.Location);
                            shape.SelectOnly(ShapeSelectionReason.Added);
                            OnAfterInteractionCreated(shape);
                        }
                    }
                }
            }
            finally
            {
                Stage.EndUpdate();
            }
        }
    }

    /// <summary>
    /// Hook for subclasses, called inside the undo group and batch operation after the new shape is
    /// selected; the base does nothing.
    /// </summary>
    protected virtual void OnAfterInteractionCreated(IInteractionBaseShape interactionBase)
    {

    }

    /// <summary>
    /// The base command stays visible and enabled regardless of which slide is current.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }
}
