/*
 * Supplies the validations dialog with its title, header, messages, icon, close text and
 * learn-more link. The title, icon and link come from the helper based on the operation name, so
 * captions operations get their own versions and all others get the generic ones. The header and
 * messages are supplied by the caller.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Zaldaren.Design.BulkOperation.Contracts;
using Zaldaren.Resources;
using Zaldaren.Wpf;

namespace Zaldaren.Design.BulkOperation.ViewModel
{
    public class BulkOperationValidationsDialogViewModel : NotifyPropertyChangedSource
    {
        #region Constants and Fields

        private string title;
        private string header;

        private readonly string bulkOperationName;
        private readonly IBulkOperationHelper helper;

        #endregion Constants and Fields

        #region Properties

        /// <summary>
        /// Recomputed on every read, and the helper returns no image for non-captions operations.
        /// </summary>
        public ImageSource Icon => helper.GetValidationsMessageBoxIcon(bulkOperationName).ToBitmapImage();

        public string Title
        {
            get => title;
            set => SetField(ref title, value);
        }

        public string Header
        {
            get => header;
            set => SetField(ref header, value);
        }

        public string CloseText => Zaldaren.Resources.Properties.Resources.OkButtonText;

        public InProductContentId LearnMoreId => helper.GetValidationsMessageBoxLearnMoreLink(bulkOperationName);

        public IReadOnlyCollection<string> ValidationMessages { get; }

        #endregion Properties

        #region Constructors

        public BulkOperationValidationsDialogViewModel(
            string bulkOperationName,
            string header,
            IReadOnlyCollection<string> validationMessages,
            IBulkOperationHelper helper)
        {
            this.bulkOperationName = bulkOperationName;

            // Uses the helper parameter because the helper field is assigned only afterwards.
            Title = helper.GetValidationsMessageBoxHeader(bulkOperationName);
            Header = header;
            this.helper = helper;
            ValidationMessages = validationMessages;
            // ValidationMessages has no setter, so its change is announced here explicitly.
            this.OnPropertyChanged(nameof(ValidationMessages));
        }

        #endregion
    }
}
