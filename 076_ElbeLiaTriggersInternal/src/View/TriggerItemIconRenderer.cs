/*
 * Computes bounds for, and paints, the small icons at the left of trigger rows. These are the
 * enabled icon, picked from four bitmaps by its selected and dim flags, and a three-dot gripper.
 * Every icon is centred vertically inside its item rectangle by GetIconBounds at a fixed left
 * margin, so hit-test bounds and painted bounds come from the same arithmetic.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
namespace ElbeLia.Triggers.Internal.View;

internal static class TriggerItemIconRenderer
{
    private const int GripperDotDiameter = 4;
    private const int GripperDotGap = 1;
    /// <summary>
    /// 4*3 + 1*2 = 14 px, which is three dots and two gaps.
    /// </summary>
    private static int GripperIconHeight => GripperDotDiameter * 3 + GripperDotGap * 2;

    public static void PaintEnabledIcon(Graphics graphics, int startPixel, Size size, bool selected, bool dim)
    {
        graphics.DrawImage(GetEnabledIcon(dim, selected), GetEnabledIconBoundsAtPosition(startPixel, size, false));
    }

    public static void PaintGripper(Graphics graphics, Rectangle itemBounds, bool paintAsSelected)
    {
        // Empty item bounds paint nothing.
        var gripperBounds = itemBounds == Rectangle.Empty
            ? Rectangle.Empty
            : GetIconBounds(itemBounds, GripperDotDiameter, GripperIconHeight, GripperDotDiameter);

        if (gripperBounds == Rectangle.Empty)
            return;

        // The container restores the smoothing mode afterwards, so antialiasing does not carry
        // over to later drawing.
        var graphicsContainer = graphics.BeginContainer();

        try
        {
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            PaintGripperDot(gripperBounds, 0);
            PaintGripperDot(gripperBounds, 1);
            PaintGripperDot(gripperBounds, 2);
        }
        finally
        {
            graphics.EndContainer(graphicsContainer);
        }

        void PaintGripperDot(Rectangle rectangle, int dotIndex)
        {
            using var dotBrush =
                new SolidBrush(paintAsSelected
                    ? TriggersListStyles.GripperColor
                    : TriggersListStyles.ArrowColor);

            // Dot i starts at Y + i*5, which gives 0, 5 and 10; the last dot ends at 14, matching
            // GripperIconHeight.
            graphics.FillEllipse(dotBrush, new Rectangle(rectangle.X, rectangle.Y + (dotIndex * (GripperDotDiameter + GripperDotGap)),
                GripperDotDiameter, GripperDotDiameter));
        }
    }

    public static Rectangle GetEnabledIconBoundsAtPosition(int startPixel, Size size, bool stretchToHeight)
    {
        // Left margin 14 and width 16; the height is either the full item height or a fixed 16.
        return GetIconBounds(GetItemBoundsAtPosition(startPixel, size), 14,
            stretchToHeight ? size.Height : 16, 16);
    }

    public static Rectangle GetItemBoundsAtPosition(int startPixel, Size size)
    {
        return new(0, startPixel, size.Width, size.Height);
    }

    private static Rectangle GetIconBounds(Rectangle itemBounds, int leftMargin, int iconHeight, int iconWidth)
    {
        // For example, an item at top 100 with height 30 and a 16 px icon gives a top of 100 + 7 =
        // 107. An icon taller than the item gets a negative offset and extends above it.
        return new(leftMargin, itemBounds.Top + ((itemBounds.Height - iconHeight) / 2), iconWidth, iconHeight);
    }

    private static Image GetEnabledIcon(bool dim, bool selected)
    {
        if (selected)
        {
            return dim ? Zaldaren.Design.Properties.Resources.Trigger16x16SelectedFade : Zaldaren.Design.Properties.Resources.Trigger16x16Selected;
        }

        return dim ? Zaldaren.Design.Properties.Resources.Trigger16x16Fade : Zaldaren.Design.Properties.Resources.Trigger16x16;
    }
}
