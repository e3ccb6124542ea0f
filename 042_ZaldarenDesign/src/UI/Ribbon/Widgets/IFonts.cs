/*
 * Font contracts for ribbon widgets. A Major, Minor or Other category enum is paired with a name
 * editor that reads font names, with or without a suggested name, and sets or replaces them, and
 * with a size editor that updates the size. Each editor decides whether an inline edit is needed
 * for a value and reacts to the Return key.
 */
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets
{
    public enum RibbonFontItemType
    {
        Major,
        Minor,
        Other
    }

    public interface IFontNameEditor
    {
        string GetFontName();
        string GetFontName(string suggestedFontName);
        void SetFontName(string newFontName);
        void ReplaceFonts(string newFontName);
        bool CheckIfNeedInlineEdit(string newFontName);
       bool OnReturnKeyDown();
    }

    public interface IFontSizeEditor
    {
        void UpdateFontSize(float fontSize);
        bool CheckIfNeedInlineEdit(float fontSize);
        void OnReturnKeyDown(float fontSize);
    }
}
