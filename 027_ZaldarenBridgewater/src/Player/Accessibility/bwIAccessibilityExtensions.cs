/*
 * Extension methods that set an accessibility object's type or default action, but only when that
 * object also implements the matching interface.
 */
using System.Windows;
using System.Windows.Interop;

namespace Zaldaren.Bridgewater.Player.Accessibility
{
	public static class bwIAccessibilityExtensions
	{
		public static void AssignAccType(this bwIAccessibility accObj, eAccType accType)
		{
			// An object without bwIAccType is skipped silently, so the call does nothing rather
			// than throwing.
			var accTypeObj = accObj as bwIAccType;
			if (accTypeObj == null)
				return;

			accTypeObj.AccType = accType;
		}

		public static void AssignDefaultAction(this bwIAccessibility accObj, string defaultAction)
		{
			// The same pattern applies here: only objects implementing bwIDefaultAction receive
			// the default action string.
			var actionObj = accObj as bwIDefaultAction;
			if (actionObj == null)
				return;

			actionObj.DefaultAction = defaultAction;
		}
	}
}
