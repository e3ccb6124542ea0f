/*
 * Fixed view options for the subscription character list: three sortings with PublishDate as both
 * default and fallback, all state indicators, context menu, filters and sorting shown, search
 * hidden, single selection, and an empty selection allowed.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System.Collections.Generic;
   using Zaldaren.ContentLibrary.ViewModel.Characters;

   internal sealed class SubscriptionViewOptions : IContentLibraryViewOptions
   {
      /// <summary>
      /// A new list is returned on every read, so callers cannot change the options through it.
      /// </summary>
      public IEnumerable<Sorting> AvailableSortings => new List<Sorting>
      {
         Sorting.PublishDate,
         Sorting.Alphabetical,
         Sorting.RecentlyUsed
      };

      public Sorting DefaultSorting => Sorting.PublishDate;

      public Sorting FallbackSorting => Sorting.PublishDate;

      public StateIndicators StateIndicators => StateIndicators.All;

      public bool ShowContextMenu => true;

      public bool ShowFilters => true;

      public bool ShowSearch => false;

      public bool ShowSorting => true;

      public bool MultiSelect => false;

      public bool AllowNoSelection => true;
   }
}
