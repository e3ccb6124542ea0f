/*
 * Code-behind that only loads the progress bar's XAML-defined content.
 */
namespace Zaldaren.Wpf.View
{
    public sealed partial class ProgressBar
    {
        public ProgressBar()
        {
            InitializeComponent();
        }
    }
}
