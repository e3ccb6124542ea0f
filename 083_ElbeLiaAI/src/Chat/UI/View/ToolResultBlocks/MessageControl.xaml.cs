/*
 * Loads the XAML layout for a WPF user control; no code-behind logic.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks;

public partial class MessageControl : UserControl
{
    public MessageControl()
    {
        InitializeComponent();
    }
}
