/*
 * Text that find and replace acts on: plain text, a state string, a history target, validity,
 * selection, and replacement from a text document.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text;

namespace Zaldaren.Design.FindReplace
{
    public interface IFindReplaceTextTarget
    {
        string DocumentState { get; }
        IHistoryData HistoryTarget { get; }
        string PlainText { get; }
        bool Valid { get; }
        bool Select();
        void SetText(ITextDocument document);
    }
}
