/*
 * Text editor whose current selection can be replaced with given text.
 */
namespace Zaldaren.Design;

public interface IFindTextEditor
{
    #region methods
    void ReplaceSelection(string replaceWith);
    #endregion
}
