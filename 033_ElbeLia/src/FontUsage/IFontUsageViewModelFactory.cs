/*
 * Declares creating a font usage view model from a dialog request.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI;
using Zaldaren.Undo;

namespace ElbeLia.FontUsage;

internal interface IFontUsageViewModelFactory
{
    FontUsageViewModel Create(FontReplaceDialogRequest request);
}
