/*
 * Commands that add a result slide to a quiz. OnExecute takes the slide from its first value and
 * records the story's quiz manager in an undo group. It then creates a ResultsInteraction on that
 * slide and lets the virtual CreateResultSlideShapes fill it according to ResultType. Subclasses
 * change the result type, graded by default, or, in the legacy command, the method that builds the
 * shapes.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
namespace ElbeLia.Commands;

public class InsertResultSlideCommand : BaseCommand
{
    public override string Text => string.Empty;

    public override string ToolTipTitle => string.Empty;

    internal InsertResultSlideCommand()
    {

    }

    protected virtual ResultSlideType ResultType => ResultSlideType.Graded;

    protected virtual void CreateResultSlideShapes(IResultsInteraction resultsInteraction)
    {
        resultsInteraction.CreateResultSlideShapes(ResultType);
    }

    protected override void OnExecute(params object[] values)
    {
        // Without a current scene nothing happens, even when a slide is passed in.
        if (ProjectProvider.CurrentScene != null)
        {
            using (IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.InsertQuizCompleteSlide, null))
            {
                // The check runs after the undo group is opened, so an empty call throws from
                // inside the using block and the group is disposed as the exception leaves it.
                if (IsNullOrEmpty(values)) throw new InvalidOperationException();

                ISlide slide = values[0] as ISlide;
                // The slide's project is cast to Story, and its quiz manager joins the undo group
                // so that quiz changes belong to the same undo step.
                Story story = slide.Project as Story;
                group.Add(story.QuizManager);

                using (new WaitCursor())
                {
                    using (new BatchOperation("Create Result Slide", story, true))
                    {
                        var resultsInteraction = ShapeFactory.Create<ResultsInteraction>(slide);
                        CreateResultSlideShapes(resultsInteraction);
                        // Called only after the shapes exist, still inside the batch operation and
                        // undo group.
                        resultsInteraction.ReportResultSlideInsertion();
                    }
                }
            }
        }
    }

    protected override void OnUpdate()
    {
        Enabled = HasProject && ProjectProvider.CurrentScene != null;
        Visible = true;
    }
}

/// <summary>
/// Same flow as its base, but builds the shapes with the legacy method while keeping the inherited
/// result type.
/// </summary>
public class InsertResultSlideLegacyCommand : InsertResultSlideCommand
{
    protected override void CreateResultSlideShapes(IResultsInteraction resultsInteraction)
    {
        resultsInteraction.CreateResultSlideLegacyShapes(ResultType);
    }
}
