using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's assets, default shape appearances, temporary variable references (held by
    /// open editors, so a variable in use is not deleted) and the translation units of its
    /// scenes, masters and media.
    /// </summary>
    public abstract partial class Project
    {
        private readonly List<VariableReferenceItem> temporaryVariableReferences = new List<VariableReferenceItem>();

        public IAssets Assets => assets ?? (assets = new Assets(this));

        public event FileEventHandler Loaded;

        public IAppearance GetDefaultShapeAppearance(object key)
        {
            return defaultshapeappearances?[key] as IAppearance;
        }

        public void SetDefaultShapeAppearance(object key, IAppearance defaultAppearance)
        {
            (defaultshapeappearances ?? (defaultshapeappearances = new System.Collections.Hashtable()))[key] = defaultAppearance;
            MakeDirty(false);
        }

        public void AddTemporaryVariableReference(Guid variableGuid, Guid objectRefGuid)
        {
            temporaryVariableReferences.Add(new VariableReferenceItem(variableGuid, objectRefGuid, string.Empty, null));
        }

        public void RemoveTemporaryVariableReference(Guid variableGuid, Guid objectRefGuid)
        {
            temporaryVariableReferences.RemoveAll(item => item.VariableGuid == variableGuid && item.RefObjectGuid == objectRefGuid);
        }

        /// <summary>
        /// References to variables that no slide holds, such as the temporary ones of an open
        /// editor.
        /// </summary>
        protected virtual IEnumerable<VariableReferenceItem> GetExtendedVariableReferences()
        {
            return temporaryVariableReferences.ToList();
        }

        /// <summary>
        /// Runs before a publish; a project kind that cannot be published as it stands cancels it.
        /// </summary>
        public virtual void OnPublish(CancelPublishEventArgs e)
        {
        }

        private IEnumerable<ITranslationItemsProvider> TranslationProviders()
        {
            yield return Scenes as ITranslationItemsProvider;

            foreach (var master in DefaultTheme?.MasterSlides ?? Enumerable.Empty<IMasterSlide>())
            {
                yield return master as ITranslationItemsProvider;
                foreach (var layout in master.Layouts)
                {
                    yield return layout as ITranslationItemsProvider;
                }
            }
        }

        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            return TranslationProviders().Where(provider => provider != null).GetNestedTranslationUnits(target, language);
        }

        IEnumerable<ITranslationMediaUnit> ITranslationMediaItemsProvider.GetTranslationMediaItemsForTarget(TranslationTarget target, ILanguage language)
        {
            return Assets.GetTranslationMediaItemsForTarget(target, language);
        }
    }
}
