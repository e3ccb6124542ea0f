/*
 * Declares a text box base whose SWF cache can be cleared.
 */
namespace Zaldaren.Design.Shapes;

public interface ISwfBaseShape : ITextBoxBase
{
    void ClearSwfCache();
}
