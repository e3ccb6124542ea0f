/*
 * Backs the offline license window. It holds the request token and the license text, which can be
 * typed in or loaded from a JSON file. The Validate command runs OfflineLicenseValidator on the
 * text and calls the parent's callback only for a Valid result. Any other result shows a message
 * box instead.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.OfflineLicense.ViewModel
{
    using Resources = ElbeLia.Properties.Resources;

    public sealed class OfflineLicenseViewModel : global::NotifyPropertyChangedSource
    {
        #region License Logic (Encapsulated)


        /// <summary>
        /// Supplied by the parent and invoked only after a Valid result. It may be null, in which
        /// case nothing is notified.
        /// </summary>
        private readonly Action onSuccessfulValidation;
        #endregion

        private readonly OfflineLicenseValidator offlineLicenseValidator = new OfflineLicenseValidator();

        public OfflineLicenseViewModel(string requestToken, string licenseKey, Action onSuccessfulValidation)
        {
            this.onSuccessfulValidation = onSuccessfulValidation;

            RequestToken = requestToken;
            LicenseKey = licenseKey;


            Validate = new Zaldaren.Wpf.Command(OnValidate);
            LoadLicenseFromFile = new Zaldaren.Wpf.Command(OnLoadLicenseFromFile);
        }

        private string requestToken;

        public string RequestToken
        {

            get => requestToken;
            set => SetField(ref requestToken, value, nameof(RequestToken));
        }



        private string licenseKey;

        public string LicenseKey
        {

            get => licenseKey;
            set
            {
                SetField(ref licenseKey, value, nameof(LicenseKey));
                // Raises ValidateEnabled alongside LicenseKey so bindings re-evaluate it whenever
                // the text changes, including after a file load.
                OnPropertyChanged(nameof(ValidateEnabled));
            }
        }

        public bool ValidateEnabled
        {
            // Empty or whitespace-only text disables validation.
            get => !string.IsNullOrWhiteSpace(LicenseKey);
        }


        public ICommand Validate { get; }
        public ICommand LoadLicenseFromFile { get; }

        private void OnValidate()
        {

            var validationResult = offlineLicenseValidator.ValidateLicense(LicenseKey);

            // Expired, Invalid and Other all produce the same invalid-license message.
            if (validationResult != LicenseCheckResult.Valid)
            {
                MessageBox.Show(Resources.OfflineLicensingInvalidLicenseMessage, Resources.OfflineLicensingInvalidLicenseCaption);
                return;
            }

            // Notify parent of the successful validation
            onSuccessfulValidation?.Invoke();
        }

        private void OnLoadLicenseFromFile()
        {
            var dialog = new OpenFileDialog()
            {
                Filter = "*.json|*.json"
            };

            var result = dialog.ShowDialog();
            // ShowDialog returns a nullable bool, and a cancelled or closed dialog yields false or
            // null, so it ends here without a change.
            if (result == null || result != true)
                return;


            try
            {
                var fileText = File.ReadAllText(dialog.FileName);
                // Goes through the setter, so the validate command's enabled state updates. The
                // file's content is not validated until Validate runs.
                LicenseKey = fileText;
            }
            catch (Exception)
            {
                // On a read failure LicenseKey keeps its previous value.
                MessageBox.Show(Resources.OfflineLicensingLoadFromFileErrorMessage, Resources.OfflineLicensingLoadFromFileErrorCaption);
            }
        }
    }

}
