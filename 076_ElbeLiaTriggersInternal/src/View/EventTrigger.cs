/*
 * Provides an attached KeyDownCommand property that runs an ICommand with the pressed Key whenever
 * a UIElement it is set on receives PreviewKeyDown.
 */
using System.Windows;
using System.Windows.Input;

namespace ElbeLia.Triggers.Internal.View;

public static class EventTrigger
{
	public static readonly DependencyProperty KeyDownCommandProperty = DependencyProperty.RegisterAttached(
		"KeyDownCommand",
		typeof(ICommand),
		typeof(EventTrigger), new PropertyMetadata(null, KeyDownCommandChanged));

	private static void KeyDownCommandChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
	{
		if (dependencyObject is not UIElement element)
			return;
		var command = (ICommand) dependencyPropertyChangedEventArgs.NewValue;
		// The handler is attached once while a command is set and reads the
		// current command from the element on each key press.
		element.PreviewKeyDown -= OnPreviewKeyDown;
		if (command != null)
			element.PreviewKeyDown += OnPreviewKeyDown;
	}

	private static void OnPreviewKeyDown(object sender, KeyEventArgs args)
	{
		// The Key is the parameter to both CanExecute and Execute; the event is not marked
		// handled, so it keeps routing.
		if (sender is DependencyObject element && GetKeyDownCommand(element) is { } command && command.CanExecute(args.Key))
			command.Execute(args.Key);
	}

	public static void SetKeyDownCommand(DependencyObject element, ICommand value)
		=> element.SetValue(KeyDownCommandProperty, value);

	public static ICommand GetKeyDownCommand(DependencyObject element)
		=> (ICommand) element.GetValue(KeyDownCommandProperty);
}
