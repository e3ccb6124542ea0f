/*
 * Describes a photographic character pose: its id, image and thumbnail paths, default flag, and
 * headshot and torso rectangles for the image and for its thumbnail.
 */
using Zaldaren.ThreeSixty.Model;
using System;
using System.Drawing;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    public sealed class PhotographicCharacterPose : IPhotographicCharacterPose, IEquatable<IPhotographicCharacterPose>
    {
        public string Id { get; set; }
        public string Path { get; set; }
        public bool IsDefault { get; set; }
        public string ThumbnailPath { get; set; }

        public Rectangle Headshot { get; set; }
        public Rectangle Torso { get; set; }
        public Rectangle HeadshotThumbnail { get; set; }
        public Rectangle TorsoThumbnail { get; set; }
        public override bool Equals(object obj)
        {
            return Equals(obj as IPhotographicCharacterPose);
        }

        public bool Equals(IPhotographicCharacterPose other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality rests on Id alone, compared ordinally; paths, flags and rectangles are
            // ignored, and two poses with null Id are equal.
            return string.Equals(Id, other.Id, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            // A null Id hashes to 0, consistent with null Ids comparing equal.
            return Id?.GetHashCode() ?? 0;
        }
    }
}
