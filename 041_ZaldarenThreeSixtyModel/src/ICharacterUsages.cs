/*
 * Usage tracking over character configurations that also reports when a character meta was last
 * used.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface ICharacterUsages : IUsages<ICharacterConfiguration>
    {
        DateTimeOffset GetLastUsed(ICharacterMeta characterMeta);
    }
}
