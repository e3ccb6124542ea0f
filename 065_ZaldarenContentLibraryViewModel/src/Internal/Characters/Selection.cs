/*
 * Holds the user's single character choice in one of two forms: a bare meta in current, used when
 * a character is not downloaded or not valid, or a typed character selection built by the factory
 * for a usable downloaded character, from which CharacterConfiguration is read. Initialize must
 * run first; it starts either from a saved configuration or from the first meta, removing
 * downloaded characters the library reports as invalid and falling back to another meta when
 * needed. The setters ignore unchanged values, pass changes to the typed selection and raise the
 * base update notification. SelectMeta replaces the base collection's contents under the shared
 * synchronization lock.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.Contracts;
   using System.Linq;
   using JetBrains.Annotations;
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.ThreeSixty.Model;

   internal sealed class Selection : PackageMetaReferenceSelection<ICharacterMeta>, Zaldaren.ContentLibrary.ViewModel.Characters.ISelection
   {
      /// <summary>
      /// Raised only by SetPerspective, and only after the general update notification.
      /// </summary>
      public event EventHandler PerspectiveChanged;
      
      /// <summary>
      /// Non-null while a bare meta is selected; SetCharacter resets it to null so that the
      /// explicit Current is read from the configuration instead.
      /// </summary>
      private ICharacterMeta current;

      /// <summary>
      /// Illustrated or photographic selection that backs CharacterConfiguration; null while only a
      /// bare meta is selected.
      /// </summary>
      private ICharacterSelection characterSelection;

      private bool isInitialized;

      private readonly ISelectionFactory selectionFactory;

      private readonly ICharacterLibrary characterLibrary;

      /// <summary>
      /// When current is null this looks up the meta whose id matches the configuration's character
      /// id, ignoring case, so it needs either current or a character selection to be set.
      /// </summary>
      ICharacterMeta ContentLibrary.ViewModel.Characters.ISelection.Current => current 
                                                                            ?? characterLibrary.Metas.First(meta => meta.Id.Equals(CharacterConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase));


      /// <summary>
      /// Builds a new one-element list on every read, so the base class always sees exactly the one
      /// selected meta.
      /// </summary>
      public override IEnumerable<ICharacterMeta> Current => new List<ICharacterMeta>
      {
         ((Zaldaren.ContentLibrary.ViewModel.Characters.ISelection)this).Current
      };

      public ICharacterConfiguration CharacterConfiguration => characterSelection?.Configuration;

      public override bool IsInitialized => isInitialized;

      public Selection(ISelectionFactory selectionFactory, ICharacterLibrary characterLibrary, IStateCalculator stateCalculator) : base(stateCalculator)
      {
         this.selectionFactory = selectionFactory;
         this.characterLibrary = characterLibrary;
      }

      /// <summary>
      /// initialConfiguration may be null. In that case a downloaded first meta gets a full
      /// selection through SetCharacter, and any other first meta is selected only as a meta. When
      /// a configuration is given, firstMeta serves as its fallback.
      /// </summary>
      public void Initialize([CanBeNull] ICharacterConfiguration initialConfiguration, ICharacterMeta firstMeta)
      {
         if (initialConfiguration != null)
         {
            InitializeFromConfiguration(initialConfiguration, firstMeta);
         }
         else
         {
            // SetCharacter also checks validity, so an invalid downloaded first meta ends up
            // selected as a meta and removed from the library.
            if (characterLibrary.IsDownloaded(firstMeta.Id))
            {
               SetCharacter(firstMeta.Id);
            }
            else
            {
               Add(firstMeta);
            }
         }

         isInitialized = true;
      }

      private void InitializeFromConfiguration(ICharacterConfiguration initialConfiguration, ICharacterMeta fallBackCharacter)
      {
         switch (initialConfiguration.CharacterType)
         {
            case CharacterType.Illustrated:
               IIllustratedCharacterConfiguration illustratedCharacterConfiguration = (IIllustratedCharacterConfiguration)initialConfiguration;
               // The selection is configured in a fixed order: character, then expression, then
               // perspective, and only after that the pose.
               characterSelection = selectionFactory.Create();
               ((IIllustratedCharacterSelection)characterSelection).SetCharacter(illustratedCharacterConfiguration.CharacterId);
               ((IIllustratedCharacterSelection)characterSelection).SetExpression(illustratedCharacterConfiguration.Expression);
               ((IIllustratedCharacterSelection)characterSelection).SetPerspective(illustratedCharacterConfiguration.Perspective);

               // The pose is set explicitly only when it differs from the expression's partner
               // pose; when it equals that partner, SetPose is skipped.
               IllustratedCharacterPose partner = illustratedCharacterConfiguration.Expression.GetPartner();
               if (!partner.Equals(illustratedCharacterConfiguration.Pose))
               {
                  ((IIllustratedCharacterSelection)characterSelection).SetPose(illustratedCharacterConfiguration.Pose);
               }

               break;
            case CharacterType.Photographic:
               // A selection is built only for published photographic characters; otherwise
               // characterSelection keeps its previous value, which is null on a first
               // initialization.
               if (characterLibrary.IsPublished(initialConfiguration.CharacterId))
               {
                  IPhotographicCharacterConfiguration photographicCharacterConfiguration = (IPhotographicCharacterConfiguration)initialConfiguration;
                  characterSelection = selectionFactory.Create(photographicCharacterConfiguration.CharacterId, photographicCharacterConfiguration.PoseId);
               }

               break;
            default:
               throw new ArgumentOutOfRangeException(nameof(initialConfiguration));
         }

         // A downloaded and valid character keeps the selection built above, if one was built; a
         // downloaded but invalid one is removed first so it is not used again.
         if (characterLibrary.IsDownloaded(initialConfiguration.CharacterId))
         {
            if (characterLibrary.IsValid(initialConfiguration.CharacterId))
            {
               if (characterSelection != null)
               {
                  return;
               }
            }
            else
            {
               characterLibrary.Remove(initialConfiguration.CharacterId);
            }
         }

         // This point is reached when the character is not downloaded, was invalid and has been
         // removed, or got no selection above. If the library still lists a meta for the id, that
         // meta is selected as a meta only. If not, the fallback character is used instead: as a
         // bare meta when it is not downloaded, as a bare meta after removal when it is invalid,
         // or with a full selection when it is downloaded and valid.
         ICharacterMeta fallback = characterLibrary.Metas.FirstOrDefault(meta => meta.Id.Equals(initialConfiguration.CharacterId, StringComparison.OrdinalIgnoreCase));
         if (fallback == null)
         {
            if (!characterLibrary.IsDownloaded(fallBackCharacter.Id))
            {
               fallback = fallBackCharacter;
            }
            else
            {
               if (!characterLibrary.IsValid(fallBackCharacter.Id))
               {
                  fallback = fallBackCharacter;
                  characterLibrary.Remove(fallBackCharacter.Id);
               }
               else
               {
                  SetCharacterCore(fallBackCharacter);
                  return;
               }
            }
         }

         // current is assigned directly rather than through SelectMeta, so the base collection is
         // not modified here.
         characterSelection = null;
         current = fallback;
      }

      /// <summary>
      /// Replaces rather than appends: SelectMeta calls ClearSilent before base.Add.
      /// </summary>
      public override void Add(ICharacterMeta characterMeta)
      {
         SelectMeta(characterMeta);
      }

      public void SetCharacter(string characterId)
      {
         // This check compares ids case-sensitively, whereas the lookup below ignores case, so an
         // id that differs only in case is looked up and set again.
         if (CharacterConfiguration != null && CharacterConfiguration.CharacterId.Equals(characterId, StringComparison.Ordinal))
         {
            return;
         }

         current = null;

         // First throws if the library has no meta with this id, so the id must be listed.
         ICharacterMeta characterMeta = characterLibrary.Metas.First(meta => meta.Id.Equals(characterId, StringComparison.OrdinalIgnoreCase));
         // An invalid character is shown as a bare meta and then removed from the library; this
         // path returns without calling NotifyUpdated.
         if (!characterLibrary.IsValid(characterMeta.Id))
         {
            SelectMeta(characterMeta);
            characterLibrary.Remove(characterMeta.Id);
            return;
         }

         SetCharacterCore(characterMeta);

         NotifyUpdated();
      }

      public void SetExpression(IllustratedCharacterExpression expression)
      {
         // Each illustrated setter compares against the current configuration first, so setting an
         // unchanged value raises no notification.
         if (((IIllustratedCharacterConfiguration)CharacterConfiguration).Expression.Equals(expression))
         {
            return;
         }

         ((IIllustratedCharacterSelection)characterSelection).SetExpression(expression);

         NotifyUpdated();
      }

      public void SetPose(IllustratedCharacterPose pose)
      {
         if (((IIllustratedCharacterConfiguration)CharacterConfiguration).Pose.Equals(pose))
         {
            return;
         }

         ((IIllustratedCharacterSelection)characterSelection).SetPose(pose);

         NotifyUpdated();
      }

      public void SetPerspective(IllustratedCharacterPerspective perspective)
      {
         if (((IIllustratedCharacterConfiguration)CharacterConfiguration).Perspective.Equals(perspective))
         {
            return;
         }

         ((IIllustratedCharacterSelection)characterSelection).SetPerspective(perspective);

         NotifyUpdated();
         // Perspective changes raise two events: the general update first, then
         // PerspectiveChanged.
         NotifyPerspectiveChanged();
      }

      public void SetPose(string poseId)
      {
         // Photographic overload: pose ids are compared case-sensitively, and a change raises only
         // the general update.
         if (((IPhotographicCharacterConfiguration)CharacterConfiguration).PoseId.Equals(poseId, StringComparison.Ordinal))
         {
            return;
         }

         ((IPhotographicCharacterSelection)characterSelection).SetPose(poseId);

         NotifyUpdated();
      }

      private void SetCharacterCore(ICharacterMeta characterMeta)
      {
         CharacterType characterType = characterMeta.CharacterType;
         // The old selection is dropped only when switching to or from a photographic character;
         // switching between illustrated characters keeps it, so SetIllustratedCharacter can reuse
         // it.
         if (characterSelection != null && characterSelection.Configuration.CharacterType != characterType)
         {
            if (characterSelection.Configuration.CharacterType == CharacterType.Photographic || characterType == CharacterType.Photographic)
            {
               characterSelection = null;
            }
         }

         switch (characterType)
         {
            case CharacterType.Illustrated:
               SetIllustratedCharacter(characterMeta.Id);
               break;
            case CharacterType.Photographic:
               SetPhotographicCharacter(characterMeta.Id);
               break;
            default:
               throw new ArgumentOutOfRangeException(nameof(characterType));
         }
      }

      private void SetIllustratedCharacter(string characterId)
      {
         // An existing illustrated selection is reused and only its character is changed;
         // otherwise the factory creates one, which is then stored.
         if (!(characterSelection is IIllustratedCharacterSelection illustratedCharacterSelection))
         {
            illustratedCharacterSelection = selectionFactory.Create();
            illustratedCharacterSelection.SetCharacter(characterId);
            characterSelection = illustratedCharacterSelection;
            return;
         }

         illustratedCharacterSelection.SetCharacter(characterId);
      }

      private void SetPhotographicCharacter(string characterId)
      {
         IPhotographicCharacterSelection existing = characterSelection as IPhotographicCharacterSelection;
         // If the same photographic character is already selected, its selection and pose are
         // kept. Otherwise a new selection is requested with a null pose, which SelectionFactory
         // turns into that character's default pose.
         if (existing != null
             && existing.Configuration.CharacterId.Equals(characterId, StringComparison.Ordinal))
         {
            return;
         }

         characterSelection = null;
         characterSelection = selectionFactory.Create(characterId, null);
      }

      private void SelectMeta(ICharacterMeta meta)
      {
         // Selecting the meta that is already current does nothing and leaves characterSelection
         // untouched.
         if (current != null && current.Equals(meta))
         {
            return;
         }

         current = meta;
         characterSelection = null;

         // The clear and the add run inside one lock on SelectionSynchronizationObject.
         lock (SelectionSynchronizationObject)
         {
            ClearSilent();
            base.Add(meta);
         }
      }

      private void NotifyPerspectiveChanged()
      {
         OnPerspectiveChanged(EventArgs.Empty);
      }

      private void OnPerspectiveChanged(EventArgs eventArgs)
      {
         PerspectiveChanged?.Invoke(this, eventArgs);
      }
   }
}
