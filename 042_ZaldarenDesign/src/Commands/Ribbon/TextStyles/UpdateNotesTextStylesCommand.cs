/*
 * Resets the notes of a slide to the normal text style. It loads the notes into a temporary
 * editor, selects everything, runs ApplyNormalCore and writes the resulting state back. Subclasses
 * change only ApplyNormalCore, for example to keep formatting, or only which slides are passed to
 * ApplyNormal.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Undo;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles;

using Resources = Zaldaren.Design.Properties.Resources;

public class UpdateNotesTextStylesCommand : BaseCommand
{

    public override string ToolTipTitle => Resources.ApplyNormalThisSlideToolTip;

    public override string Text => Resources.ApplyNormalThisSlide;


    protected override void OnExecute(params object[] values)
    {
        ApplyNormal(ProjectProvider.CurrentSlideBase.RootSlide);

    }

    protected override void OnUpdate()
    {
    }


    /// <summary>
    /// The slide is added to the undo group before its notes change so the previous notes can be
    /// restored.
    /// </summary>
    protected void ApplyNormal(ISlide slide)
    {
        using (var group = UndoManager.BeginUndoGrouping(Resources.ApplyTextStyleCommandTransactionName))
        {
            group.Add(slide);

            using (var editor = new TextEditor())
            {
                editor.LoadRtfOrState(slide.Note);
                editor.Control.SelectAll();

                ApplyNormalCore(editor);

                // The editor's document state replaces the notes; the editor is disposed only
                // after this assignment.
                slide.Note = editor.Control.Document.State;
            }
        }
    }

    protected virtual void ApplyNormalCore(TextEditor editor)
    {
        editor.Control.Document.Selection.Paragraph.ResetStylesOnBlock();

    }
}
