using Zaldaren.ThreeSixty.Model;
using System;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    public sealed class IllustratedCharacterBody : IllustratedCharacterPart, IIllustratedCharacterBody
    {
        public IllustratedCharacterPose Pose { get; set; }

        /// <summary>
        /// Flipping is allowed once and only from the Left perspective, as for heads; the copy gets a new id
        /// but shares the same file path.
        /// </summary>
        public override IIllustratedCharacterPart Flip()
        {
            if (Flipped) throw new InvalidOperationException();
            if (Perspective != IllustratedCharacterPerspective.Left) throw new InvalidOperationException();
            return new IllustratedCharacterBody { Type = IllustratedCharacterPartType.Body, Id = Guid.NewGuid().ToString("N"), Path = Path, Pose = Pose, Perspective = Perspective.Flip(), Flipped = true };
        }
    }
}
