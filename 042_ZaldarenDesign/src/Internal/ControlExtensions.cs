/*
 * Looks up a named control anywhere below a container, searching all nested children.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Design.Internal;

internal static class ControlExtensions
{
	/// <summary>
	/// Returns the first match cast to TControl, or null when nothing matches or that match has
	/// another type.
	/// </summary>
	internal static TControl? FindControl<TControl>(this ScrollableControl control, string name)
		where TControl : class
		=> control.Controls.Find(name, true).FirstOrDefault() as TControl;

	/// <summary>
	/// Throws ArgumentException instead of returning null.
	/// </summary>
	internal static TControl GetControl<TControl>(this ScrollableControl control, string name)
		where TControl : class
		=> control.FindControl<TControl>(name) ?? throw new ArgumentException(nameof(name));
}
