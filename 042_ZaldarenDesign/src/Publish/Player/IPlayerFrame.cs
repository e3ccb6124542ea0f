/*
 * A player frame with its default frame, name, margins, preview, controls and an Invalidate call.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerFrame : IAssetUser
{
    string DefaultFrame { get; }
    string Name { get; }
    IMargins Margins { get; }
    IPlayerPreview Preview { get; }
    IPlayerControls Controls { get; }
    void Invalidate();
}
