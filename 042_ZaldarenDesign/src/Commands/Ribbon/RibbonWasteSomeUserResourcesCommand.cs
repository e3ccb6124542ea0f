/*
 * Allocates Windows popup menu handles in batches of ChunkSize (500) each time the command runs,
 * and never frees them, so the process's count of user objects keeps growing until creation fails.
 * A shared static list holds every handle across runs, and its size is reported once allocation
 * stops. OnUpdate always leaves the command enabled and visible, so it can be run again and again.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon.Widgets;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonWasteSomeUserResourcesCommand : BaseCommand
{

    private const int ChunkSize = 500;

    public override string Text => $"Waste {ChunkSize} user resources";

    public override string ToolTipTitle => string.Empty;

    protected RibbonWasteSomeUserResourcesCommand() => Events = ProjectEvent.None;

    /// <summary>
    /// Static, so handles from earlier runs stay referenced; its Count is the total shown in the
    /// failure message, summed over all runs.
    /// </summary>
    private static volatile List<IntPtr> wasted = new List<IntPtr>();

    protected override void OnExecute(params object[] values)
    {
        // Each run tries up to 500 more handles; after two full runs the list holds 1000.
        for (int i = 0; i < ChunkSize; i++)
        {
            IntPtr handle = user32.CreatePopupMenu();
            // A zero handle means CreatePopupMenu failed, so the loop stops at the first failure
            // instead of trying the rest of the batch.
            if (handle == IntPtr.Zero)
            {
                // We have wasted all our resources at this point.
                MessageBox.Show($"Can't waste any more user resources. Currently wasted: {wasted.Count}.");

                // Make no more attempts to waste resources.
                return;
            }

            // Keep the handle so it stays allocated.
            wasted.Add(handle);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
