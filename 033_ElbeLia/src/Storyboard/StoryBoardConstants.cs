/*
 * Shared, static layout metrics and drawing resources for the storyboard: item sizes, spacing and
 * offsets, and the pens and brush for branch lines, arrows and item text. The pens and brush are
 * single instances handed to every caller.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Storyboard;

public sealed class StoryBoardConstants
{
    private static readonly Color SelectedBranchLineColor = Color.FromArgb(179, 70, 68); //b34644
    private static readonly Color NormalBranchLineColor = Color.FromArgb(110, 128, 135); //6e8087
    private static readonly Size itemSize = new(100, 75);
    private static readonly int minItemWidth = 80;
    /// <summary>
    /// Reads ItemSize, which is already set because itemSize is declared above it: 100 * 2 gives
    /// 200.
    /// </summary>
    private static readonly int maxItemWidth = ItemSize.Width * 2;
    private static readonly Pen branchLinePen = new Pen(SelectedBranchLineColor, 1F);
    private static readonly Pen sceneBranchlinePen = new Pen(NormalBranchLineColor, 1F);
    /// <summary>
    /// The colour is read from the theme once, at type initialisation, so later theme changes do
    /// not reach this brush.
    /// </summary>
    private static readonly Brush itemTextBrush = new SolidBrush(MetroTheme.ColorTable.WindowTextColor);
    private static readonly Pen successpen = new(Color.Green);
    private static readonly Pen failurepen = new(Color.Red);
    private static readonly Pen attemptfailurepen = new(Color.Orange);
    private static readonly Pen selectedArrowPen = new(SelectedBranchLineColor, 2F);
    /// <summary>
    /// These are mutable public fields, so changing one affects every use of them.
    /// </summary>
    public static int Unassigned = 0;
    public static int HalfSpacing = 6;
    public static int Spacing = 18;
    public static int DefaultTop = 60;
    public static int DefaultLeft = 60;
    public static Size ItemSize => itemSize;

    public static int MinItemWidth => minItemWidth;

    public static int MaxItemWidth => maxItemWidth;

    public static Pen BranchLinePen => branchLinePen;
    public static Pen SceneBranchLinePen => sceneBranchlinePen;

    public static Brush ItemTextBrush => itemTextBrush;

    public static Pen SuccessPen => successpen;

    public static Pen FailurePen => failurepen;

    public static Pen AttemptsFailurePen => attemptfailurepen;

    public static Pen SelectedArrowPen => selectedArrowPen;
}
