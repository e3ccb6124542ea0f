/*
 * Filters a collection view of trigger options by a case-insensitive substring of their display
 * names, and refreshes the view whenever FilterString changes.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

public class FilteredCollectionViewSource : CollectionViewSource
{
	public static readonly DependencyProperty FilterStringProperty = DependencyProperty.Register(
		nameof(FilterString), typeof(string), typeof(FilteredCollectionViewSource), new PropertyMetadata(null, PropertyChangedCallback));
	
	private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
	{
		var source = (CollectionViewSource)dependencyObject;
		source.View?.Refresh();
	}

	public string FilterString
	{
		get => (string)GetValue(FilterStringProperty);
		set => SetValue(FilterStringProperty, value);
	}

	public FilteredCollectionViewSource()
	{
		this.Filter += OnFilter;
	}

	private void OnFilter(object sender, FilterEventArgs filterEventArgs)
	{
		// A null, empty or whitespace filter accepts every item.
		if (String.IsNullOrWhiteSpace(FilterString))
		{
			filterEventArgs.Accepted = true;
		}
		else
		{
			// Items must be ITriggerOption; for example, the filter "slide" accepts "Jump to
			// Slide" under the current culture's case rules.
			filterEventArgs.Accepted = ((ITriggerOption) filterEventArgs.Item).DisplayName.IndexOf(
				FilterString, StringComparison.CurrentCultureIgnoreCase) >= 0;
		}
	}
}
