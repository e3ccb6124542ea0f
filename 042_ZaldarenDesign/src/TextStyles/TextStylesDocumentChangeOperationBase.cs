/*
 * Shared text-rewriting step for style operations that change stored document text, such as
 * deletion or renaming. The base class hands each matching text box to ProcessTextBox, which
 * applies the subclass's ProcessDocumentState to the main text and to its translated versions.
 * Marker shapes are handled through their title and description, and multi-text-object shapes
 * through each text object. Any other text box is handled through its text and, in multi-language
 * projects, its localized texts.
 */
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;
using Zaldaren.Media;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Undo;

namespace Zaldaren.Design.TextStyles;

internal abstract class TextStylesDocumentChangeOperationBase : TextStylesOperationBase
{
    /// <summary>
    /// Returns the rewritten document state; it is only called with text that DocumentStateHelper
    /// recognizes as a document.
    /// </summary>
    protected abstract string ProcessDocumentState(string documentState);

    protected TextStylesDocumentChangeOperationBase(ITextStyle textStyle, IUndoGroup undoGroup) : base(textStyle, undoGroup)
    {
    }

    protected override void ProcessTextBox(ITextBoxBase textBox)
    {
        // Plain text, null, or anything not recognized as a document passes through unchanged, so
        // only serialized documents are rewritten.
        string ProcessText(string? text)
        {
            if (DocumentStateHelper.IsDocument(text))
            {
                return ProcessDocumentState(text);
            }
            return text;
        }
        if (textBox is IMarkerShape markerShape)
        {
            markerShape.Title = ProcessText(markerShape.Title);
            markerShape.Description = ProcessText(markerShape.Description);
            // Translations are written back with a null source checksum, and only languages for
            // which the marker has a title or description are touched.
            foreach (ILanguage translatedLanguage in ((IProjectBase)ProjectProvider.Current).Languages.TranslatedLanguages)
            {
                if (markerShape.HasTitleForLanguage(translatedLanguage))
                {
                    string title = ProcessText(markerShape.GetTitleForLanguage(translatedLanguage));
                    markerShape.SetTitleForLanguage(translatedLanguage, title, sourceCheckSum: null);
                }
                if (markerShape.HasDescriptionForLanguage(translatedLanguage))
                {
                    string description = ProcessText(markerShape.GetDescriptionForLanguage(translatedLanguage));
                    markerShape.SetDescriptionForLanguage(translatedLanguage, description, sourceCheckSum: null);
                }
            }
        }
        else if (textBox is IMultiTextObjectShape multiTextObjectShape)
        {
            foreach (ITextObject textObject in multiTextObjectShape.TextObjects)
            {
                textObject.Text = ProcessText(textObject.Text);
                foreach (ILanguage language in ((IProjectBase)ProjectProvider.Current).Languages.TranslatedLanguages.Where(textObject.HasTextForLanguage))
                {
                    string translatedText = ProcessText(textObject.GetTextForLanguage(language));
                    textObject.SetTextForLanguage(language, translatedText, sourceCheckSum: null);
                }
            }
        }
        else
        {
            textBox.Text = ProcessText(textBox.Text);
            // Unlike the marker and multi-text branches, localized text here is processed only
            // when the project is multi-language.
            if (((IProjectBase)ProjectProvider.Current).IsMultiLanguageProject)
            {
                foreach (ILanguage language in ((IProjectBase)ProjectProvider.Current).Languages.TranslatedLanguages.Where(((IShape)textBox).HasTextForLanguage))
                {
                    string translatedText = ProcessText(textBox.GetLocalizedTextForLanguage(language));
                    textBox.SetLocalizedTextForLanguage(language, translatedText, sourceChecksum: null);
                }
            }
        }
    }
}
