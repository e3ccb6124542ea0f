/*
 * Callback for a pasted slide, with a flag telling whether the paste is an import.
 */
namespace Zaldaren.Design;

public interface INotifySlidePasted
{
    #region methods
    void OnSlidePasted(bool isImport);
    #endregion
}
