/*
 * Wraps an editable block for display, toggles its inline editor and publishes the block on each
 * commit. The constructor picks an editor view model from the block's EditorType and passes Commit
 * to it as a callback, which runs OnCommit and then pushes the block to WhenCommitted subscribers.
 * Opening the editor resets it, closing it through IsEditing commits it, and the cancel command
 * resets and closes without committing. JavaScript blocks skip the inline editor and open their
 * own editor instead.
 */
using System;
using System.Reactive.Subjects;
using System.Windows.Forms;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class EditableBlockViewModel : VisibleBlockViewModel
    {
        private bool isEditing;

        private readonly ISubject<IEditableBlock> whenCommittedSubject;

        public IObservable<IEditableBlock> WhenCommitted => whenCommittedSubject;

        internal IEditableBlock Block { get; }

        public bool Enabled { get; }

        public IBlockEditorViewModel EditorViewModel { get; }

        /// <summary>
        /// Setting true resets the editor to the block's values before it opens, and setting false
        /// commits pending edits before it closes. These editor calls run even when the value is
        /// unchanged, because only InternalIsEditing checks for no change.
        /// </summary>
        public bool IsEditing
        {
            get => InternalIsEditing;
            set
            {
                if (value)
                {
                    EditorViewModel?.Reset();
                }
                else
                {
                    EditorViewModel?.Commit();
                }
                InternalIsEditing = value;
            }
        }

        public ICommand TogglePopupCommand { get; }

        public ICommand CancelEditorCommand { get; }

        /// <summary>
        /// Raises the IsEditing change notification only when the value really changes.
        /// CancelEditorCommand writes here so that it closes the editor without the commit the
        /// public setter would run.
        /// </summary>
        private bool InternalIsEditing
		{
			get => isEditing;
			set
			{
				if (isEditing == value)
				{
					return;
				}
				isEditing = value;
				NotifyPropertyChanged(nameof(IsEditing));
			}
		}

		public EditableBlockViewModel(IEditableBlock editableBlock) : base(editableBlock)
        {
            whenCommittedSubject = new Subject<IEditableBlock>();

            Block = editableBlock;
            Enabled = editableBlock.Enabled;

            // Can-execute follows Enabled, which is read once at construction, so a disabled
            // block's toggle stays unavailable.
            TogglePopupCommand = new Command(parameter =>
            {
                if (editableBlock is IJavascriptBlock javascriptBlock)
                {
                    javascriptBlock.Edit();
                }
                else
                {
                    IsEditing = !IsEditing;
                }
            },
            _ => Enabled);

            CancelEditorCommand = new Command(() =>
            {
                EditorViewModel?.Reset();
                InternalIsEditing = false;
            });

            // An EditorType without a case gives a null editor, and every use of EditorViewModel
            // goes through ?. so reset and commit are then skipped.
            EditorViewModel = EditorViewModelFactory(editableBlock);
        }

        /// <summary>
        /// The subclass hook runs before subscribers are notified, so they see its effects.
        /// </summary>
        protected void Commit()
        {
            OnCommit();
            whenCommittedSubject.OnNext(Block);
        }

        protected virtual void OnCommit()
        {
        }

        /// <summary>
        /// Each as cast yields null when the block does not implement the interface for its case,
        /// and unlisted editor types return null.
        /// </summary>
        private IBlockEditorViewModel EditorViewModelFactory(IEditableBlock editableBlock)
        {
            switch (editableBlock.EditorType)
            {
                case EditorType.String:
                    return new StringValueBlockEditorViewModel(editableBlock as IValueBlock<string>,
                        Commit);
                case EditorType.ComboBox:
                    return new ComboBoxBlockEditorViewModel(editableBlock as IComboBoxBlock, Commit);
                case EditorType.Url:
                    return new UrlValueBlockEditorViewModel(editableBlock as IValueBlock<string>, Commit);
                case EditorType.Numeric:
                    return new NumericValueBlockEditorViewModel(editableBlock as INumericEditorBlock, Commit);
                case EditorType.Key:
                    return new HotKeyBlockEditorViewModel(editableBlock as IValueBlock<Keys>, Commit);
                default:
                    return null;
            }
        }
    }
}
