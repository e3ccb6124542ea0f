/*
 * Internal launcher that takes a font source, a project, a stage image and a parent window handle.
 */
using System;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

internal interface IMissingFontsFontReplaceDialogLauncher
{
	void Show(IFontSource fontSource,
		IProject project,
		ILayeredImage stage,
		IntPtr parentWindowHandle);
}
