using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Shapes.Controls.Tables.Region;
using Zaldaren.Model.Text;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Provide internal implementations of table functionality via an interface
/// </summary>
public interface ITableObjectsProvider
{
    /// <summary>
    /// Internally available beyond the public interface(s) we currently
    /// have for interacting with the table shape object.
    /// </summary>
    ITable Table { get; }

    /// <summary>
    /// Each manager below handles one part of the table, and they all work on the same Table
    /// instance.
    /// </summary>
    ITableAppearanceManager TableAppearanceManager { get; }

    ITableBorderManager TableBorderManager { get; }

    ITableCellShapeManager TableCellShapeManager { get; }
    ITableInplaceEditorManager TableInplaceEditorManager { get; }
    ITableNotificationPump TableNotificationPump { get; }
    ITableOperationsManager TableOperationsManager { get; }
    /// <summary>
    /// Its element lists are only as current as the last Recalculate call.
    /// </summary>
    ITablePaintElementCalculator TablePaintElementCalculator { get; }

    /// <summary>
    /// Resize regions must be recalculated after any operation that moves row or column edges.
    /// </summary>
    ITableRegionProvider TableRegionProvider { get; }

    /// <summary>
    /// The selection manager in charge of interacting with the cell selection state
    /// of the table. This manager provides services like:
    ///     - Identifying what cells are selected
    ///     - Changing what cells are selected
    ///     - Etc.
    /// </summary>
    ITableSelectionManager TableSelectionManager { get; }
    /// <summary>
    /// The shape that owns all of these objects.
    /// </summary>
    ITableShape TableShape { get; }

    /// <summary>
    /// Formats text inside whichever cell is currently being edited.
    /// </summary>
    ITableTextFormatterDelegate TableTextFormatterDelegate { get; }

    /// <summary>
    /// Provides access to the text shape base using existing base formats from our
    /// text shapes.
    /// </summary>
    ITextBaseFormat TextBaseFormat { get; }
}
