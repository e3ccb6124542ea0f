/*
 * Declares a history-tracked collection of paragraph shapes bound to one text box, which can be
 * cleared, given time layers and validated per language.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Translation;

namespace Zaldaren.Design.Shapes;

public interface IParagraphs : IHistoryCollectionBase<IParagraphShape>
{
    ITextBoxBase TextBox { get; set; }
    void AddTimeLayers();
    void ClearParagraphs();
    void Validate(IImageContext imageContext, ILanguage language);
}
