/*
 * Pair of callbacks for gaining and losing focus.
 */
namespace Zaldaren.Design;

public interface IFocus
{
    #region methods
    void OnGotFocus();

    void OnLostFocus();
    #endregion
}
