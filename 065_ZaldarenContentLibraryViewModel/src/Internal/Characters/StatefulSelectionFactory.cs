/*
 * Wraps another selection factory and caches what it creates: one shared illustrated selection,
 * and one photographic selection per character id. A cached selection is reused as long as its
 * pose still exists, so pose choices persist when switching between characters.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System.Collections.Generic;
   using System.Linq;
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class StatefulSelectionFactory : ISelectionFactory
   {
      /// <summary>
      /// Created on the first Create call and returned by every later call.
      /// </summary>
      private IIllustratedCharacterSelection illustratedCharacterSelection;

      /// <summary>
      /// Keys are compared case-sensitively by the default string comparer, while the meta lookup
      /// below ignores case.
      /// </summary>
      private readonly Dictionary<string, IPhotographicCharacterSelection> photographicCharacterSelections;

      private readonly ISelectionFactory selectionFactory;

      private readonly ICharacterLibrary characterLibrary;

      public StatefulSelectionFactory(ISelectionFactory selectionFactory, ICharacterLibrary characterLibrary)
      {
         this.selectionFactory = selectionFactory;
         this.characterLibrary = characterLibrary;
         photographicCharacterSelections = new Dictionary<string, IPhotographicCharacterSelection>();
      }

      public IIllustratedCharacterSelection Create() => illustratedCharacterSelection ?? (illustratedCharacterSelection = selectionFactory.Create());

      public IPhotographicCharacterSelection Create(string photographicCharacterId, string poseId = null)
      {
         // A cached entry is reused only if that character's meta still lists a pose with the
         // cached pose id (compared case-sensitively). The poseId argument is ignored on reuse,
         // and the meta lookup throws if the library no longer lists the character.
         if (photographicCharacterSelections.ContainsKey(photographicCharacterId) && ((IPhotographicCharacterMeta)characterLibrary.Metas.First(meta => meta.Id.Equals(photographicCharacterId, System.StringComparison.OrdinalIgnoreCase))).Poses.Any(pose => pose.Id.Equals(((IPhotographicCharacterConfiguration)photographicCharacterSelections[photographicCharacterId].Configuration).PoseId, System.StringComparison.Ordinal)))
         {
            return photographicCharacterSelections[photographicCharacterId];
         }

         // Cache miss or stale pose: a fresh selection replaces any earlier entry for this id.
         IPhotographicCharacterSelection characterSelection = selectionFactory.Create(photographicCharacterId, poseId);
         photographicCharacterSelections[photographicCharacterId] = characterSelection;
         return characterSelection;
      }
   }
}
