/*
 * Empty wizard line item that only spaces lines out: no title, lines, header or highlight, with
 * IsElseLine and IsFooter as its only settable flags.
 */
using System.Windows;
using System.Collections.ObjectModel;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class SpacerWizardLineItem : NotifyPropertyChangedSource, IWizardLineItem
	{
		public bool IsHeader => false;

		public bool IsCreateLine => false;

		public bool IsOptional => false;

		public bool IsElseLine { get; set; }

		public bool UseHighlight => false;

		public bool IsFooter { get; set; }

		/// <summary>
		/// Each read returns a new empty collection, so it never holds items.
		/// </summary>
		public ObservableCollection<ILineItemViewModel> Lines => new ObservableCollection<ILineItemViewModel>();

		public string Title => string.Empty;

		public string Subtitle => string.Empty;

		public Visibility TitleVisibility => Visibility.Hidden;
	}
}
