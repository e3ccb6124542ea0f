/*
 * Zoom level for the character pages that is always enabled and refreshes its listeners whenever
 * the page changes.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;
   using INotifications = Zaldaren.ContentLibrary.ViewModel.Characters.INotifications;

   internal sealed class ZoomLevel : Internal.ZoomLevel
   {
      public override bool Enabled => true;

      public ZoomLevel(ISettings settings, INotifications notifications) : base(settings)
      {
         // Refreshing on page changes makes listeners re-read the zoom level, whose settings key
         // depends on the current page.
         notifications.PageChanged += (_, __) => NotifyUpdated();
      }
   }
}
