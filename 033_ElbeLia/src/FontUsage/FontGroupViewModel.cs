using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Drawing.Theme;
using Zaldaren.Wpf;

namespace ElbeLia.FontUsage
{
    using Resources = ElbeLia.Properties.Resources;
    using ICommand = System.Windows.Input.ICommand;

    /// <summary>
    /// One font of the dialog: its usage count, whether it is missing, the replace-all choice and its
    /// scene groups. The replace-all choice is usable only when it matches an entry of the group's
    /// own font list, as on a usage row.
    /// </summary>
    internal sealed class FontGroupViewModel : NotifyPropertyChangedSource
    {
        private readonly IFontUsageActions actions;
        private bool isExpanded;
        private string selectedReplacementFont;

        public FontGroupViewModel(IFontUsageActions actions, FontUsagePreparedFontGroup preparedGroup, IReadOnlyList<FontSceneGroupViewModel> sceneGroups)
        {
            this.actions = actions;
            FontName = preparedGroup.FontGroup.FontName;
            InstanceCount = preparedGroup.FontGroup.InstanceCount;
            IsMissing = preparedGroup.IsMissing;
            HasMixedFamilies = preparedGroup.HasMixedFamilies;
            SceneGroups = sceneGroups;
            // Theme family names are left out of a group that mixes theme families, since one
            // family name would not stand for all of its usages.
            AvailableFonts = actions.CreateAvailableFonts(preparedGroup.SampleThemeFonts, omitThemeFamilyNames: preparedGroup.HasMixedFamilies);
            ReplaceAllCommand = new AsyncCommand(ReplaceAllAsync, CanReplaceAll);
        }

        public string FontName { get; }

        public int InstanceCount { get; }

        public string InstancesText => string.Format(Resources.FontUsageInstancesFormat, InstanceCount);

        public bool IsMissing { get; }

        public bool HasMixedFamilies { get; }

        public IReadOnlyList<FontSceneGroupViewModel> SceneGroups { get; }

        public ICollectionView AvailableFonts { get; }

        public ICommand ReplaceAllCommand { get; }

        public string ReplaceAllAutomationName => string.Format(Resources.FontUsageReplaceAllButtonFormat, FontName);

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetField(ref isExpanded, value, nameof(IsExpanded));
        }

        public string SelectedReplacementFont
        {
            get => selectedReplacementFont;
            set
            {
                if (SetField(ref selectedReplacementFont, value, nameof(SelectedReplacementFont)))
                {
                    NotifyPropertyChanged(nameof(IsReplacementFontValid));
                    NotifyPropertyChanged(nameof(HasReplacementFontValidationError));
                    NotifyPropertyChanged(nameof(ReplacementFontValidationMessage));
                    (ReplaceAllCommand as AsyncCommand)?.NotifyCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// An empty choice counts as valid, so no error shows before the user types.
        /// </summary>
        public bool IsReplacementFontValid => string.IsNullOrEmpty(SelectedReplacementFont) || ResolveSelectedReplacementFont() is not null;

        public bool HasReplacementFontValidationError => !IsReplacementFontValid;

        public string ReplacementFontValidationMessage => IsReplacementFontValid ? string.Empty : Resources.FontUsageChooseFont;

        private bool CanReplaceAll()
        {
            var replacementFont = ResolveSelectedReplacementFont();
            return replacementFont is not null && actions.CanReplace(FontName, replacementFont);
        }

        private async Task ReplaceAllAsync()
        {
            var replacementFont = ResolveSelectedReplacementFont();
            if (replacementFont is null)
            {
                return;
            }

            await actions.ReplaceAllAsync(FontName, replacementFont, InstanceCount);
        }

        private string ResolveSelectedReplacementFont() => FontUsageFontListBuilder.ResolveDisplayName(AvailableFonts, SelectedReplacementFont);
    }

    /// <summary>
    /// One scene's slide groups under a font.
    /// </summary>
    internal sealed class FontSceneGroupViewModel : NotifyPropertyChangedSource
    {
        private bool isExpanded;

        public FontSceneGroupViewModel(string sceneName, IReadOnlyList<FontSlideGroupViewModel> slideGroups)
        {
            SceneName = sceneName;
            SlideGroups = slideGroups;
        }

        public string SceneName { get; }

        public IReadOnlyList<FontSlideGroupViewModel> SlideGroups { get; }

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetField(ref isExpanded, value, nameof(IsExpanded));
        }
    }
}
