/*
 * Code-behind that only loads the message control's XAML layout.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View.ToolViews;

public partial class MessageControl : UserControl
{
    public MessageControl()
    {
        this.InitializeComponent();
    }
}
