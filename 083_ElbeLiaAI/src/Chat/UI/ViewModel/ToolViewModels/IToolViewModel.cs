/*
 * Shared surface of a chat tool view: title, undo command with text, icon and enabled flags, two
 * button collections, and border, button and view visibility; only DisplayToolView is settable.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Zaldaren.Wpf.Icons;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

internal interface IToolViewModel
{
   string Title { get; }
   string UndoButtonText { get; }
   IconType UndoIconType { get; }
   ICommand UndoCommand { get; }
   bool UndoEnabled { get; }
   bool SupportsUndo { get; }
   bool ShowBorder { get; }
   ObservableCollection<ToolButtonViewModel> Buttons { get; }
   ObservableCollection<ToolButtonViewModel> RightButtons { get; }
   bool AreButtonsHidden { get; }
   bool DisplayToolView { get; set; }
}
