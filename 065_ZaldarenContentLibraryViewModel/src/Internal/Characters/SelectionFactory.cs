/*
 * Creates a new character selection on every call, each one sharing the injected configuration
 * factory.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class SelectionFactory : ISelectionFactory
   {
      private readonly ICharacterConfigurationFactory characterConfigurationFactory;

      private readonly IPhotographicCharacterFactory photographicCharacterFactory;

      public SelectionFactory(ICharacterConfigurationFactory characterConfigurationFactory,  IPhotographicCharacterFactory photographicCharacterFactory)
      {
         this.characterConfigurationFactory = characterConfigurationFactory;
         this.photographicCharacterFactory = photographicCharacterFactory;
      }

      public IIllustratedCharacterSelection Create() => new IllustratedCharacterSelection(characterConfigurationFactory);

      /// <summary>
      /// A null poseId is replaced by the photographic factory's default pose for that character; a
      /// given pose id is passed through unchanged.
      /// </summary>
      public IPhotographicCharacterSelection Create(string photographicCharacterId, string poseId = null) => new PhotographicCharacterSelection(photographicCharacterId, poseId ?? photographicCharacterFactory.GetDefaultPose(photographicCharacterId), characterConfigurationFactory);
   }
}
