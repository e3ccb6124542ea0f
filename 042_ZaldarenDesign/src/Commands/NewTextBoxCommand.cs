/*
 * Inserts a text box in one of two ways. Through the keyboard shortcut listener it creates the box
 * at once at the mouse position, or at the stage centre when the pointer is off the stage, and
 * starts inline editing inside one undo group. Otherwise it acts as a toggle: checking starts an
 * add operation on the stage, and unchecking cancels that operation later on the stage's message
 * loop. OnCheckChanged copies the checked state to the RibbonTextbox command so both buttons
 * match.
 */
using System;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;

using Cursor = System.Windows.Forms.Cursor;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public class NewTextBoxCommand : BaseCommand
    {
        internal NewTextBoxCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.TextboxMediumIcon32x32);
            Shortcut = Shortcut.CtrlT;
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text
        {
            get { return Properties.Resources.NewTextBoxCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.TextBox; }
        }

        /// <summary>
        /// Stage callback for the toggle path. With a current slide it opens an undo group named
        /// for the text box, registers the slide's shapes and hands the new ITextBox back through
        /// e.
        /// </summary>
        private void AddShape(object sender, StageOperationEventArgs e)
        {
            ISlideBase currentSlideBase = ProjectProvider.CurrentSlideBase;
            if (currentSlideBase != null)
            {
                e.UndoGroup = UndoManager.BeginUndoGrouping(Properties.Resources.NewTextBoxCommandTransactionName);
                e.UndoGroup.Add(currentSlideBase.Shapes);
                e.Shape = ShapeFactory.CreateShape<ITextBox>(currentSlideBase);
            }
            // Checked is cleared even when there is no current slide, so the toggle never stays
            // pressed after the stage asks for a shape.
            Checked = false;
        }

        private void CancelShape(object sender, StageOperationCancelEventArgs e)
        {
            Checked = false;
        }

        protected override void OnExecute(params object[] values)
        {
            // The shortcut path inserts immediately and skips the toggle entirely.
            if (Context is CommandShortcutListener)
            {
                System.Drawing.Point cursor = System.Windows.Forms.Cursor.Position;
                cursor = Stage.PointToClient(cursor);

                ISlideBase slide = ProjectProvider.CurrentSlideBase;
                System.Drawing.RectangleF stageRect = Stage.StageRectangle;
                // Falls back to the centre of the stage rectangle, truncated to int. For example,
                // Left 100, Top 50, Width 800 and Height 600 give the point (500, 350).
                if (!stageRect.Contains(cursor))
                {
                    cursor = new(
                        (int)(stageRect.Left + stageRect.Width / 2F),
                        (int)(stageRect.Top + stageRect.Height / 2F)
                        );
                }

                System.Windows.Forms.MouseEventArgs mouseEventArgs = new(System.Windows.Forms.MouseButtons.Left, 1, cursor.X, cursor.Y, 0);
                // The click is built in stage client coordinates, then passed through
                // TransformMouseEvent, and its transformed X and Y become the box's top-left
                // corner.
                mouseEventArgs = Stage.TransformMouseEvent(mouseEventArgs);
                // The slide's shapes are added to the group before the text box is created. The
                // using block disposes the group after InlineEdit returns.
                using (IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.NewTextBoxCommandTransactionName))
                {
                    group.Add(slide.Shapes);
                    ITextBox textBox = ShapeFactory.CreateShape<ITextBox>(slide);
                    textBox.Location = new System.Drawing.RectangleF(mouseEventArgs.X, mouseEventArgs.Y, 10, 10); // Will be resized in InlineEdit or using GrowToFit
                    ((MainFormBase)SlideView.ParentForm).UpdateEditingContext(textBox.ShowUICues);
                    textBox.InlineEdit(group); // Needs focus on slidePanel...
                }
                Checked = false;
            }
            else
            {
                // Each execution outside the shortcut path flips Checked, so alternate invocations
                // start and cancel the stage's add mode.
                Checked = !Checked;
                if (Stage != null)
                {
                    if (Checked)
                    {
                        ((Zaldaren.Windows.Forms.Ribbon.RibbonForm)MainForm).Ribbon.CloseAllPopups();
                        // AddShape and CancelShape are handed to the stage as callbacks, and each
                        // one sets Checked back to false.
                        Stage.StartAdd(AddShape, CancelShape, true);
                    }
                    else
                    {
                        // If this is not performed later (i.e. manual user input [keyboard or mouse]) it will cause a GDI ObjectDisposed exception
                        // resulting in disconnect of GDI+/user32.dll communications in the stage (due to the cancellation of the theadpool work item)
                        Stage.BeginInvoke(() => Stage.CancelAdd(true));
                    }
                }
            }
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            base.OnCheckChanged(e);
            Update();
            // GetCommand's result is used without a null check, so a command named RibbonTextbox
            // must exist.
            var command = GetCommand("RibbonTextbox");
            command.Checked = Checked;
        }

        protected override void OnUpdate()
        {
            // Enabled only while a slide is being edited, and always visible.
            Enabled = EditingSlide;
            Visible = true;
        }
    }
}
