/*
 * Test command that throws a NotImplementedException synchronously on the thread that executes it.
 * OnUpdate keeps the command enabled and visible at all times.
 */
using System;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonThrowExceptionCommand : BaseCommand
    {
        protected RibbonThrowExceptionCommand()
        {
            this.Events = ProjectEvent.None;
        }

        public override string Text => "Throw Exception";

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            throw new NotImplementedException("Test Exception");
        }

        protected override void OnUpdate()
        {
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
