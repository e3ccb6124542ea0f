using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;
using Zaldaren.Bootstrapper.Application.ViewModels;

namespace Zaldaren.Bootstrapper.Application.Views
{
    /// <summary>
    /// Shows the licence agreement (RTF, loaded by the install view) in a modal window; its title
    /// bar's close button closes it.
    /// </summary>
    internal sealed partial class EulaView : Window
    {
        public EulaView()
        {
            InitializeComponent();
            Events.Aggregator.GetEvent<CloseEvent>()
                  .Subscribe(value => Close(), ThreadOption.UIThread, false, topLevelView => topLevelView == TopLevelView.Eula);
        }
    }
}
