/*
 * Sorting control that is always enabled and visible only on the Character page.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class SortingSelection : Internal.SortingSelection
   {
      public override bool Enabled => true;

      public override bool Visible => ((IWindowState)WindowState).Page == Page.Character;

      public SortingSelection(IWindowState windowState, ISortingViewOptions viewOptions) : base(windowState, viewOptions)
      {
         // The page change is passed on as a visibility notification, so listeners re-read
         // Visible.
         windowState.PageChanged += (_, __) => NotifyVisibleChanged();
      }
   }
}
