/*
 * View model for one font usage row. It exposes display and accessibility text derived from the
 * usage, a replacement font list built through the shared actions, and two commands: navigate to
 * the usage and replace its font. The selected text counts only if it resolves to an entry in
 * AvailableFonts. That resolution drives validation, the replace command's enabled state, and the
 * font passed to ReplaceUsageAsync.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using System;
namespace ElbeLia.FontUsage
{
    using Resources = ElbeLia.Properties.Resources;
    using ICommand = System.Windows.Input.ICommand;

    internal sealed class FontUsageItemViewModel : NotifyPropertyChangedSource
    {
        private readonly IFontUsageActions actions;
        private string selectedReplacementFont;

        public FontUsage Usage { get; }
        public string DisplayName => string.IsNullOrEmpty(Usage.ObjectName) ? Usage.Source : Usage.ObjectName;
        public string LayerName => Usage.LayerName;
        public bool HasLayerName => !string.IsNullOrEmpty(LayerName);
        public ICollectionView AvailableFonts { get; }

        public string SelectedReplacementFont
        {
            get
            {
                return this.selectedReplacementFont;
            }
            set
            {
                // SetField reports whether the value changed. Only then are the validation
                // properties announced and the replace command told to re-query CanReplace, since
                // all of them are computed from the selection.
                if (this.SetField(ref this.selectedReplacementFont, value, nameof(this.SelectedReplacementFont)))
                {
                    NotifyPropertyChanged(nameof(IsReplacementFontValid));
                    NotifyPropertyChanged(nameof(HasReplacementFontValidationError));
                    NotifyPropertyChanged(nameof(ReplacementFontValidationMessage));
                    (ReplaceCommand as AsyncCommand)?.NotifyCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// An empty selection counts as valid, so no error message shows. The replace command still
        /// needs a selection that resolves to an entry.
        /// </summary>
        public bool IsReplacementFontValid => string.IsNullOrEmpty(SelectedReplacementFont) || ResolveSelectedReplacementFont() is not null;

        public bool HasReplacementFontValidationError => !IsReplacementFontValid;

        public string ReplacementFontValidationMessage => IsReplacementFontValid
            ? string.Empty
            : Resources.FontUsageChooseFont;

        public ICommand NavigateCommand { get; }
        public ICommand ReplaceCommand { get; }
        public string ReplaceAutomationName => string.Format(Resources.FontUsageReplaceItemButtonFormat, DisplayName);

        public string NavigateAutomationName => HasLayerName
            ? string.Format(Resources.FontUsageNavigateItemLayerFormat, DisplayName, LayerName)
            : DisplayName;

        public string ReplaceHelpText => HasLayerName
            ? string.Format(Resources.FontUsageReplaceItemLayerHelpFormat, DisplayName, LayerName)
            : string.Format(Resources.FontUsageReplaceItemSourceHelpFormat, DisplayName, Usage.Source);

        public FontUsageItemViewModel(IFontUsageActions actions, FontUsage usage)
        {
            this.actions = actions;
            Usage = usage;
            // Theme fonts come from this usage, and omitThemeFamilyNames is false, so the theme
            // entries carry that theme's actual family names.
            AvailableFonts = this.actions.CreateAvailableFonts(FontUsageShapeFontResolver.GetThemeFonts(usage), omitThemeFamilyNames: false); 
            NavigateCommand = new Command(Navigate, () => Usage.CanNavigate);
            ReplaceCommand = new AsyncCommand(ReplaceAsync, CanReplace);
        }

        private void Navigate()
        {
            this.actions.NavigateToUsage(this.Usage);
        }

        /// <summary>
        /// Needs a selection that resolves to a list entry, and also lets the actions object refuse
        /// replacing this usage's current font with it.
        /// </summary>
        private bool CanReplace()
        {
            var replacementFont = ResolveSelectedReplacementFont();
            return replacementFont is not null && actions.CanReplace(this.Usage.FontName, replacementFont);
        }

        private async Task ReplaceAsync()
        {
            // The selection is resolved again when the command runs; text that no longer matches
            // an entry does nothing.
            var replacementFont = ResolveSelectedReplacementFont();
            if (replacementFont is null)
            {
                return;
            }

            // Once the replacement finishes, the command's enabled state is recomputed, since
            // CanReplace reads the usage's font name.
            await this.actions.ReplaceUsageAsync(this.Usage, replacementFont);
            (ReplaceCommand as AsyncCommand)?.NotifyCanExecuteChanged();
        }

        private string ResolveSelectedReplacementFont()
        {
            // Returns the list's own spelling of the selection, so the font passed on matches an
            // entry exactly.
            return FontUsageFontListBuilder.ResolveDisplayName(AvailableFonts, SelectedReplacementFont);
        }
    }
}
