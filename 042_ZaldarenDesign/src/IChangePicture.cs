/*
 * Lets a picture be replaced or reset. CanChange, CanReset and CanLocalize report what is allowed,
 * and LoadFromReplacementImageInfo and Reset act on the picture.
 */
using Zaldaren.Design.Commands;
namespace Zaldaren.Design;

public interface IChangePicture
{
    bool CanChange { get; }

    bool CanReset { get; }

    IAsset Asset { get; }

    bool CanLocalize { get; }

    void LoadFromReplacementImageInfo(IReplacementImageInfo replacementImageInfo);

    void Reset();
}
