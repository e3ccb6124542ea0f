/*
 * Delegate type for change notifications that carry a plain EventArgs.
 */
using System;

namespace Zaldaren.Windows.Forms
{
	public delegate void ChangedEventHandler(object sender, EventArgs e);
}
