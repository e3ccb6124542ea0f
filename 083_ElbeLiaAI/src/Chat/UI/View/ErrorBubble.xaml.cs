using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View
{
    /// <summary>
    /// Interaction logic for ErrorBubble.xaml
    /// </summary>
    public partial class ErrorBubble : UserControl
    {
        /// <summary>
        /// Carries no logic; the template holds only the border and text block.
        /// </summary>
        public ErrorBubble()
        {
            InitializeComponent();
        }
    }
}
