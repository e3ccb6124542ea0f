using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Interaction logic for ChatAttachment.xaml
/// </summary>
public partial class ChatAttachment : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChatAttachment"/> class.
    /// </summary>
    public ChatAttachment()
    {
        // No code-behind logic; this control relies on its markup and inherited DataContext.
        InitializeComponent();
    }
}
