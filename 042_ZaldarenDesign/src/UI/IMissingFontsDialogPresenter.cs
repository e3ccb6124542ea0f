using System.Collections.Generic;

namespace Zaldaren.Design.UI;

/// <summary>
/// The dialog is shown only when there is at least one name.
/// </summary>
public interface IMissingFontsDialogPresenter
{
	/// <summary>
	/// Presents the missing fonts dialog when <paramref name="missingFontNames"/> contains one or more names.
	/// Does nothing and returns false when the list is empty.
	/// </summary>
	/// <param name="missingFontNames">Fonts referenced by the project that are not installed on the system.</param>
	/// <returns><c>true</c> if the dialog was shown; <c>false</c> if there were no missing fonts to report.</returns>
	bool Show(IEnumerable<string> missingFontNames);
}
