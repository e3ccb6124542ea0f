/*
 * Test command that creates 500 one-by-one monochrome bitmaps through gdi32 per run and keeps each
 * handle in a static list. The handles are never released, so they build up across runs until
 * creation fails.
 */
using System.Collections.Generic;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonWasteSomeGdiResourcesCommand : BaseCommand
    {
        private const int ChunkSize = 500;

        public override string Text => $"Waste {ChunkSize} GDI resources";

        public override string ToolTipTitle => string.Empty;

        protected RibbonWasteSomeGdiResourcesCommand()
        {
            this.Events = ProjectEvent.None;
        }

        private static volatile List<nint> wasted = new List<nint>();

        protected override void OnExecute(params object[] values)
        {
            for (int i = 0; i < ChunkSize; i++)
            {
                var handle = gdi32.CreateBitmap(1, 1, 1, 1, null);
                // A zero handle means CreateBitmap failed. The loop stops and reports the total
                // number of handles held, earlier runs included.
                if (handle == System.IntPtr.Zero)
                {
                    System.Windows.Forms.MessageBox.Show("Can't waste any more GDI resources. Currently wasted: " + wasted.Count + ".");
                    return;
                }
                wasted.Add(handle);
            }
        }

        protected override void OnUpdate()
        {
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
