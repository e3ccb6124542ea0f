/*
 * Extension helpers for forms controls. They walk a control tree depth first, run an action on the
 * control's thread, and switch redraw off and on with WM_SETREDRAW. A disposable is also provided
 * that suspends painting for the length of a using block.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms;

public static class ControlsExtensions
{
    /// <summary>
    /// Recursive and children first: each control is yielded after all of its descendants.
    /// </summary>
    public static IEnumerable<Control> AllChildControls(this Control.ControlCollection controls)
    {
        foreach (Control control in controls)
        {
            foreach (Control c in control.Controls.AllChildControls())
            {
                yield return c;
            }

            yield return control;
        }
    }

    /// <summary>Runs the action on the control's thread, waiting for it; at once when already there.</summary>
    public static void InvokeIfRequired(this Control control, System.Action action)
    {
        if (control.InvokeRequired)
        {
            control.Invoke(action);
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Reading Handle creates the window handle if it does not exist yet, unlike ResumePainting,
    /// which returns zero when there is no handle.
    /// </summary>
    public static nint SuspendPainting(this Control control)
    {
        return user32.SendMessage(control.Handle, Messages.WM_SETREDRAW, (nint)0, (nint)0);
    }

    public static nint ResumePainting(this Control control)
    {
        if (control == null || !control.IsHandleCreated)
        {
            return System.IntPtr.Zero;
        }

        return user32.SendMessage(control.Handle, Messages.WM_SETREDRAW, (nint)1, (nint)0);
    }

    /// <summary>
    /// Visits the tree with Debug.IndentLevel set to each control's depth. The top control is level
    /// 0, and levels above maxLevel are not visited.
    /// </summary>
    public static void PrintControlTree(this Control topLevelControl, int maxLevel = int.MaxValue)
    {
        Debug.IndentSize = 2;
        PrintControlTreeCore(topLevelControl, 0, -1);

        void PrintControlTreeCore(Control control, int level, int index)
        {
            if (level > maxLevel)
            {
                return;
            }

            Debug.IndentLevel = level;

            for (int i = 0; i < control.Controls.Count; i++)
            {
                PrintControlTreeCore(control.Controls[i], level + 1, i);
            }
        }
    }

    public static System.IDisposable GetPaintSuspender(this Control control)
    {
        return new PaintSuspender(control);
    }

    private sealed class PaintSuspender : System.IDisposable
    {
        private readonly Control control;
        private readonly bool paintSuspended;

        /// <summary>
        /// An invisible control is left alone and nothing is resumed on Dispose, so suspend and
        /// resume are only paired for controls visible when the suspender was created.
        /// </summary>
        public PaintSuspender(Control control)
        {
            this.control = control;
            if (!control.Visible)
            {
                return;
            }

            control.SuspendPainting();
            paintSuspended = true;
        }

        public void Dispose()
        {
            if (!paintSuspended)
            {
                return;
            }

            control.ResumePainting();
            // Children are invalidated too, because while redraw was off their own painting was
            // skipped as well.
            control.Invalidate(true);
        }
    }
}
