/*
 * Decides which page the window opens on.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class StartPage : IStartPage
   {
      public Page Page { get; }

      public StartPage()
      {
         Page = Page.Character;
      }

      public StartPage(ICharacterLibrary characterLibrary, string initialCharacterId, Page desiredStartPage)
      {
         // The desired start page is used only if the initial character is downloaded; otherwise
         // the window falls back to the Character page.
         Page = characterLibrary.IsDownloaded(initialCharacterId) ? desiredStartPage : Page.Character;
      }
   }
}
