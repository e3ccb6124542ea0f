/*
 * Provides two attached behaviours for product item buttons. One sizes a control, once it loads,
 * to fit the widest of the product action texts in its own font. The other moves focus to a chosen
 * element when a focused button becomes hidden. Each property's change callback checks the target
 * type and then only manages event subscriptions, so the actual work happens in the Loaded or
 * IsVisibleChanged handler.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.ThreeSixty.App.ViewModel;
using Brushes = System.Windows.Media.Brushes;
using FormattedText = System.Windows.Media.FormattedText;
using InvalidOperationException = System.InvalidOperationException;

namespace Zaldaren.ThreeSixty.App.View.AttachedProperties
{
	internal static class ProductItemButton
	{
		public static readonly DependencyProperty WidthFromProductActionTextProperty =
			DependencyProperty.RegisterAttached("WidthFromProductActionText", typeof(bool), typeof(ProductItemButton),
				new UIPropertyMetadata(false, PropertyChangedCallback));

		public static readonly DependencyProperty SwitchFocusToElementWhenNotVisibleProperty =
			DependencyProperty.RegisterAttached("SwitchFocusToElementWhenNotVisible", typeof(UIElement), typeof(ProductItemButton),
				new UIPropertyMetadata(null, SwitchFocusToElementWhenNotVisibleChangeCallback));

		public static bool GetWidthFromProductActionText(Control control)
		{
			return (bool)control.GetValue(WidthFromProductActionTextProperty);
		}

		public static void SetWidthFromProductActionText(Control control, bool value)
		{
			control.SetValue(WidthFromProductActionTextProperty, value);
		}

		public static UIElement GetSwitchFocusToElementWhenNotVisible(DependencyObject element)
		{
			return (UIElement)element.GetValue(SwitchFocusToElementWhenNotVisibleProperty);
		}

		public static void SetSwitchFocusToElementWhenNotVisible(DependencyObject element, UIElement value)
		{
			element.SetValue(SwitchFocusToElementWhenNotVisibleProperty, value);
		}

		private static void PropertyChangedCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs args)
		{
			var control = dependencyObject as Control;
			if (control == null)
				throw new InvalidOperationException(
					"WidthFromProductActionText attached property can only be attached to Control instances");

			// Turning the flag on defers sizing to the Loaded event, because the font properties
			// are read then. Turning it off only unsubscribes, so a width already set stays as it
			// is.
			if (args.Property.Equals(WidthFromProductActionTextProperty))
				if ((bool)args.NewValue)
					control.Loaded += ControlLoaded;
				else
					control.Loaded -= ControlLoaded;
		}

		private static void SwitchFocusToElementWhenNotVisibleChangeCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs args)
		{
			var buttonBase = dependencyObject as ButtonBase;
			if (buttonBase == null)
				throw new InvalidOperationException(
					"SwitchFocusToElementWhenNotVisible attached property can only be attached to a ButtonBase instance");

			// Like Popup, a single handler stays subscribed per button; it reads the current value.
			buttonBase.IsVisibleChanged -= ButtonIsVisibleChanged;
			buttonBase.IsVisibleChanged += ButtonIsVisibleChanged;
		}

		private static void ButtonIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs eventArgs)
		{
			var buttonBase = (ButtonBase)sender;
			var uiElement = GetSwitchFocusToElementWhenNotVisible(buttonBase);
			// Focus moves only when this button itself held focus as it became hidden; a hidden
			// button that was not focused leaves focus alone.
			if (uiElement != null && !buttonBase.IsVisible && buttonBase.IsFocused)
				FocusManager.SetFocusedElement(FocusManager.GetFocusScope(uiElement), uiElement);
		}

		private static void ControlLoaded(object sender, RoutedEventArgs e)
		{
			var control = sender as Control;
			if (control == null)
				return;

			// Every candidate text is measured with the control's current font family, style,
			// weight, stretch and size, and the largest width is kept, so the button fits
			// whichever text it shows.
			var maxWidth =
				ProductActionButtonText.All
					.Select(s => new FormattedText(s, CultureInfo.CurrentUICulture,
						FlowDirection.LeftToRight,
						new Typeface(control.FontFamily, control.FontStyle, control.FontWeight, control.FontStretch),
						control.FontSize, Brushes.Black).Width)
					.Max();
			// Example: the widest text measures 80 and the padding is 6 on each side, giving a
			// width of 80 + 6 + 6 + 2 = 94.
			control.Width = maxWidth + control.Padding.Left + control.Padding.Right + 2;
		}
	}
}
