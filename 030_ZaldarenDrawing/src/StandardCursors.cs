/*
 * Exposes a fixed set of cursors loaded from .cur files embedded in this assembly. Each property
 * loads its cursor through KnownCursorFromResource on first access, stores it in a static field
 * and returns that same instance from then on. The private constructor prevents the class from
 * being instantiated.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Drawing;

public sealed class
 StandardCursors
{
    /// <summary>
    /// Cache fields, each null until its matching property is first read.
    /// </summary>
    private static Cursor move;
    private static Cursor moving;
    private static Cursor rotate;
    private static Cursor rotating;
    private static Cursor vertex;
    private static Cursor select;
    private static Cursor pencil;

    private StandardCursors()
    {
    }

    /// <summary>
    /// Adds the resource namespace prefix to the name and builds a Cursor from the manifest
    /// resource stream. A null or empty name throws ArgumentNullException.
    /// </summary>
    internal static Cursor KnownCursorFromResource(string cursorName)
    {
        if (string.IsNullOrEmpty(cursorName))
        {
            throw new ArgumentNullException(nameof(cursorName));
        }
        // The name must match the embedded file name exactly, including the .cur extension, which
        // is how the properties pass it.
        return new Cursor(typeof(StandardCursors).Assembly.GetManifestResourceStream("Zaldaren.Drawing.Imaging.Resources." + cursorName));
    }

    /// <summary>
    /// This property and each one below follow the same pattern: load the cursor once, then return
    /// the cached instance.
    /// </summary>
    public static Cursor Move
    {
        get
        {
            if (move == null)
            {
                move = KnownCursorFromResource("Move.cur");
            }

            return move;
        }
    }

    public static Cursor Moving
    {
        get
        {
            if (moving == null)
            {
                moving = KnownCursorFromResource("Moving.cur");
            }

            return moving;
        }
    }

    public static Cursor Rotate
    {
        get
        {
            if (rotate == null)
            {
                rotate = KnownCursorFromResource("Rotate.cur");
            }

            return rotate;
        }
    }

    public static Cursor Rotating
    {
        get
        {
            if (rotating == null)
            {
                rotating = KnownCursorFromResource("Rotating.cur");
            }

            return rotating;
        }
    }

    public static Cursor Vertex
    {
        get
        {
            if (vertex == null)
            {
                vertex = KnownCursorFromResource("Vertex.cur");
            }

            return vertex;
        }
    }

    public static Cursor Select
    {
        get
        {
            if (select == null)
            {
                select = KnownCursorFromResource("Select.cur");
            }

            return select;
        }
    }

    public static Cursor Pencil
    {
        get
        {
            if (pencil == null)
            {
                pencil = KnownCursorFromResource("Pencil.cur");
            }

            return pencil;
        }
    }
}
