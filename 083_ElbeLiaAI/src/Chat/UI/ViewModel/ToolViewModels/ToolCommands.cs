using ElbeLia.AI.Chat.UI.ViewModel;
using ElbeLia.AI.Media;
using ElbeLia.AI.Utils;
using ElbeLia.AI.Views;
using ElbeLia.Shared;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels
{
    
}
