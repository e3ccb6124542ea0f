/*
 * Defines an illustrated head with an expression, plus Flip. Flip builds a new head sharing the
 * path and expression, with a fresh 32-hex-digit id, the flipped perspective and Flipped set.
 */
using System;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    public sealed class IllustratedCharacterHead : IllustratedCharacterPart, IIllustratedCharacterHead
    {
        public IllustratedCharacterExpression Expression { get; set; }

        public override IIllustratedCharacterPart Flip()
        {
            // Only an unflipped Left head may be flipped; anything else throws
            // InvalidOperationException. Because the copy has Flipped set, it cannot be flipped
            // again.
            if (Flipped)
            {
                throw new InvalidOperationException();
            }

            if (Perspective != IllustratedCharacterPerspective.Left)
            {
                throw new InvalidOperationException();
            }

            return new IllustratedCharacterHead {
                Type = IllustratedCharacterPartType.Head,
                Id = Guid.NewGuid().ToString("N"),
                Path = Path,
                Expression = Expression,
                Perspective = Perspective.Flip(),
                Flipped = true
            };
        }
    }
}
