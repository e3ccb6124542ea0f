using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// Puts a dialog back where the user last closed it: SaveLocation keeps a form's location and size
/// by its type, RestoreLocation gives them back to the next form of that type while they still
/// lie on a screen. Kept for the program's session.
/// </summary>
public static class WindowLocationHelper
{
    private static readonly Dictionary<string, Rectangle> bounds = new();

    public static void SaveLocation(Form form)
    {
        if (form == null || form.WindowState != FormWindowState.Normal)
        {
            return;
        }

        lock (bounds)
        {
            bounds[Key(form)] = form.Bounds;
        }
    }

    public static void RestoreLocation(Form form)
    {
        if (form == null)
        {
            return;
        }

        Rectangle saved;
        lock (bounds)
        {
            if (!bounds.TryGetValue(Key(form), out saved))
            {
                return;
            }
        }

        if (!Screen.GetWorkingArea(saved).IntersectsWith(saved))
        {
            return;
        }

        form.StartPosition = FormStartPosition.Manual;
        form.Location = saved.Location;
        if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
        {
            form.Size = saved.Size;
        }
    }

    private static string Key(Form form) => form.GetType().FullName;
}
