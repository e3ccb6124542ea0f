/*
 * Code-behind for a resource dictionary with handlers for elements its styles create. Loaded text
 * boxes get focus with all text selected, and caption buttons pass their context menu to the
 * enclosing multi-select data grid whether the menu opens by click or by a context-menu request.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ElbeLia.AssetLibrary.Controls;
using Zaldaren.Wpf.View;

namespace ElbeLia.AssetLibrary.Styles
{

    /// <summary>
    /// Interaction logic for datagrid.xaml
    /// </summary>
    public partial class DataGrid : ResourceDictionary
    {
        public DataGrid()
        {
            InitializeComponent();
        }

        private void TextBoxLoaded(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if(textBox is not null)
            {
                // This is queued at Render priority instead of run inside Loaded, so focus and
                // selection happen after pending higher-priority dispatcher work.
                textBox.Dispatcher.BeginInvoke(() =>
                {
                    Keyboard.Focus(textBox); 
                    textBox.SelectAll();
                }, DispatcherPriority.Render);
            }
        }

        private void CaptionButtonOnClick(object sender, RoutedEventArgs e)
        {
            if(sender is Button button)
            {
                var menu = button.ContextMenu;
                if (menu is not null)
                {
                    var grid = button.FindParent<BindableMultiSelectDataGrid>();
                    // Tells the grid which menu is in use, then opens it below the button, because
                    // a left click does not open a context menu by itself.
                    grid.CellContextMenu = button.ContextMenu;
                    menu.PlacementTarget = button;
                    menu.Placement = PlacementMode.Bottom;
                    menu.IsOpen = true;
                }
            }
        }

        private void CaptionButtonOnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (sender is Button button)
            {
                var grid = button.FindParent<BindableMultiSelectDataGrid>();
                grid.CellContextMenu = button.ContextMenu;
            }
        }
    }
}
