/*
 * A list box whose template supplies a search text box and a no-items message. When the template
 * applies, it copies the prompt text and brush onto the search box as placeholder values, raises a
 * bubbling SearchTextChanged event on each edit, and binds the message's visibility to HasResults.
 * In this class, HasResults change notifications are raised only from the ItemsSource's
 * CollectionChanged events, hooked at the same time.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Wpf.Controls;
using Zaldaren.Wpf.Converters;
using Zaldaren.Wpf.View.AttachedProperties;

namespace Zaldaren.Wpf.View
{
	[TemplatePart(Name = "PART_SearchBar", Type = typeof(ClearableTextBox))]
	[TemplatePart(Name = "PART_NoItemsMessage", Type = typeof(StyledTextBlock))]
	public class SearchableListBox : ListBox, INotifyPropertyChanged
	{
		protected static readonly string PartSearchBarName = "PART_SearchBar";
		/// <summary>
		/// Null until OnApplyTemplate finds a TextBox part, which is why the prompt callbacks use
		/// the null-conditional operator.
		/// </summary>
		protected TextBox searchBar;

		protected static readonly string PartNoItemsMessageName = "PART_NoItemsMessage";

		/// <summary>
		/// Registered with RoutedEventHandler, so handlers cast the args to
		/// SearchTextChangedEventArgs to read NewValue.
		/// </summary>
		public static readonly RoutedEvent SearchTextChangedEvent =
			EventManager.RegisterRoutedEvent("SearchTextChanged", RoutingStrategy.Bubble,
											 typeof(RoutedEventHandler), typeof(SearchableListBox));
		public event RoutedEventHandler SearchTextChanged
		{
			add { AddHandler(SearchTextChangedEvent, value); }
			remove { RemoveHandler(SearchTextChangedEvent, value); }
		}

		public static readonly DependencyProperty SearchPromptProperty = DependencyProperty.Register("SearchPrompt", typeof(string),
														 typeof(SearchableListBox), new PropertyMetadata(SearchPromptChanged));
		public string SearchPrompt
		{
			get { return (string)GetValue(SearchPromptProperty); }
			set { SetValue(SearchPromptProperty, value); }
		}

		public static readonly DependencyProperty SearchPromptForegroundProperty = DependencyProperty.Register("SearchPromptForeground", typeof(Brush),
														 typeof(SearchableListBox), new PropertyMetadata(SearchPromptForegroundChanged));
		public Brush SearchPromptForeground
		{
			get { return (Brush)GetValue(SearchPromptForegroundProperty); }
			set { SetValue(SearchPromptForegroundProperty, value); }
		}

		public static readonly DependencyProperty NoItemsMessageProperty = DependencyProperty.Register("NoItemsMessage", typeof(string),
														 typeof(SearchableListBox), new PropertyMetadata(NoItemsMessageChanged));
		public string NoItemsMessage
		{
			get { return (string)GetValue(NoItemsMessageProperty); }
			set { SetValue(NoItemsMessageProperty, value); }
		}

		public static readonly DependencyProperty NoItemsForegroundProperty = DependencyProperty.Register("NoItemsForeground", typeof(Brush),
														 typeof(SearchableListBox), new PropertyMetadata(NoItemsForegroundChanged));
		public Brush NoItemsForeground
		{
			get { return (Brush)GetValue(NoItemsForegroundProperty); }
			set { SetValue(NoItemsForegroundProperty, value); }
		}

		public bool HasResults
		{
			// Reads Items.IsEmpty on each call; nothing is cached.
			get { return Items.IsEmpty == false; }
		}

		static SearchableListBox()
		{
			// Points the default style key at this type so its theme style, which supplies the
			// template parts, is used.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchableListBox), new FrameworkPropertyMetadata(typeof(SearchableListBox)));
		}

		public override void OnApplyTemplate()
		{
			//Get search bar textbox from template
			searchBar = (GetTemplateChild(PartSearchBarName) as TextBox);

			if (searchBar != null)
			{
				//Hook up search bar events
				searchBar.TextChanged += InternalSearchTextChange;

				// Prompt values set before the template existed are copied here, since the change
				// callbacks had no search box to write to then.
				if (SearchPrompt != null)
				{
					searchBar.SetValue(TextControl.PlaceholderTextProperty, SearchPrompt);
				}
				if (SearchPromptForeground != null)
				{
					searchBar.SetValue(TextControl.PlaceholderTextForegroundProperty, SearchPromptForeground);
				}
			}

			//Get no items available textblock from template
			var noItems = (GetTemplateChild(PartNoItemsMessageName) as StyledTextBlock);
			if (noItems != null)
			{
				//Hook up show textblock based on if there are any items
				var hasResultBinding = new Binding("HasResults") { Source = this, Converter = new InverseBooleanToVisibilityConverter() };
				noItems.SetBinding(VisibilityProperty, hasResultBinding);
			}

			var col = (ItemsSource as INotifyCollectionChanged);
			if (col != null)
			{
				// Removing before adding keeps a reapplied template from subscribing the same
				// handler twice to one collection.
				col.CollectionChanged -= ResultsChanged;
				col.CollectionChanged += ResultsChanged;
			}

			base.OnApplyTemplate();
		}

		protected void InternalSearchTextChange(object sender, TextChangedEventArgs ea)
		{
			//Raise search event
			SearchTextChangedEventArgs args = new SearchTextChangedEventArgs(SearchTextChangedEvent, this, searchBar.Text);

			RaiseEvent(args);
		}

		protected void ResultsChanged(object sender, NotifyCollectionChangedEventArgs args)
		{
			// Lets the no-items binding re-read HasResults; a collection going from one item to
			// none makes the message appear.
			OnPropertyChanged("HasResults");
		}

		/// <summary>
		/// Keeps the placeholder in step with SearchPrompt once the template has applied; before
		/// that, searchBar is null and OnApplyTemplate copies the value instead.
		/// </summary>
		protected static void SearchPromptChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			if (!(sender is SearchableListBox control))
			{
				return;
			}

			// Call internal logic
			control.searchBar?.SetValue(TextControl.PlaceholderTextProperty, args.NewValue);
		}

		/// <summary>
		/// Same as SearchPromptChanged, for the placeholder brush.
		/// </summary>
		protected static void SearchPromptForegroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			if (!(sender is SearchableListBox control))
			{
				return;
			}

			// Call internal logic
			control.searchBar?.SetValue(TextControl.PlaceholderTextForegroundProperty, args.NewValue);
		}

		protected static void NoItemsMessageChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			if (!(sender is SearchableListBox control))
			{
				return;
			}

			control.SetCurrentValue(NoItemsMessageProperty, args.NewValue);
		}

		protected static void NoItemsForegroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			if (!(sender is SearchableListBox control))
			{
				return;
			}

			control.SetCurrentValue(NoItemsForegroundProperty, args.NewValue);
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the caller's name when none is given, so ResultsChanged passes
		/// "HasResults" explicitly.
		/// </summary>
		protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
