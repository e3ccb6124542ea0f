using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Controls
{
    /// <summary>
    /// The asset library's data grid; it holds the context menu of the cell button that was last
    /// clicked or right-clicked.
    /// </summary>
    internal class BindableMultiSelectDataGrid : DataGrid
    {
        public static readonly DependencyProperty CellContextMenuProperty = DependencyProperty.Register(
            nameof(CellContextMenu),
            typeof(ContextMenu),
            typeof(BindableMultiSelectDataGrid));

        public ContextMenu CellContextMenu
        {
            get => (ContextMenu) GetValue(CellContextMenuProperty);
            set => SetValue(CellContextMenuProperty, value);
        }
    }
}
