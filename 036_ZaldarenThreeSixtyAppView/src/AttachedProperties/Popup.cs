using System;
using System.Windows;
using System.Windows.Input;
using InvalidOperationException = System.InvalidOperationException;
using InternalPopup = Zaldaren.ThreeSixty.App.View.Internal.Popup;

namespace Zaldaren.ThreeSixty.App.View.AttachedProperties
{
	/// <summary>
	/// Named after the WPF control but attaches only to the internal Popup type.
	/// </summary>
	internal static class Popup
	{
		public static readonly DependencyProperty SwitchFocusToElementWhenClosedProperty =
			DependencyProperty.RegisterAttached("SwitchFocusToElementWhenClosed", typeof(UIElement), typeof(Popup),
				new PropertyMetadata(null, SwitchFocusToElementWhenClosedChangeCallback));

		public static UIElement GetSwitchFocusToElementWhenClosed(DependencyObject element)
		{
			return (UIElement)element.GetValue(SwitchFocusToElementWhenClosedProperty);
		}

		public static void SetSwitchFocusToElementWhenClosed(DependencyObject element, UIElement value)
		{
			element.SetValue(SwitchFocusToElementWhenClosedProperty, value);
		}

		private static void SwitchFocusToElementWhenClosedChangeCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs args)
		{
			var popup = dependencyObject as InternalPopup;
			if (popup == null)
				throw new InvalidOperationException(
					"SwitchFocusToElementWhenNotVisible attached property can only be attached to a Popup instance");

			// A handler is added on every change of the value and none is ever removed, so each
			// past value keeps a subscription; each handler reads the value captured with its own
			// change.
			popup.Closed += (sender, eventArgs) =>
			{
				var uiElement = (UIElement)args.NewValue;
				// Skips the focus move if the popup was reopened before Closed was handled.
				if (!popup.IsOpen)
					FocusManager.SetFocusedElement(FocusManager.GetFocusScope(uiElement), uiElement);
			};
		}
	}
}
