/*
 * Moves keyboard focus to a chosen element when an internal Popup closes. Setting the attached
 * property subscribes one Closed handler on the popup. When the popup closes, that handler reads
 * the current target and, if one is set, makes it the focused element of the target's own focus
 * scope.
 */
using System;
using System.Windows;
using System.Windows.Input;
using InvalidOperationException = System.InvalidOperationException;
using InternalPopup = Zaldaren.ThreeSixty.App.View.Internal.Popup;

namespace Zaldaren.ThreeSixty.App.View.AttachedProperties
{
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

			// A single handler stays subscribed per popup; it reads the current value when Closed is raised.
			popup.Closed -= PopupClosed;
			popup.Closed += PopupClosed;
		}

		private static void PopupClosed(object sender, EventArgs eventArgs)
		{
			// The direct cast holds because the handler is only ever subscribed on InternalPopup
			// instances in the callback above.
			var popup = (InternalPopup)sender;
			var uiElement = GetSwitchFocusToElementWhenClosed(popup);
			// A null target leaves the handler subscribed but inert, and a popup that is open
			// again by the time the handler runs keeps focus where it is.
			if (uiElement != null && !popup.IsOpen)
				FocusManager.SetFocusedElement(FocusManager.GetFocusScope(uiElement), uiElement);
		}
	}
}
