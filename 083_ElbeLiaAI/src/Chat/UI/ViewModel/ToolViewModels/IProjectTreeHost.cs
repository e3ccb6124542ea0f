namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Host the tool view inside a ProjectTreeNode
/// </summary>
internal interface IProjectTreeHost
{
   /// <summary>
   /// Called when IsSelected changed
   /// </summary>
   void NotifySelectedChanged(ProjectTreeNode sender, bool selected);
}
