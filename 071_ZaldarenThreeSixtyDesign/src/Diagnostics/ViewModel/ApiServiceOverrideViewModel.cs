/*
 * Holds one API service's name, its default URI and an optional override URI with an on/off flag.
 * It reports validation problems through IDataErrorInfo. The override is checked only when the
 * flag is on and the text is non-empty, and it must then be a well-formed absolute URI. Both
 * setters record the error text before they change anything, then raise change notifications for
 * the property and the indexer. Error is raised only when its text actually changed.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Zaldaren.ThreeSixty.Design.Properties;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    using Resources = global::Zaldaren.ThreeSixty.Design.Properties.Resources;
    internal sealed class ApiServiceOverrideViewModel : NotifyPropertyChangedSource, IApiServiceOverrideViewModel, IDataErrorInfo
    {
        private string _overrideUri;
        private bool _useOverride;

        public string ServiceName { get; }
        public string DefaultUri { get; }

        public string OverrideUri
        {
            get => _overrideUri;
            set
            {
                // Setting an equal value returns early, so no notifications are raised.
                if (_overrideUri == value)
                    return;

                // The error is captured before the field changes so that NotifyValidationChanged
                // can compare the old and new text.
                var original = Error;

                _overrideUri = value;
                NotifyValidationChanged(original);
            }
        }

        public bool UseOverride
        {
            get => _useOverride;
            set
            {
                if (_useOverride == value)
                    return;

                // Turning the flag on or off can make the same text valid or invalid, so this
                // setter goes through the same validation path.
                var original = Error;
                _useOverride = value;

                NotifyValidationChanged(original);
            }
        }

        /// <summary>
        /// Only the OverrideUri column can carry an error; every other column name returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != nameof(OverrideUri) || IsOverrideUriValid())
                    return null;

                return Resources.InvalidApiServiceOverrideUri;

            }
        }

        /// <summary>
        /// An empty string, not null, stands for no error.
        /// </summary>
        public string Error => this[nameof(OverrideUri)] ?? string.Empty;

        public ApiServiceOverrideViewModel(string serviceName, string defaultUri, string overrideUri)
        {
            ServiceName = serviceName;
            DefaultUri = defaultUri;
            OverrideUri = overrideUri ?? string.Empty;
            UseOverride = !string.IsNullOrEmpty(OverrideUri);
        }

        private void NotifyValidationChanged(string originalError, [CallerMemberName]string propertyName = "")
        {
            // "Item[]" reports an indexer change, so bindings ask again for their per-column
            // errors.
            NotifyPropertiesChanged(propertyName, "Item[]");
            if (Error != originalError)
                NotifyPropertyChanged(nameof(Error));
        }

        private bool IsOverrideUriValid()
        {
            // Override might not be set, might be empty
            if (!UseOverride || string.IsNullOrEmpty(OverrideUri))
                return true;

            return Uri.IsWellFormedUriString(OverrideUri, UriKind.Absolute);
        }
    }
}
