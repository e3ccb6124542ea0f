using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using ElbeLia.Commands.TableCommands;
using Instances = Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Commands.TableCommands;

/// <summary>
/// Implements the <see cref="ElbeLia.Commands.TableCommands.TableCommandContext" />.
/// </summary>
public static class TableCommandContext
{
    #region Properties

    /// <summary>
    /// Gets the default table style.
    /// </summary>
    public static TableQuickStyle DefaultTableStyle =>
       QuickStyles.Load()[TableQuickStyleBuilder.DefaultTableStyle].TableStyle;

/// <summary>
    /// Gets whether the context menu contain commands that apply to tables and their cells.
    /// </summary>
    public static bool CommonMenuItemsVisible =>
        TableShape is null || MenuItemsVisible && !TableShape.Table.SelectedCells.Any();

    /// <summary>
    /// Gets whether the context menu are visible.
    /// </summary>
    public static bool MenuItemsVisible => !MultipleTableShapesSelected && TableShape != null;

    /// <summary>
    /// Gets whether the multiple <see cref="ITableShape"/> objects are selected on the current slide.
    /// </summary>
    public static bool MultipleTableShapesSelected
    {
        get
        {
            var slide = ProjectProvider.CurrentSlideBase;
            if (slide is null)
                return false;

            // Counts only table shapes; other selected shapes do not count toward a multiple
            // selection.
            return slide.SelectedShapes.OfType<ITableShape>().Count() > 1;
        }
    }

    /// <summary>
    /// Gets the selected dash type.
    /// </summary>
    public static DashType SelectedDashType =>
        Instances.UICommands.GetCommand<RibbonTableBorderDashTypeCommand>().DashType;

    /// <summary>
    /// Gets the <see cref="ThemeColor"/> of the selected border color.
    /// </summary>
    public static ThemeColor SelectedThemeColor =>
        Instances.UICommands.GetCommand<RibbonTableBorderColorCommand>().ThemeColor;

    /// <summary>
    /// Gets the selected weight in point.
    /// </summary>
    public static float SelectedWeight =>
        Instances.UICommands.GetCommand<RibbonTableBorderWeightCommand>().Weight;

    /// <summary>
    /// Gets the current table shape.
    /// </summary>
    public static ITableShape TableShape
    {
        get
        {
            var slide = ProjectProvider.CurrentSlideBase;
            if (slide is null)
                return null;

            // When several tables are selected, the first one is used, so commands that act on it
            // check MultipleTableShapesSelected.
            return slide.SelectedShapes.OfType<ITableShape>().FirstOrDefault();
        }
    }

    #endregion
}
