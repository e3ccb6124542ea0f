/*
 * Provides content metadata as a bwMeta object for a given language, plus a thumbnail image.
 */
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Translation;
using System.Drawing;

namespace Zaldaren.Player;

public interface IPlayerContentMeta
{
    bwMeta GetMetaObject(IPlayerService service, ILanguage language);

    Image GetThumbnail();
}
