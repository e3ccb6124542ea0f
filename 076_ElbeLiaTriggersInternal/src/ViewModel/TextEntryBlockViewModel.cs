/*
 * View model for a free-text block whose Value reads and writes straight through to the block. Any
 * edit clears the validation highlight, and Highlight turns it back on and can also put the field
 * into editing. IsValid and Placeholder are read from the block on every access.
 */
namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TextEntryBlockViewModel : BlockViewModel, IValidationBlock
    {
        public delegate TextEntryBlockViewModel Factory(ITextEntryBlock block);

        private readonly ITextEntryBlock block;
        private bool highlightValidationError;
        private bool isEditing;

        public TextEntryBlockViewModel(ITextEntryBlock block) => this.block = block;

        public bool HighlightValidationError
        {
            get => highlightValidationError;
            set
            {
                highlightValidationError = value;
                NotifyPropertyChanged(nameof(HighlightValidationError));
            }
        }

        public bool IsEditing
        {
            get => isEditing;
            set
            {
                isEditing = value;
                NotifyPropertyChanged(nameof(IsEditing));
            }
        }

        public bool IsValid => block.IsValid;

        public string Placeholder => block.DisplayText;

        public string Value
        {
            get => block.Value;
            set
            {
                block.Value = value;
                NotifyPropertyChanged(nameof(Value));
                // The highlight is cleared even if the new text is still invalid, until the next
                // Highlight call.
                HighlightValidationError = false;
            }
        }

        /// <summary>
        /// With focus true the field also enters editing; with false only the highlight is set, and
        /// IsEditing keeps its value.
        /// </summary>
        public void Highlight(bool focus)
        {
            if (focus)
            {
                IsEditing = true;
            }
            HighlightValidationError = true;
        }
    }
}
