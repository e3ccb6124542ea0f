using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;
using Zaldaren.Bootstrapper.Application.ViewModels;

namespace Zaldaren.Bootstrapper.Application.Views
{
    /// <summary>
    /// A modal message over the installer window; its title bar's close button closes it.
    /// </summary>
    internal sealed partial class MessageWindow : Window
    {
        public MessageWindow(string message)
        {
            InitializeComponent();
            MessageTextBlock.Text = message;
            // Only close events aimed at message windows close this one.
            Events.Aggregator.GetEvent<CloseEvent>()
                  .Subscribe(value => Close(), ThreadOption.UIThread, false, topLevelView => topLevelView == TopLevelView.Message);
        }
    }
}
