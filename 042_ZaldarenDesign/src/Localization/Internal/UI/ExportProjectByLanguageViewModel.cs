/*
 * Holds the project's languages as export choices, each checked by default and sorted by display
 * name. OK is enabled while at least one language stays checked.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Zaldaren.Translation;
using System;

namespace Zaldaren.Design.Localization.Internal.UI;

public sealed class ExportProjectByLanguageViewModel : NotifyPropertyChangedSource
{
    public ObservableCollection<ExportLanguage> Languages { get; }

    /// <summary>
    /// This value is recomputed on every read. ExportLanguage raises its change notification
    /// whenever a checkbox changes state.
    /// </summary>
    public bool IsOkButtonEnabled => Languages.Any(lang => lang.IsChecked);

    public ExportProjectByLanguageViewModel(ILanguages languages, Action appliedChanges)
    {
        Languages = new ObservableCollection<ExportLanguage>(
            languages.OrderBy(lang => lang.DisplayName).Select(lang => new ExportLanguage(lang, this)));
    }

    public sealed class ExportLanguage : NotifyPropertyChangedSource
    {
        private ExportProjectByLanguageViewModel viewModel;
        private bool isChecked = true;

        public ILanguage Language { get; }

        public string Name => Language.DisplayNativeName;

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                // Notifications fire only on a real change. The parent's IsOkButtonEnabled is
                // re-announced because unchecking the last language, or checking one again,
                // toggles OK.
                if (isChecked != value)
                {
                    isChecked = value;
                    NotifyPropertyChanged(nameof(IsChecked));
                    viewModel.NotifyPropertyChanged(nameof(IsOkButtonEnabled));
                }
            }
        }

        public ExportLanguage(ILanguage language, ExportProjectByLanguageViewModel viewModel)
        {
            this.viewModel = viewModel;
            Language = language;
        }
    }
}
