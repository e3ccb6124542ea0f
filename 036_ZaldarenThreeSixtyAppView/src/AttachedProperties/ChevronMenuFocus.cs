/*
 * Lets ChevronMenu controls show only while the user is working in their assigned container.
 * Setting the attached property records the menu and its container in a static dictionary and
 * subscribes to the container's mouse-move and keyboard-focus events. When either event fires,
 * every registered menu gets CanBeVisible set to whether its own container raised it. Clearing the
 * property or unloading the menu removes the entry and the container handlers, and a one-shot
 * Loaded handler re-registers the menu from the property value it still holds.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.App.View.Internal;

namespace Zaldaren.ThreeSixty.App.View.AttachedProperties
{
	internal static class ChevronMenuFocus
	{
		public static readonly DependencyProperty ExclusiveVisibilityContainerProperty =
			DependencyProperty.RegisterAttached("ExclusiveVisibilityContainer", typeof(Control), typeof(ChevronMenuFocus),
				new PropertyMetadata(null, PropertyChangedCallback));

		/// <summary>
		/// Static, so registrations are shared by every menu in the process; each menu maps to one
		/// container until the property is cleared or the menu unloads.
		/// </summary>
		private static readonly Dictionary<ChevronMenu, Control> ManagedMenus = new Dictionary<ChevronMenu, Control>();

		public static Control GetExclusiveVisibilityContainer(Control control)
		{
			return (Control)control.GetValue(ExclusiveVisibilityContainerProperty);
		}

		public static void SetExclusiveVisibilityContainer(Control control, Control value)
		{
			control.SetValue(ExclusiveVisibilityContainerProperty, value);
		}

		private static void PropertyChangedCallback(DependencyObject dependencyObject,
			DependencyPropertyChangedEventArgs args)
		{
			var menu = dependencyObject as ChevronMenu;
			if (menu == null)
				throw new System.InvalidOperationException(args.Property.Name +
				                                     " attached property can only be attached to ChevronMenu instances");

			if (args.Property.Equals(ExclusiveVisibilityContainerProperty))
			{
				var hitTestContainer = args.NewValue as Control;
				if (hitTestContainer != null)
					AddMenu(menu, hitTestContainer);
				else
					RemoveMenu(menu);
			}
		}

		private static void AddMenu(ChevronMenu menu, Control hitTestContainer)
		{
			// A menu already in the dictionary keeps its first container, and returning here stops
			// the container handlers from being subscribed a second time.
			if (hitTestContainer == null || ManagedMenus.ContainsKey(menu))
				return;

			hitTestContainer.MouseMove += HitTestContainerMouseMove;
			hitTestContainer.IsKeyboardFocusWithinChanged += HitTestContainerIsKeyboardFocusWithinChanged;
			ManagedMenus[menu] = hitTestContainer;
			menu.Unloaded += MenuUnloaded;
		}

		private static void RemoveMenu(ChevronMenu menu)
		{
			if (menu == null)
				return;

			menu.Unloaded -= MenuUnloaded;

			Control hitTestContainer;
			if (ManagedMenus.TryGetValue(menu, out hitTestContainer))
			{
				ManagedMenus.Remove(menu);
				if (hitTestContainer != null)
				{
					hitTestContainer.IsKeyboardFocusWithinChanged -= HitTestContainerIsKeyboardFocusWithinChanged;
					hitTestContainer.MouseMove -= HitTestContainerMouseMove;
				}
			}
		}

		private static void MenuUnloaded(object sender, RoutedEventArgs e)
		{
			var menu = sender as ChevronMenu;
			RemoveMenu(menu);
			if (menu != null)
			{
				// Removing before adding keeps a single Loaded subscription even if Unloaded fires
				// more than once before the menu loads again.
				menu.Loaded -= MenuLoaded;
				menu.Loaded += MenuLoaded;
			}
		}

		private static void MenuLoaded(object sender, RoutedEventArgs e)
		{
			var menu = sender as ChevronMenu;
			if (menu == null)
				return;

			menu.Loaded -= MenuLoaded;
			AddMenu(menu, menu.GetValue(ExclusiveVisibilityContainerProperty) as Control);
		}

		private static void HitTestContainerMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			UpdateChevronVisibilityBasedOnActiveContainer(sender as Control);
		}

		private static void HitTestContainerIsKeyboardFocusWithinChanged(object sender,
			DependencyPropertyChangedEventArgs e)
		{
			// Only focus entering the container counts; losing focus leaves the current visibility
			// unchanged.
			if (!(bool)e.NewValue)
				return;

			UpdateChevronVisibilityBasedOnActiveContainer(sender as Control);
		}

		private static void UpdateChevronVisibilityBasedOnActiveContainer(Control hitTestContainer)
		{
			if (hitTestContainer == null)
				return;

			// Example: menu A is registered with container C1 and menu B with C2; moving the mouse
			// over C1 sets A.CanBeVisible to true and B.CanBeVisible to false.
			foreach (var managedMenu in ManagedMenus)
				managedMenu.Key.CanBeVisible = managedMenu.Value.Equals(hitTestContainer);
		}
	}
}
