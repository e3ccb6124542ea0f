using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText.LanguageStrings;
using Zaldaren.Design.Triggers;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

/// <summary>
/// Builds the text of a text box for the HTML5 player, one language at a time.
/// </summary>
internal static class TextBoxHtml5Export
{
    /// <summary>
    /// The box's text in the language: with html, its display text with the variables wrapped for
    /// the player, laid out at the text data's width as HTML5 text; without, the plain text only.
    /// </summary>
    public static Html5LanguageHtml5String GetTextBoxHtml5(IPlayerService service, TextBoxBase textBox, bwTextData textData,
        string thisPath, bwVectorShape vectorShape, ILanguage language, List<VariableInfo> visibleVariableInfo, bool html)
    {
        if (!html)
        {
            return new Html5LanguageHtml5String(LanguageStringValueHelper.FromValueString(textBox.GetPlainTextForLanguage(language) ?? string.Empty));
        }

        var displayText = textBox.GetDisplayTextForLanguage(language);
        TextBox.WrapVariableText(visibleVariableInfo, ref displayText, service, vectorShape, thisPath);

        return new Html5LanguageHtml5String(textBox.GetTextForPublish(service, displayText, textData.LinkId,
            Math.Abs(textData.Width), textBox.DocumentScaleFactor).AsLanguageStringValue);
    }
}
