using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Utils;
using ElbeLia.Shared;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    
}
