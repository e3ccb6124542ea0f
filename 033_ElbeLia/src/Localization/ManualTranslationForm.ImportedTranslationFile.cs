/*
 * A bindable entry for one imported translation file, holding its path and an error state. The
 * error state drives two computed properties, an icon visibility and a localized message. Setting
 * Error notifies all three properties so bound views refresh together.
 */
using System.Windows;
using Zaldaren;
using Zaldaren.Utility;
using Zaldaren.Wpf;

namespace ElbeLia.Localization
{
    public sealed class ImportedTranslationFileItem : NotifyPropertyChangedSource
    {
        public string FilePath { get; set; }

        ImportedTranslationFileError error;
        public ImportedTranslationFileError Error
        {
            get => error;
            set
            {
                // Returning early on an equal value suppresses redundant change notifications.
                if (error == value)
                {
                    return;
                }
                error = value;
                NotifyPropertyChanged(nameof(Error));
                // ShowError and ErrorMessage have no backing fields and are derived from error, so
                // they must be announced here or bindings would keep showing old values.
                NotifyPropertyChanged(nameof(ShowError));
                NotifyPropertyChanged(nameof(ErrorMessage));
            }
        }

        /// <summary>
        /// Any value other than None shows the error icon.
        /// </summary>
        public Visibility ShowError => Error == ImportedTranslationFileError.None ? Visibility.Collapsed : Visibility.Visible;

        public string ErrorMessage
        {
            get
            {
                switch (error)
                {
                    case ImportedTranslationFileError.DuplicateLanguage:
                        return Properties.Resources.ManualTranslationDuplicateLanguage;
                    case ImportedTranslationFileError.InvalidFile:
                        return Properties.Resources.ManualTranslationInvalidFileError;
                }
                // None, and any value not matched above, gives a null message.
                return null;
            }
        }

        public ImportedTranslationFileItem(string filePath)
        {
            FilePath = filePath;
        }
    }
}
