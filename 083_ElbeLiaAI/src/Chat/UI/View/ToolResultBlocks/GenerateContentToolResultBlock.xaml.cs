/*
 * Code-behind that only initializes this WPF user control from its XAML layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks;

public partial class GenerateContentToolResultBlock : UserControl
{
    public GenerateContentToolResultBlock()
    {
        InitializeComponent();
    }
}
