/*
 * Base ribbon command for inserting slide-number variables. Execute inserts a reference straight
 * away when text is being edited or a single shape that can take a reference is selected.
 * Otherwise it closes the ribbon popups and starts a stage add, whose callback creates a text box
 * on the current slide inside an undo group and then inserts the reference. Subclasses override
 * the variable, the transaction name, the labels and the image.
 */
#nullable disable

using System;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.SlideNumberCommands;

internal class RibbonInsertSlideNumberCommand : BaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Created lazily by Popup and disposed together with the command.
    /// </summary>
    private RibbonPopup popup;

    public override string Text => ElbeLia.Properties.Resources.SlideNumber;

    public override string ToolTipTitle =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? ElbeLia.Properties.Resources.RibbonInsertSlideNumberInProjectToolTip
            : ElbeLia.Properties.Resources.RibbonInsertSlideNumberInMenuToolTip;

    /// <summary>
    /// Subclasses override this to name the undo transaction for their own variable.
    /// </summary>
    protected virtual string TransactionName => ElbeLia.Properties.Resources.SlideNumberTransactionName;

    protected virtual SlideNumbers.SlideNumbersMode SlideNumbersMode
    {
        get
        {
            // A mode read from the variable that is currently selected wins. Only when it is None
            // does the choice fall back to the project setting, and with no project it falls back
            // to Project.
            SlideNumbers.SlideNumbersMode mode =
                SlideNumbers.SlideNumberVariables.GetVariableMode(FormatterContext.VariableGuid);

            if (mode == SlideNumbers.SlideNumbersMode.None)
            {
                return StoryFile.CurrentProject?.SlideNumbersMode ?? SlideNumbers.SlideNumbersMode.Project;
            }

            return mode;
        }
    }

    /// <summary>
    /// Project mode picks the project slide-number variable, and any other mode picks the menu
    /// variable.
    /// </summary>
    protected virtual Guid VariableGuid =>
        SlideNumbersMode == ElbeLia.SlideNumbers.SlideNumbersMode.Project
            ? SlideNumbers.SlideNumberVariables.ProjectSlideNumberVariableGuid
            : SlideNumbers.SlideNumberVariables.MenuSlideNumberVariableGuid;

    /// <summary>
    /// Built on first access and reused until Dispose clears it.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new InsertSlideNumberPopup();

    protected RibbonInsertSlideNumberCommand()
    {
        Image = SR.GetSharedImage(SharedImages.InsertSlideNumber16x16);
        // Adds TimeManagerChanged and HistoryChanged to the events that trigger an update.
        Events |= ProjectEvent.TimeManagerChanged | ProjectEvent.HistoryChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        // When there is already a text target, the reference goes in directly and no new shape is
        // created.
        if (ReferenceShapesSelected())
        {
            InsertReference(VariableGuid, TransactionName);
            return;
        }

        ((Zaldaren.Design.UI.MainForm)MainForm).Ribbon.CloseAllPopups();
        // AddShape is handed to the stage as the callback for the new shape.
        Stage.StartAdd(AddShape, null);
    }

    protected override void Dispose(bool disposing)
    {
        // The popup is released only on explicit disposal, and the field is cleared so that a
        // later Popup access builds a fresh popup.
        base.Dispose(disposing);

        if (!disposing)
        {
            return;
        }

        popup?.Dispose();
        popup = null;
    }

    protected override void OnUpdate()
    {
        // Enabled while a slide is being edited, but not during slide draw editing.
        Enabled = EditingSlide && !EditingSlideDraw;
    }

    private void AddShape(object sender, StageOperationEventArgs e)
    {
        ISlideBase slide = ProjectProvider.CurrentSlideBase;

        // With no current slide, the event args get neither an undo group nor a shape.
        if (slide == null)
        {
            return;
        }

        // The undo group is opened and given the slide's shape collection before the text box is
        // created, and both are returned through the event args.
        e.UndoGroup = CommandBase.UndoManager.BeginUndoGrouping(TransactionName);
        e.UndoGroup.Add(slide.Shapes);
        e.Shape = ShapeFactory.CreateShape<ITextBox>(slide);

        InsertReference(VariableGuid, TransactionName);
    }

    private static bool ReferenceShapesSelected()
    {
        // True during in-place text editing. Otherwise true only for exactly one selected shape
        // that can both take a reference and be edited inline, so two selected shapes give false.
        return EditingText || (FormatterContext.Shapes.Count == 1 &&
                               FormatterContext.Shapes[0].CanReference &&
                               FormatterContext.Shapes[0].CanInlineEdit);
    }

    /// <summary>
    /// Forwards to the formatter context along with the current EditingText state;
    /// replaceSelectedVarOnly defaults to false.
    /// </summary>
    internal static void InsertReference(Guid variableGuid, string historyTransactionName, bool replaceSelectedVarOnly = false)
    {
        FormatterContext.InsertReference(
            variableGuid,
            historyTransactionName,
            EditingText,
            replaceSelectedVarOnly
        );
    }

    private sealed class InsertSlideNumberPopup : RibbonPopup
    {
        public InsertSlideNumberPopup()
        {
            // The four insert entries share the Slides group, and the exclude entry sits alone in
            // the Exclude group.
            RibbonMenu gallery = new()
            {
                Items =
                {
                    new RibbonMenuItem((Zaldaren.Windows.Forms.ICommand)Command.GetCommand<RibbonInsertSlideNumberMenuCommand>(), "", false)
                    {
                        GroupName = "Slides",
                    },
                    new RibbonMenuItem((Zaldaren.Windows.Forms.ICommand)Command.GetCommand<RibbonInsertTotalSlidesMenuCommand>(), "", false)
                    {
                        GroupName = "Slides",
                    },
                    new RibbonMenuItem((Zaldaren.Windows.Forms.ICommand)Command.GetCommand<RibbonInsertSlidesViewedCommand>(), "", false)
                    {
                        GroupName = "Slides",
                    },
                    new RibbonMenuItem((Zaldaren.Windows.Forms.ICommand)Command.GetCommand<RibbonInsertSlideNumberDialogCommand>(), "", false)
                    {
                        GroupName = "Slides",
                    },
                    new RibbonMenuItem((Zaldaren.Windows.Forms.ICommand)RibbonIncludeInSlideCountsCommand.Instance, "", false)
                    {
                        GroupName = "Exclude",
                    },
                }
            };

            Items.Add(gallery);
        }
    }
}
