using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Commands;

namespace Zaldaren.Design.UI;

/// <summary>
/// Shows the missing fonts dialog over the main window, when there is a name to show.
/// </summary>
public sealed class MissingFontsDialogPresenter : IMissingFontsDialogPresenter
{
	public bool Show(IEnumerable<string> missingFontNames)
	{
		List<string> names = missingFontNames.ToList();
		if (names.Count == 0)
		{
			return false;
		}

		using var dialog = new MissingFontDialog(names);
		dialog.ShowDialog(Command.MainForm);
		return true;
	}
}
