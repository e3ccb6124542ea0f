/*
 * Contract pairing Copy and Paste with CanCopy and CanPaste flags; Paste takes a PasteFormatting
 * choice.
 */
namespace Zaldaren.Design;

public interface ICopyPaste
{
    #region properties
    bool CanCopy { get; }
    bool CanPaste { get; }
    #endregion

    #region methods
    void Copy();

    void Paste(Zaldaren.Model.PasteFormatting pasteFormatting);
    #endregion
}
