/*
 * Wraps a provider language as a selectable list entry. Selection state is kept in the view model:
 * IsSelected reads it from there and forwards changes to it. NotifyIsSelectedChanged lets the view
 * model refresh bindings after it changes selection itself. Equality, hashing and ordering are
 * based on the language code.
 */
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Translation;
using System;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Wraps matched <see cref="ITranslatableLanguage"/> from the translation provider
    /// into a view-model entry that can be selected.
    /// </summary>
    public sealed class SelectableTranslatableLanguageItem : NotifyPropertyChangedSource, Zaldaren.Translation.ITranslatableLanguageItem, ITranslatableLanguage
    {
        public string Code { get; init; }
        public bool SupportsFormality { get; init; }
        public bool SupportsGlossary { get; init; }
        public string Name { get; init; }
        public bool RecentlyUsed { get; init; }
        public bool IsRightToLeft { get; init; }
        public string Provider { get; init; }

        public TranslateCourseDialogViewModel ViewModel { get; set; }

        public bool IsSelected
        {
            // An item with no view model attached reads as not selected.
            get => ViewModel != null && ViewModel.IsTargetLanguageSelected(this.Code);
            set
            {
                // Returning when the value already matches avoids repeated check or uncheck calls
                // back into the view model.
                if (ViewModel == null || value == ViewModel.IsTargetLanguageSelected(Code))
                {
                    return;
                }
                if (value)
                {
                    ViewModel.TargetLanguageChecked(this);
                }
                else
                {
                    ViewModel.TargetLanguageUnchecked(this);
                }
            }
        }

        public SelectableTranslatableLanguageItem(ITranslatableLanguage lang)
        {
            // The code is lowercased so it lines up with the case-insensitive Equals and the
            // Code-based hash.
            Code = lang.Code.ToLowerInvariant();
            SupportsFormality = lang.SupportsFormality;
            SupportsGlossary = lang.SupportsGlossary;
            // The display name comes from the culture for the code, with " [provider]" appended
            // only when a provider is set and the test feature is available.
            Name = lang.Provider != null && Features.LocalizationTestShowProvider.IsAvailable(false) ?
                    (CultureInfoFactory.GetCultureInfo(lang.Code, true).DisplayName + " [" + lang.Provider + "]") :
                CultureInfoFactory.GetCultureInfo(lang.Code, true).DisplayName;
            // The constructor always sets false, and init lets a caller override it in an object
            // initializer.
            RecentlyUsed = false;
            IsRightToLeft = lang.IsRightToLeft;
            Provider = lang.Provider;
        }

        public void NotifyIsSelectedChanged()
        {
            base.NotifyPropertyChanged(nameof(IsSelected));
        }

        public int CompareTo(object obj)
        {
            // Compares codes ordinally while ignoring case; a null or non-item argument throws
            // ArgumentException.
            return obj is Zaldaren.Translation.ITranslatableLanguageItem language
                ? string.Compare(Code, language.Code, StringComparison.OrdinalIgnoreCase)
                : throw new ArgumentException();
        }

        public override bool Equals(object obj)
        {
            return obj is Zaldaren.Translation.ITranslatableLanguageItem other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Code.GetHashCode();
        }

        public bool Equals(Zaldaren.Translation.ITranslatableLanguageItem other)
        {
            return other is not null && Code.EqualsIgnoreCase(other.Code);
        }

        public override string ToString()
        {
            // Returns the display name so list controls show the localized name.
            return Name;
        }
    }
}
