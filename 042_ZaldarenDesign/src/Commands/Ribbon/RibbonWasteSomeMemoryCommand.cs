/*
 * Test command that allocates one 256 MB byte array per run and keeps it in a static list, so the
 * memory stays reachable and grows with each run.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonWasteSomeMemoryCommand : BaseCommand
    {
        private const int ChunkSizeInMb = 256;

        public override string Text => $"Waste {ChunkSizeInMb}MB of memory";

        public override string ToolTipTitle => string.Empty;

        protected RibbonWasteSomeMemoryCommand()
        {
            this.Events = ProjectEvent.None;
        }

        private static volatile List<byte[]> wasted = new List<byte[]>();

        protected override void OnExecute(params object[] values)
        {
            try
            {
                // 1024 * 256 * 1024 gives 268,435,456 bytes. If the allocation fails, the
                // OutOfMemoryException is caught and shown in a message box instead of
                // propagating.
                wasted.Add(new byte[1024 * ChunkSizeInMb * 1024]);
            }
            catch (System.OutOfMemoryException)
            {
                System.Windows.Forms.MessageBox.Show("Can't waste any more memory. OutOfMemoryException was thrown.");
            }
        }

        protected override void OnUpdate()
        {
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
