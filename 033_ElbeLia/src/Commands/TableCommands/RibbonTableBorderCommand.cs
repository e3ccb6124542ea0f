/*
 * Runs the ribbon drop-down that adds or removes the borders of the selected table. Choosing a
 * popup item stores its border set in lastSelectedBorders and runs OnCommandExecute, which removes
 * that set when the table's borders already match the selected dash type, weight and theme color,
 * and otherwise applies that style. Clicking the button repeats the last choice. Before the popup
 * opens, GetMatchingBorders works out which sets already match so their items show checked, and
 * inside-border items are disabled when the cells have only one row or column. OnUpdate redraws
 * the button icon through RibbonBorderDrawingHelper only when the last choice has changed.
 */
namespace ElbeLia.Commands.TableCommands;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

internal sealed class RibbonTableBorderCommand : RibbonTableFormatCommandBase, IRibbonPopupCommand
{
    private TableOutlineRibbonPopup popup;
    private RibbonButton ribbonButton;
    /// <summary>
    /// Holds default(TableBorders) until an item is chosen, and OnCommandExecute does nothing while
    /// it does.
    /// </summary>
    private TableBorders lastSelectedBorders;

    public IRibbonPopup Popup => this.popup ??= this.CreatePopup();
    public override string Text => Resources.RibbonTableBorderCommand;
    
    public override string ToolTipTitle => Resources.RibbonTableBorderCommandToolTip;
    
    /// <inheritdoc />
    public WidgetBase Widget => this.ribbonButton;
    
    internal RibbonTableBorderCommand()
    {
        this.ribbonButton = new RibbonButton(Text)
        {
            DropDownStyle = DropDownStyle.OnlyPopup,
            TextContentRelation = TextContentRelation.DropDown,
            Popup = this.Popup,
        };

        // A click on the button applies the last chosen border set again.
        this.ribbonButton.Activate += (_, _) => this.Execute();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        this.ribbonButton?.Dispose();
        this.ribbonButton = null;
        this.popup?.Dispose();
        this.popup = null;
    }

    /// <summary>
    /// The border set the current button icon shows; starting it at All lets the first OnUpdate
    /// build an icon whenever lastSelectedBorders differs from All.
    /// </summary>
    private TableBorders lastRenderedBorders = TableBorders.All;

    protected override void OnUpdate()
    {
        // Skips rebuilding the bitmap when the choice has not changed since the last render.
        if (this.lastRenderedBorders == this.lastSelectedBorders)
            return;

        // The old image is disposed only after the new one is assigned, so the button never holds
        // a disposed bitmap.
        Image oldImage = this.ribbonButton.Image;
        const int size = 32;
        // With size 32 and 2-pixel margins, the icon outline runs from (2, 2) to (30, 30).
        this.ribbonButton.Image = RibbonBorderDrawingHelper.CreateImage(new Size(size, size), new Margins(2, 2, 2, 2), this.lastSelectedBorders);
        this.lastRenderedBorders = this.lastSelectedBorders;
        
        oldImage?.Dispose();
    }

    protected override void OnCommandExecute(params object[] values)
    {
        if (this.lastSelectedBorders == default)
            return;

        // This is a toggle: HasFlag is true when every bit of the chosen set is among the matching
        // borders, and then the set is removed; otherwise the selected style is applied.
        if (GetMatchingBorders().HasFlag(this.lastSelectedBorders))
        {
            this.TableShape?.UnsetBorder(this.lastSelectedBorders);
        }
        else
        {
            this.SetBorders(this.lastSelectedBorders);
        }

        // Called here so the button icon follows the new choice at once.
        this.OnUpdate();
    }

    private TableOutlineRibbonPopup CreatePopup()
    {
        // Each item choice records the set before executing, so OnCommandExecute and OnUpdate both
        // see it.
        TableOutlineRibbonPopup popup = new TableOutlineRibbonPopup(borders =>
        {
            this.lastSelectedBorders = borders;
            this.OnCommandExecute(null);
        });

        // Check marks are recomputed every time the popup opens, from the table's current state.
        popup.BeforePopup += this.TableOutlineRibbonPopupOnBeforePopup;

        return popup;
    }

    private void TableOutlineRibbonPopupOnBeforePopup(object sender, BeforePopupEventArgs beforePopupEventArgs)
    {
        this.popup.TableBorders = GetMatchingBorders();
    }

    private static TableBorders GetMatchingBorders()
    {
        var table = TableCommandContext.TableShape;
        // With no table shape, nothing counts as matching.
        if (table is null)
            return default;

        // Returns None only when every returned style has dash type None. A null style fails this
        // test, and so does an empty list, which DefaultIfEmpty turns into one null.
        if (table.GetBorderStyles(TableBorders.All)
            .DefaultIfEmpty()
            .All(borderStyle => borderStyle?.DashType == DashType.None))
            return TableBorders.None;

        var selectedDashType = TableCommandContext.SelectedDashType;
        var selectedThemeColor = TableCommandContext.SelectedThemeColor;
        var selectedWeight = TableCommandContext.SelectedWeight;

        // Takes every defined TableBorders value except None and the default, keeps those whose
        // styles all match the selected style, and ORs the kept values together. Composite values
        // such as All or Outside are tested as well.
        return ((TableBorders[])Enum.GetValues(typeof(TableBorders)))
            .Except([TableBorders.None, default])
            .Where(borders =>
            {
                // An empty style list becomes one null entry, which BorderMatches rejects, so that
                // set is left out.
                return table.GetBorderStyles(borders)
                    .DefaultIfEmpty()
                    .All(borderStyle => BorderMatches(borderStyle, selectedWeight, selectedDashType, selectedThemeColor));
            })
            .Aggregate(default(TableBorders), (current, match) => current | match);
    }

    /// <summary>
    /// A null style never matches. Two None dash types match whatever the weight and color are.
    /// Otherwise dash type, weight (exact float equality) and theme color must all be equal.
    /// </summary>
    private static bool BorderMatches(ITableBorderStyle borderStyle, float weight, DashType dashType, ThemeColor themeColor)
    {
        if (borderStyle is null)
            return false;

        if (dashType == DashType.None && dashType == borderStyle.DashType)
            return true;

        return borderStyle.DashType == dashType
               && borderStyle.Weight == weight
               && borderStyle.ThemeColor == themeColor;
    }

    private void SetBorders(TableBorders borders)
    {
        // Choosing None writes dash type None over all borders instead of applying a style to no
        // borders.
        var dashType = borders == TableBorders.None
            ? DashType.None
            : TableCommandContext.SelectedDashType;
        
        var themeColor = TableCommandContext.SelectedThemeColor;
        var weight = TableCommandContext.SelectedWeight;

        this.TableShape?.SetBorder(borders == TableBorders.None ? TableBorders.All : borders, weight, dashType, themeColor);
    }

    internal static class RibbonBorderDrawingHelper
    {
        /// <summary>
        /// Draws in two passes onto a new bitmap that the caller owns and must dispose. First comes
        /// a dotted dark-gray guide with the outline and the centre cross, then solid black lines
        /// over it for each selected flag. For a 16 by 16 image with 2-pixel margins, the outline
        /// runs from (2, 2) to (14, 14).
        /// </summary>
        public static Image CreateImage(Size size, IMargins padding, TableBorders selectedBorders)
        {
            Bitmap image = new Bitmap(size.Width, size.Height);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                Rectangle iconRectangle = Rectangle.FromLTRB(left: padding.Left, padding.Top, size.Width - padding.Right, size.Height - padding.Bottom);
                var iconTopLeft = iconRectangle.TopLeft();
                var iconTopRight = iconRectangle.TopRight();
                var iconBottomRight = iconRectangle.BottomRight();
                var iconBottomLeft = iconRectangle.BottomLeft(); ;
                var iconTopCenter = iconRectangle.TopMiddle();
                var iconMiddleLeft = iconRectangle.LeftMiddle();
                var iconMiddleRight = iconRectangle.RightMiddle();
                var iconBottomCenter = iconRectangle.BottomMiddle();

                // The inside lines start one pixel in from the left and top edges.
                iconMiddleLeft.Offset(1, 0);
                iconTopCenter.Offset(0, 1);

                using Pen pen = new Pen(Color.DarkGray);
                pen.DashStyle = DashStyle.Dot;
                graphics.DrawLines(pen, [iconTopLeft, iconTopRight, iconBottomRight, iconBottomLeft, iconTopLeft]);

                graphics.DrawLine(pen, iconTopCenter, iconBottomCenter);
                graphics.DrawLine(pen, iconMiddleLeft, iconMiddleRight);
            }

            // The second pass computes the same points again, then draws only the chosen lines.
            using (Graphics graphics = Graphics.FromImage(image))
            {
                Rectangle iconRectangle = Rectangle.FromLTRB(left: padding.Left, padding.Top, size.Width - padding.Right, size.Height - padding.Bottom);
                var iconTopLeft = iconRectangle.TopLeft();
                var iconTopRight = iconRectangle.TopRight();
                var iconBottomRight = iconRectangle.BottomRight();
                var iconBottomLeft = iconRectangle.BottomLeft(); ;
                var iconTopCenter = iconRectangle.TopMiddle();
                var iconMiddleLeft = iconRectangle.LeftMiddle();
                var iconMiddleRight = iconRectangle.RightMiddle();
                var iconBottomCenter = iconRectangle.BottomMiddle();

                iconMiddleLeft.Offset(1, 0);
                iconTopCenter.Offset(0, 1);

                using Pen pen = new Pen(Color.Black);

                // Each flag draws its own line, so a combined value draws every single-side line
                // whose bit it contains.
                if (selectedBorders.HasFlag(TableBorders.Top))
                    graphics.DrawLine(pen, iconTopLeft, iconTopRight);

                if (selectedBorders.HasFlag(TableBorders.Left))
                    graphics.DrawLine(pen, iconTopLeft, iconBottomLeft);

                if (selectedBorders.HasFlag(TableBorders.Right))
                    graphics.DrawLine(pen, iconTopRight, iconBottomRight);

                if (selectedBorders.HasFlag(TableBorders.Bottom))
                    graphics.DrawLine(pen, iconBottomLeft, iconBottomRight);

                if (selectedBorders.HasFlag(TableBorders.InsideHorizontal))
                    graphics.DrawLine(pen, iconMiddleLeft, iconMiddleRight);

                if (selectedBorders.HasFlag(TableBorders.InsideVertical))
                    graphics.DrawLine(pen, iconTopCenter, iconBottomCenter);
            }

            return image;
        }
    }

    private sealed class TableOutlineRibbonPopup : RibbonPopup
    {
        private RibbonMenu bordersMenu;

        /// <summary>
        /// This setter is the only member, and it refreshes each item's enabled and checked state
        /// from the given matching set.
        /// </summary>
        public TableBorders TableBorders
        {
            set
            {
                foreach (BorderMenuItem item in this.bordersMenu.Items.OfType<BorderMenuItem>())
                {
                    var table = TableCommandContext.TableShape;
                    if (table is null)
                    {
                        item.Checked = false;
                        continue;
                    }

                    // When no cells are selected, the whole table is used.
                    IEnumerable<ITableCell> selectedCells = table.Table.SelectedCells.Any() ? table.Table.SelectedCells : table.Table.AllCells;

                    // More than one distinct row among cells that are not vertically merged means
                    // an inside horizontal line can exist. These checks are lambdas, so only the
                    // inside items run them.
                    Func<bool> hasMultipleRows = () =>
                        selectedCells
                            .Where(cell => !cell.VerticalMerge)
                            .Select(cell => table.Table.IndexOf(cell).Row)
                            .Distinct()
                            .Count() > 1;

                    Func<bool> hasMultipleColumns = () =>
                        selectedCells
                            .Where(cell => !cell.HorizontalMerge)
                            .Select(cell => table.Table.IndexOf(cell).Column)
                            .Distinct()
                            .Count() > 1;

                    // Only the three inside items change their Enabled state here; the other items
                    // keep theirs.
                    switch (item.Borders)
                    {
                        case TableBorders.InsideHorizontal:
                            item.Enabled = hasMultipleRows();
                            break;

                        case TableBorders.InsideVertical:
                            item.Enabled = hasMultipleColumns();
                            break;

                        case TableBorders.Inside:
                            item.Enabled = hasMultipleRows() || hasMultipleColumns();
                            break;
                    }

                    // An item is checked only when the matching set is non-default, the item is
                    // enabled, and the set contains all of the item's bits.
                    item.Checked = value != default
                                   && item.Enabled
                                   && value.HasFlag(item.Borders);
                }
            }
        }
        
        public TableOutlineRibbonPopup(Action<TableBorders> menuItemSelected)
        {
            // GroupName splits these items into three groups: the whole-table sets, the single
            // sides, and the inside lines.
            this.bordersMenu = new RibbonMenu
            {
                Items =
                {
                    new BorderMenuItem(TableBorders.None),
                    new BorderMenuItem(TableBorders.All),
                    new BorderMenuItem(TableBorders.Outside),
                    new BorderMenuItem(TableBorders.Inside),
                    new BorderMenuItem(TableBorders.Top),
                    new BorderMenuItem(TableBorders.Bottom),
                    new BorderMenuItem(TableBorders.Left),
                    new BorderMenuItem(TableBorders.Right),
                    new BorderMenuItem(TableBorders.InsideHorizontal),
                    new BorderMenuItem(TableBorders.InsideVertical),
                }
            };

            this.Items.Add(this.bordersMenu);

            foreach (BorderMenuItem borderMenuItem in this.bordersMenu.Items.OfType<BorderMenuItem>())
            {
                // Every item reports its own border set through the callback passed to the
                // constructor.
                borderMenuItem.Activate += (sender, args) =>
                {
                    menuItemSelected(((BorderMenuItem)sender).Borders);
                };
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing)
                return;

            this.bordersMenu?.Dispose();
            this.bordersMenu = null;
        }

        private sealed class BorderMenuItem : RibbonMenuItem
        {
            private Image image;

            public TableBorders Borders { get; }
            
            /// <summary>
            /// The group comes from the border set and cannot be changed: the setter ignores
            /// assignments, and an unlisted value throws.
            /// </summary>
            public override string GroupName
            {
                get
                {
                    return this.Borders switch
                    {
                        TableBorders.None or TableBorders.Outside or TableBorders.Inside or TableBorders.All => 1.ToString(),
                        TableBorders.Top or TableBorders.Bottom or TableBorders.Left or TableBorders.Right => 2.ToString(),
                        TableBorders.InsideHorizontal or TableBorders.InsideVertical => 3.ToString(),
                        _ => throw new ArgumentOutOfRangeException()
                    };
                }
                set { }
            }
            
            public override Image Image
            {
                // Built the first time it is asked for as a 16 by 16 icon, cached, and disposed
                // together with the item.
                get => this.image ??= RibbonBorderDrawingHelper.CreateImage(new Size(16, 16), new Margins(2, 2, 2, 2), this.Borders);
                set { }
            }

            public override string Text => this.Borders switch
            {
                TableBorders.None => Resources.TablesNoBorder,
                TableBorders.Top => Resources.TablesTopBorder,
                TableBorders.Bottom => Resources.TablesBottomBorder,
                TableBorders.Left => Resources.TablesLeftBorder,
                TableBorders.Right => Resources.TablesRightBorder,
                TableBorders.InsideHorizontal => Resources.TablesInsideHorizontalBorder,
                TableBorders.InsideVertical => Resources.TablesInsideVerticalBorder,
                TableBorders.Inside => Resources.TablesInsideBorders,
                TableBorders.Outside => Resources.TablesOutsideBorders,
                TableBorders.All => Resources.TablesAllBorders,
                _ => throw new ArgumentOutOfRangeException(),
            };

            public BorderMenuItem(TableBorders borders)
            {
                this.Borders = borders;
            }

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                // The cached icon is released whatever the disposing flag is.
                this.image?.Dispose();
                this.image = null;
            }
        }
    }
}
