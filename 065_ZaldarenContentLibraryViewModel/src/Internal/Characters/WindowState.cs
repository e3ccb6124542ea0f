/*
 * Tracks which page the window shows and raises PageChanged when it actually changes. ChangePage
 * ignores pages that are not listed as available. The start page is set directly in the
 * constructor, so construction raises no event.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.Contracts;
   using System.Linq;
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class WindowState : Internal.WindowState, Zaldaren.ContentLibrary.ViewModel.Characters.IWindowState
   {
      public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<Page>> PageChanged;
      
      private Page page;

      public Page Page
      {
         get => page;
         // Assigning the same page again does nothing, so PageChanged fires only for real changes
         // and carries the new page.
         private set
         {
            if (page == value)
            {
               return;
            }

            page = value;
            NotifyPageChanged(Page);
         }
      }

      public IEnumerable<Page> AvailablePages { get; }

      public WindowState(IStartPage startPage, IEnumerable<Page> availablePages)
      {
         // Assigned to the field rather than the property, so the start page raises no PageChanged
         // and is not checked against availablePages.
         page = startPage.Page;
         AvailablePages = availablePages;
      }

      public void ChangePage(Page newPage)
      {
         // Contains scans the enumerable on each call; a request for a page that is not available
         // is dropped silently.
         if (AvailablePages.Contains(newPage))
         {
            Page = newPage;
         }
      }

      private void NotifyPageChanged(Page newPage)
      {
         OnPageChanged(EventArgs.Create(newPage));
      }

      private void OnPageChanged(Zaldaren.ThreeSixty.Model.EventArgs<Page> eventArgs)
      {
         PageChanged?.Invoke(this, eventArgs);
      }
   }
}
