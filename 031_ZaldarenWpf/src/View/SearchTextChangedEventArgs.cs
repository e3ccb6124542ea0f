/*
 * Routed event data carrying the search box's text after it changed.
 */
using System.Windows;

namespace Zaldaren.Wpf.View
{
	public class SearchTextChangedEventArgs : RoutedEventArgs
	{
		public string NewValue { get; set; }

		public SearchTextChangedEventArgs(RoutedEvent e, object source, string newVal)
			: base(e, source)
		{
			NewValue = newVal;
		}
	}
}
