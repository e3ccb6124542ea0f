/*
 * Lets a word bank list be told that an item's text changed.
 */
namespace Zaldaren.Design.Shapes.Controls
{
    public interface IWordBankList
    {
        void NotifyItemTextChanged();
    }
}
