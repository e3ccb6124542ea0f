/*
 * View model for a JavaScript block. Its Edit command runs the block's own modal edit and then
 * commits through the editing coordinator without moving focus. Navigate passes the command
 * parameter, cast to a navigation direction, to the coordinator.
 */
using System.Windows.Input;
using Zaldaren.Wpf;
using JetBrains.Annotations;

namespace ElbeLia.Triggers.Internal.ViewModel {
	internal sealed class JavascriptBlockViewModel : VisibleBlockViewModel, IEditableBlockViewModel {
		public delegate JavascriptBlockViewModel Factory(IJavascriptBlock javascriptBlock);
		
		private bool isEditing;
		
		public JavascriptBlockViewModel([NotNull] IJavascriptBlock javascriptBlock, EditingCoordinator editingCoordinator) : base(javascriptBlock) {
			Block = javascriptBlock;

			Navigate = new Command(direction => editingCoordinator.Navigate((View.NavigationDirection) direction));
			
			Edit = new Command(() => {
				javascriptBlock.Edit();
				// The commit runs after Edit returns, so it sees any value the dialog applied.
				editingCoordinator.Commit(View.NavigationDirection.None);
			});
		}

		public bool IsEditing {
			get => isEditing;
			set {
				// Setting the same value again raises no notification.
				if (isEditing == value) {
					return;
				}
				isEditing = value;
				NotifyPropertyChanged(nameof(IsEditing));
			}
		}

		public bool Enabled => true;

		public string ToolTip => null;

		public IEditableBlock Block { get; }
		
		public ICommand Navigate { get; }
		
		public ICommand Edit { get; }
		
		/// <summary>
		/// A background is shown only while the block has no value assigned.
		/// </summary>
		public bool HasBackground => !Block.IsAssigned;
	}
}
