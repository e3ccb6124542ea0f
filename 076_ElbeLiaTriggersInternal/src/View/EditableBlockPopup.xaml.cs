/*
 * Defines a popup with a HighlightSelectedItem flag and hooks its content into keyboard navigation
 * so that Tab can leave the popup. When the content loads, its HwndSource gets an input site whose
 * OnNoMoreTabStops hands the traversal request to the popup's grandparent element.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;

namespace ElbeLia.Triggers.Internal.View;

/// <summary>
/// Interaction logic for EditableBlockPopup.xaml
/// </summary>
public partial class EditableBlockPopup : Popup
{
	public static readonly DependencyProperty HighlightSelectedItemProperty = DependencyProperty.Register(
		nameof(HighlightSelectedItem), typeof(bool), typeof(EditableBlockPopup), 
		new FrameworkPropertyMetadata(false));

	public bool HighlightSelectedItem
	{
		get => (bool)GetValue(HighlightSelectedItemProperty);
		set => SetValue(HighlightSelectedItemProperty, value);
	}

	public EditableBlockPopup()
	{
		InitializeComponent();
	}
	
	private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
	{
		// The sender must be hosted in an HwndSource, and the popup's parent must itself have a
		// UIElement parent, or these casts throw.
		var hwndSource = (HwndSource)PresentationSource.FromVisual((FrameworkElement)sender);
		((IKeyboardInputSink)hwndSource).KeyboardInputSite = new InputSite(hwndSource, (UIElement)((FrameworkElement)this.Parent).Parent);
	}
    
    private sealed class InputSite : IKeyboardInputSite
    {
        public InputSite(IKeyboardInputSink sink, UIElement parent)
        {
            this.parent = parent;
            this.Sink = sink;
        }

        public IKeyboardInputSink Sink { get; }

        private readonly UIElement parent;
		
        public void Unregister()
        {
        }

        /// <summary>
        /// Returns true to report the request as handled once focus has been moved from the parent
        /// element.
        /// </summary>
        public bool OnNoMoreTabStops(TraversalRequest request)
        {
            this.parent.MoveFocus(request);
            return true;
        }
    }
}
