/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using Zaldaren.Wpf;
using System.Windows.Controls;

namespace Zaldaren.ThreeSixty.Design.Logging.View
{
    internal sealed partial class ExportLogsDialog : UserControl
    {
        public ExportLogsDialog()
        {
            InitializeComponent();
        }
    }
}
