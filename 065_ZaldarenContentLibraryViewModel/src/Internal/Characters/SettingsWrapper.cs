/*
 * Selects the settings key used for the zoom level according to the page the window is currently
 * showing, with one key per character page.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System.Collections.Generic;
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ContentLibrary.ViewModel.Properties;

   internal sealed class SettingsWrapper : Internal.SettingsWrapper
   {
      private readonly IWindowState windowState;

      private readonly IDictionary<Page, string> zoomLevelSettingKey;

      /// <summary>
      /// The page is read each time the key is requested, so the key follows page changes; a page
      /// with no entry in the dictionary makes the indexer throw KeyNotFoundException.
      /// </summary>
      protected override string ZoomLevelSettingKey => zoomLevelSettingKey[windowState.Page];

      public SettingsWrapper(IWindowState windowState, Settings settings) : base(settings)
      {
         this.windowState = windowState;
         // Values are Settings property names produced with nameof, so renaming a property renames
         // its key along with it.
         zoomLevelSettingKey = new Dictionary<Page, string>
         {
            { Page.Character, nameof(Settings.CharactersPageZoomLevel) },
            { Page.IllustratedExpression, nameof(Settings.IllustratedExpressionsPageZoomLevel) },
            { Page.IllustratedPose, nameof(Settings.IllustratedPosesPageZoomLevel) },
            { Page.PhotographicPose, nameof(Settings.PhotographicPosesPageZoomLevel) }
         };
      }
   }
}
