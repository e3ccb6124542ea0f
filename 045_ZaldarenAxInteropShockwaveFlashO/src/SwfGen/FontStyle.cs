/*
 * Style bits that can be combined: Bold | Italic gives 3, and Normal is zero.
 */
using System;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen
{
	[Flags]
	public enum FontStyle
	{
		Normal = 0x0,
		Bold = 0x1,
		Italic = 0x2
	}
}
