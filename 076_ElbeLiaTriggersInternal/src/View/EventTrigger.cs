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
		// The handler is added on every change of the property and is never removed, so the
		// command captured at that moment stays attached.
		element.PreviewKeyDown += (_, args) =>
		{
			if (command.CanExecute(args.Key))
				command.Execute(args.Key);
		};
	}

	public static void SetKeyDownCommand(DependencyObject element, ICommand value)
		=> element.SetValue(KeyDownCommandProperty, value);

	public static ICommand GetKeyDownCommand(DependencyObject element)
		=> (ICommand) element.GetValue(KeyDownCommandProperty);
}
