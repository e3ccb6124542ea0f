/*
 * Code-behind that only builds the user bubble from its XAML.
 */
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View;

public partial class UserBubble : UserControl
{
    public UserBubble()
    {
        this.InitializeComponent();
    }
}
