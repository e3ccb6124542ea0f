/*
 * Tracks the running modal menu loops on a static stack, so that any widget can reach the
 * innermost one through ActiveLooper. RunModalMenuLoop pushes a looper, runs it to completion and
 * pops it, then decides what happens to the widget the user picked.
 */
namespace Zaldaren.Ribbon.Items.Menuing
{
	using System.Collections;
	using System.Drawing;

	using Zaldaren.Ribbon.Items.Specialized;

	/* NOTE: menu code is under just a little modification,
	 * primarily following the model of ToolStripManager
	 * in comparison to MenuLooper.
	 */
	internal class MenuLoopController
	{
		private static Stack menuLoopStack = new Stack();
		private static MenuActivationMethod activationMethod = MenuActivationMethod.Immediate;

		private MenuLoopController()
		{
		}

		public static WidgetBase RunModalMenuLoop(Popup popup, System.Windows.Forms.Control control, bool keyboard, Point justifyPosition, bool justifyPositionSpecified, bool suppressResultPassthrough, MenuItem subMenu = null)
		{
			WidgetBase result;

			try
			{
				using (MenuLooper mlp = new MenuLooper(popup, control, keyboard, justifyPosition, justifyPositionSpecified, subMenu))
				{
					mlp.Manager = popup.FindManager();
					// Pushed before running, so items inside the loop see this looper as
					// ActiveLooper. The finally block pops it even when the loop throws.
					menuLoopStack.Push(mlp);
					result = mlp.RunModalMenuLoop();
				}
			}
			finally
			{
				menuLoopStack.Pop();
			}

			// After the pop, ActiveLooper is the enclosing loop, if any. In that case the pick is
			// handed to it as a command with QuickHide set. A top-level pick activates at once, or
			// is queued through BeginInvoke on the control.
			if (result != null)
			{
				if (suppressResultPassthrough)
				{
					result.ActivateDirect(new ActivateEventArgs(false));
				}
				else if (ActiveLooper != null)
				{
					ActiveLooper.QuickHide = true;
					ActiveLooper.PickupCommand = new MenuCommand(result);
				}
				else
				{
					if (activationMethod == MenuActivationMethod.Immediate)
					{
						ActivateMenuItem(result);
					}
					else
					{
						control.BeginInvoke(new ActivateMenuItemDelegate(ActivateMenuItem), new object[] { result });
					}
				}
			}

			return result;
		}

		public static bool WidgetShouldDismissMenu(WidgetBase widget)
		{
			// Returns false for glyph buttons, buttons with an integral drop-down, combo boxes and
			// control containers. Any other widget dismisses the menu.
			if (!(widget is GlyphButton)
				&& (!(widget is Button) || ((Button)widget).DropDownStyle != DropDownStyle.Integral)
				&& !(widget is ComboBox)
				&& !(widget is ControlContainerBase))
			{

				return true;
			}
			return false;
		}

		#region Activation Helpers

		private delegate void ActivateMenuItemDelegate(WidgetBase item);

		private static void ActivateMenuItem(WidgetBase item)
		{
			item.PerformActivate();
		}

		#endregion

		#region Accessors

		public static MenuLooper ActiveLooper
		{
			get
			{
				// Null when no loop runs; otherwise the most recently pushed, innermost looper.
				return (menuLoopStack.Count == 0) ? null : menuLoopStack.Peek() as MenuLooper;
			}
		}

		public static MenuActivationMethod ActivationMethod
		{
			get
			{
				return activationMethod;
			}
			set
			{
				activationMethod = value;
			}
		}

		#endregion
	}
}
