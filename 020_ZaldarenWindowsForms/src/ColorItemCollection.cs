/*
 * Holds the ColorItem cells of a palette in the order they are added. Each AddColor call appends a
 * cell for the colour itself and then five shade cells, all tagged with the same ParentIndex and
 * with ChildIndex 0 to 4. ParentIndex comes from a counter that grows per call and resets when the
 * list is cleared. White gets darker steps and black gets grey steps. Other colours are split by
 * IsDark into a lighter-and-darker set or a darker-only set. Shades come from
 * ChangeColorLuminance, which reads its argument as either a percentage of brightness or an
 * absolute luminance.
 */
using System;
using System.Globalization;

using Zaldaren.Drawing.Imaging;
using System.Collections;
using System.Drawing;

namespace Zaldaren.Windows.Forms;

public sealed class ColorItemCollection : CollectionBase
{
    /// <summary>
    /// ParentIndex for the next AddColor call; reset to 0 whenever the list is cleared.
    /// </summary>
    private int parentcounter;

    public Color ColorItemColor(int index)
    {
        return ((ColorItem)List[index]!).BackColor;
    }

    public ColorItem this[int index]
    {
        get => (ColorItem)List[index]!;
        set => List[index] = value;
    }

    /// <summary>
    /// Values above 1 are a percentage of the colour's HSL brightness: white, at brightness 1.0,
    /// with 95 gives 0.95. Values up to 1 are used directly as the target luminance, so 0.9f gives
    /// 0.9 whatever the colour's own brightness.
    /// </summary>
    private static Color ChangeColorLuminance(Color color, float percentage)
    {
        if (percentage > 1)
        {
            float luminance = color.GetBrightness() * (percentage / 100.0f);
            return ImagingHelper.SetLuminance(color, luminance);
        }

        return ImagingHelper.SetLuminance(color, percentage);
    }

    /// <summary>
    /// A grey with every channel at the given percentage of 255, truncated: 35 gives 8925 / 100 =
    /// 89, so (89, 89, 89). The clamps only act for percentages outside 0 to 100.
    /// </summary>
    private static Color LighterBlackColor(int percentage)
    {
        const int MAX_COLOR_LEVEL = 255;
        int r = MAX_COLOR_LEVEL * percentage / 100;
        int g = MAX_COLOR_LEVEL * percentage / 100;
        int b = MAX_COLOR_LEVEL * percentage / 100;

        r = Math.Min(r, 255);
        r = Math.Max(r, 0);
        g = Math.Min(g, 255);
        g = Math.Max(g, 0);
        b = Math.Min(b, 255);
        b = Math.Max(b, 0);

        return Color.FromArgb(r, g, b);
    }

    /// <summary>
    /// Alpha is ignored when matching white or black, so a semi-transparent white still gets the
    /// white shades. The main cell keeps ParentIndex -1; only its shades carry the counter value.
    /// </summary>
    public void AddColor(Color color, string name)
    {
        var item = new ColorItem(color) { Tip = name };
        Add(item);

        if (color.R == Color.White.R && color.G == Color.White.G && color.B == Color.White.B)
        {
            DoAddWhite(parentcounter, color, name);
        }
        else if (color.R == Color.Black.R && color.G == Color.Black.G && color.B == Color.Black.B)
        {
            DoAddBlack(parentcounter, color, name);
        }
        else
        {
            AddOtherColor(parentcounter, color, name);
        }

        parentcounter++;
    }

    /// <summary>
    /// Five shades at 95, 85, 75, 65 and 50 percent of white's brightness. The first gets right,
    /// top and bottom edges, the middle three right and top, and the last right, top and left.
    /// </summary>
    private void DoAddWhite(int idx, Color color, string name)
    {
        var item = new ColorItem(ChangeColorLuminance(color, 95))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "White, {0}, darker 5%", name),
            ParentIndex = idx,
            ChildIndex = 0,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Bottom
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 85))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "White, {0}, darker 15%", name),
            ParentIndex = idx,
            ChildIndex = 1,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 75))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "White, {0}, darker 25%", name),
            ParentIndex = idx,
            ChildIndex = 2,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 65))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "White, {0}, darker 35%", name),
            ParentIndex = idx,
            ChildIndex = 3,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top,
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 50))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "White, {0}, darker 50%", name),
            ParentIndex = idx,

            ChildIndex = 4,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Left,

        };
        Add(item);
    }

    /// <summary>
    /// The five greys come from LighterBlackColor alone, at 50, 35, 25, 15 and 5 percent; the name
    /// goes into each tip.
    /// </summary>
    private void DoAddBlack(int idx, Color color, string name)
    {
        var item = new ColorItem(LighterBlackColor(50))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "Black, {0}, lighter 50%", name),
            ParentIndex = idx,

            ChildIndex = 0,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Bottom
        };
        Add(item);

        item = new ColorItem(LighterBlackColor(35))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "Black, {0}, lighter 35%", name),
            ParentIndex = idx,

            ChildIndex = 1,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(LighterBlackColor(25))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "Black, {0}, lighter 25%", name),
            ParentIndex = idx,

            ChildIndex = 2,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(LighterBlackColor(15))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "Black, {0}, lighter 15%", name),
            ParentIndex = idx,

            ChildIndex = 3,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(LighterBlackColor(5))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "Black, {0}, lighter 5%", name),
            ParentIndex = idx,

            ChildIndex = 4,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Left
        };
        Add(item);
    }

    private void AddOtherColor(int idx, Color color, string name)
    {
        if (IsDark(color))
        {
            DoDarkColor(idx, color, name);
        }
        else
        {
            DoLightColor(idx, color, name);
        }
    }

    /// <summary>
    /// The first three calls pass fractions, so they set absolute luminance 0.9, 0.8 and 0.7; the
    /// last two pass 75 and 50, so they scale the colour's brightness.
    /// </summary>
    private void DoDarkColor(int idx, Color color, string name)
    {
        var item = new ColorItem(ChangeColorLuminance(color, 0.9f))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, lighter 80%", name),
            ParentIndex = idx,

            ChildIndex = 0,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Bottom
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 0.8f))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, lighter 60%", name),
            ParentIndex = idx,

            ChildIndex = 1,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 0.7f))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, lighter 40%", name),
            ParentIndex = idx,
            ChildIndex = 2,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 75))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 25%", name),
            ParentIndex = idx,
            ChildIndex = 3,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 50))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 50%", name),
            ParentIndex = idx,
            ChildIndex = 4,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Left
        };
        Add(item);
    }

    /// <summary>
    /// All five arguments exceed 1, so each cell is the colour's brightness scaled to 90, 75, 50,
    /// 25 and 10 percent.
    /// </summary>
    private void DoLightColor(int idx, Color color, string name)
    {
        var item = new ColorItem(ChangeColorLuminance(color, 90))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 10%", name),
            ParentIndex = idx,

            ChildIndex = 0,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Bottom
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 75))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 25%", name),
            ParentIndex = idx,

            ChildIndex = 1,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 50))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 50%", name),
            ParentIndex = idx,

            ChildIndex = 2,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 25))

        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 75%", name),
            ParentIndex = idx,

            ChildIndex = 3,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top
        };
        Add(item);

        item = new ColorItem(ChangeColorLuminance(color, 10))
        {
            Tip = string.Format(CultureInfo.CurrentCulture, "{0}, darker 90%", name),
            ParentIndex = idx,
            ChildIndex = 4,
            Frame = ColorItemFrame.Right | ColorItemFrame.Top | ColorItemFrame.Left

        };
        Add(item);
    }

    /// <summary>
    /// An integer average of the three channels below 185 counts as dark: (200, 100, 100) averages
    /// 133 and is dark, while (200, 200, 200) is not. Alpha is not considered.
    /// </summary>
    public static bool IsDark(Color color)
    {
        return (color.R + color.G + color.B) / 3 < 185;
    }

    /// <summary>
    /// An item already in the list is not added again; its existing index is returned instead.
    /// </summary>
    public int Add(ColorItem item)
    {
        return List.Contains(item) ? List.IndexOf(item) : List.Add(item);
    }

    public void Delete(ColorItem item)
    {
        List.Remove(item);
    }

    public void ClearList()
    {
        // List.Clear also triggers OnClear, which resets the counter as well.
        List.Clear();
        parentcounter = 0;
    }

    public bool Contains(ColorItem item)
    {
        return List.Contains(item);
    }

    /// <summary>
    /// When a cell with an equal colour exists, that same cell is inserted at index, so it then
    /// sits in the list twice. Otherwise a new cell is appended at the end and index is not used.
    /// </summary>
    public void Insert(int index, Color color)
    {
        ColorItem? colorItem = FindColor(color);
        if (colorItem is not null)
        {
            List.Insert(index, colorItem);
        }
        else
        {
            List.Add(new ColorItem(color));
        }
    }

    /// <summary>
    /// Linear search that returns the first match. Color equality also compares name and
    /// known-colour state, so Color.Red does not match FromArgb(255, 0, 0).
    /// </summary>
    public ColorItem? FindColor(Color color)
    {
        for (int i = 0; i < List.Count; i++)
        {
            if (this[i].BackColor == color)
            {
                return this[i];
            }
        }

        return null;
    }

    public ColorItem[] AsArray()
    {
        var array = new ColorItem[Count];
        for (int i = 0; i < Count; i++)
        {
            array[i] = this[i];
        }
        return array;
    }

    /// <summary>
    /// Keeps parentcounter in step when the list is emptied through Clear.
    /// </summary>
    protected override void OnClear()
    {
        base.OnClear();
        parentcounter = 0;
    }
}
