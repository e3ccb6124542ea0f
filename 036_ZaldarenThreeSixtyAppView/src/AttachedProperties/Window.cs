/*
 * Applies a Style to a WPF Window through an attached property. Each time the value changes, the
 * callback assigns the new style directly to the window's own Style, and it throws if the property
 * is set on anything other than a Window.
 */
using System;
using System.Windows;

namespace Zaldaren.ThreeSixty.App.View.AttachedProperties
{
	internal static class Window
	{
		public static readonly DependencyProperty CustomAeroChromeStyleProperty =
			DependencyProperty.RegisterAttached("CustomAeroChromeStyle", typeof(Style), typeof(Window),
				new PropertyMetadata(null, CustomChromeStyleChanged));

		public static void SetCustomAeroChromeStyle(DependencyObject element, Style value)
		{
			element.SetValue(CustomAeroChromeStyleProperty, value);
		}

		private static void CustomChromeStyleChanged(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs args)
		{
			var window = dependencyObject as System.Windows.Window;
			if (!(dependencyObject is System.Windows.Window))
				throw new InvalidOperationException(
					"CustomAeroChromeStyle can only be attached to Window instances");

			// A null new value is cast to a null Style, which clears the style the window had.
			var style = (Style)args.NewValue;
			window.Style = style;
		}
	}
}
