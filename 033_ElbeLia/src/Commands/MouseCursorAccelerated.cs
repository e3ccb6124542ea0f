/*
 * A ribbon toggle that flips the accelerated setting on the mouse cursor shape held by the
 * ribbon's formatter context and shows that setting as its checked state. Clicking the check runs
 * Execute, which toggles the cursor and then calls Update so the check is re-read from the cursor.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;
using ElbeLia.Design.UI;
using ElbeLia;

namespace ElbeLia.Commands
{
    public sealed class MouseCursorAccelerated : BaseCommand
    {
        internal MouseCursorAccelerated()
        {
            Events = Events | ProjectEvent.ShapeSelectionChanged;
            // Starts checked; OnUpdate later recomputes the value from the cursor.
            Checked = true;
        }

        public override string Text => Properties.Resources.AndMouseCursorAccelerated;

        public override string ToolTipTitle => Properties.Resources.MouseCursorAcceleratedToolTip;

        protected override void OnExecute(params object[] values)
        {
            IMouseCursorShape cursor = ElbeLia.Design.UI.Ribbon.exFormatterContext.Cursor;

            // With no cursor in the formatter context nothing is toggled, and the Update below
            // then clears the check.
            cursor?.ToggleCursorAccelerated();

            Update();
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            Execute();
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && ProgramState.CurrentSlide != null && Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes != null;
            Visible = true;

            // Checked only when the command is enabled and a cursor exists that reports
            // acceleration on; a null cursor compares as not true, so the box is unchecked.
            Checked = Enabled && ElbeLia.Design.UI.Ribbon.exFormatterContext.Cursor?.CursorAccelerated == true;
        }
    }
}
