/*
 * Diagnostic ribbon command that, when run, writes zero bytes through native code to a fixed low
 * address, so the process stops with an unmanaged fault as its tooltip describes.
 */
using Zaldaren.Windows.Forms;
using Serilog;
using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonCauseAccessViolationCommand : BaseCommand
    {
        private const long FaultTarget = 0x400;

        public override string Text
        {
            get { return "Cause access violation"; }
        }

        public override string ToolTipTitle
        {
            get { return "Cause access violation|Terminates Storyline immediately with an unmanaged fault."; }
        }

        protected RibbonCauseAccessViolationCommand()
            : base()
        {
            // No project events are registered, so project changes never trigger an update, and
            // OnUpdate keeps the command enabled and visible.
            this.Events = ProjectEvent.None;
        }

        protected override void OnExecute(params object[] values)
        {
            // Fills sizeof(int), four bytes, with zero at FaultTarget, and no managed check runs
            // before the native write.
            RtlFillMemory(new IntPtr(FaultTarget), (UIntPtr)(sizeof(int)), 0);
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }

        [DllImport("ntdll.dll")]
        private static extern void RtlFillMemory(IntPtr destination, nuint length, byte fill);
    }
}
