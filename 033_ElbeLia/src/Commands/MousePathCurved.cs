/*
 * A ribbon toggle for whether the mouse cursor in the ribbon's formatter context moves along a
 * curved path, shown as the checked state. Clicking the check runs Execute, which toggles the
 * cursor and then calls Update to re-read the check from it.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;
using ElbeLia.Design.UI;
using ElbeLia;

namespace ElbeLia.Commands
{
    public sealed class MousePathCurved : BaseCommand
    {
        /// <summary>
        /// True only while the constructor sets the initial check, so that assignment does not run
        /// Execute and toggle a cursor.
        /// </summary>
        private bool _syncingCheck;

        internal MousePathCurved()
        {
            Events = Events | ProjectEvent.ShapeSelectionChanged;
            // The flag is raised around the initial assignment; OnCheckChanged returns early while
            // it is set.
            _syncingCheck = true;
            try
            {
                Checked = true;
            }
            finally
            {
                // Cleared in finally so the flag cannot stay set if the Checked setter throws.
                _syncingCheck = false;
            }
        }

        public override string Text => Properties.Resources.AndMousePathCurved;

        public override string ToolTipTitle => Properties.Resources.MousePathCurvedToolTip;

        protected override void OnExecute(params object[] values)
        {
            IMouseCursorShape cursor = ElbeLia.Design.UI.Ribbon.exFormatterContext.Cursor;

            cursor?.TogglePathCurved();

            Update();
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            if (_syncingCheck)
                return;
            Execute();
        }

        protected override void OnUpdate()
        {
            Enabled = HasProject && ProgramState.CurrentSlide != null && Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes != null;
            Visible = true;

            // Unchecked when disabled or when no cursor exists; a null cursor compares as not
            // true.
            Checked = Enabled && ElbeLia.Design.UI.Ribbon.exFormatterContext.Cursor?.PathCurved == true;
        }
    }
}
