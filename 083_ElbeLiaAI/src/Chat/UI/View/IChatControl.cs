using System;
namespace ElbeLia.AI.Chat.UI.View;

public interface IChatControl
{
   event EventHandler ChatCompleted;

   /// <summary>
   /// Calls to determine of the side pane in Storyline is visible.  
   /// </summary>
   Func<bool> SidePaneIsVisible { get; set; }

   void PaneBecameVisible();
}
