/*
 * Exposes one read-only string, Default, for a frame's color schemes.
 */
namespace Zaldaren.Design.Publish.Player;

public interface IPlayerFrameColorSchemesDef
{
    string Default { get; }
}
