/*
 * Inserts a quiz variable reference onto a result slide in one of two ways. If text is being
 * edited in place, OnExecute writes a formatted reference at the selection and styles the variable
 * part as a boxed span. Otherwise the base drawing flow runs, and OnAddShape fills the new text
 * box with the formatted reference. Subclasses provide only the variable id and the format string.
 * The quiz comes from RibbonTabResultCommand.GetQuiz on both paths.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using ElbeLia.Commands.TabCommands;
using Zaldaren.Text;
using Zaldaren.Model.Text;

namespace ElbeLia.Commands.Slides.ResultSlides;

internal abstract class RibbonResultSlidesInsertShapeOrTextBaseCommand :
    RibbonResultSlidesInsertShapeBaseCommand
{
    /// <summary>
    /// The returned id is resolved through Project.Variables.Find, and a missing variable makes
    /// both paths skip the insertion.
    /// </summary>
    protected abstract Guid GetQuizVariable(IQuiz quiz);

    /// <summary>
    /// A composite format whose {0} receives the variable's name.
    /// </summary>
    protected abstract string GetVariableFormattingString();

    protected override void OnExecute(params object[] values)
    {
        // While text is being edited, the command inserts into that text instead of starting a
        // shape draw.
        if (EditingText)
        {
            var quiz = RibbonTabResultCommand.GetQuiz();

            // With no quiz or no matching variable, the command returns without beginning an edit,
            // so nothing changes.
            if (quiz is null)
            {
                return;
            }

            var quizVariable = Project.Variables.Find(GetQuizVariable(quiz));

            if (quizVariable is null)
            {
                return;
            }

            var editor = SlideView.InplaceEditor;

            // The outer finally always refocuses the editor and calls EndEdit. The inner finally
            // always closes the text transaction, even if an insertion step throws.
            editor.BeginEdit();

            try
            {
                editor.Control.BeginTransaction();

                try
                {
                    var selection = editor.Control.Document.Selection;

                    // The selection start is saved before its text is replaced, because every
                    // later position is an offset from this start.
                    var startIndex = selection.Start;

                    var formattingString = string.Format(GetVariableFormattingString(), quizVariable.Name);

                    // First() throws if the formatted string has no replaceable span, and the
                    // finally blocks still run. For example, take a 10-character string with a
                    // span from Begin 4 to End 9 and a 3-character Value: the inserted text is
                    // characters 0 to 3, then Value, then character 9 onward.
                    var replacementRange = BoxedSpansHelper.GetReplacementRanges(formattingString,
                            s => VariableContentTranslation.GetReplacement(s,
                                SlideView.Slide))
                        .First();

                    selection.Text =
                        formattingString[..replacementRange.Range.Begin] +
                        replacementRange.Value +
                        formattingString[replacementRange.Range.End..];

                    // Collapses the selection to a caret placed at the start plus the selection
                    // length read after the text has been replaced.
                    editor.Control.Select(startIndex + selection.Length, 0);

                    // With the example above and startIndex 20, the boxed range runs from 24 to
                    // 27. IsValid from the replacement is stored with the box.
                    editor.Control.Document.GetRange(startIndex + replacementRange.Range.Begin,
                            startIndex + replacementRange.Range.Begin + replacementRange.Value.Length)
                        .SetBoxedStyle(quizVariable.Name,
                            replacementRange.IsValid);
                }
                finally
                {
                    editor.Control.EndTransaction();
                }
            }
            finally
            {
                editor.Control.Control.Focus();
                editor.EndEdit();

                // Invalidation only happens while the control is still in a parent, meaning it is
                // still on screen.
                if (editor.Control.Control.Parent != null)
                {
                    editor.Control.Control.Invalidate(true);
                }
            }
        }
        else
        {
            base.OnExecute(values);
        }
    }

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        // Shapes that are not text boxes are placed but receive no variable text.
        if (e.Shape is not ITextBoxBase textBox)
        {
            return;
        }

        var quiz = RibbonTabResultCommand.GetQuiz();

        // With no quiz, the method returns before ResizeToFitText, so the box keeps its default
        // size.
        if (quiz == null)
        {
            return;
        }

        // The text is written with undo recording off, so it is part of the shape insertion and
        // not a separate undo step.
        using (UndoManager.DisableUndoRegistration())
        {
            var quizVariable = Project.Variables.Find(GetQuizVariable(quiz));

            if (quizVariable != null)
            {
                textBox.Text = string.Format(GetVariableFormattingString(), quizVariable.Name);
            }
        }

        // This runs even when the variable was not found, and then fits the box's existing text.
        textBox.ResizeToFitText();
    }
}
