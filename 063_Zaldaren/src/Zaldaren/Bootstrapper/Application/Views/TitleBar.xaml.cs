namespace Zaldaren.Bootstrapper.Application.Views
{
    /// <summary>
    /// The windows' title bar: culture menu, folder picker and close button, bound to a
    /// TitleBarViewModel.
    /// </summary>
    internal sealed partial class TitleBar
    {
        public TitleBar()
        {
            InitializeComponent();
        }
    }
}
