using System.Collections.Generic;
using System.Linq;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Hands out the parts of a delivery folder: the part for an expression or pose and perspective,
/// with the path of the .svg file it was read from, so the parts can be rendered before packaging.
/// </summary>
internal sealed class RawIllustratedCharacterPartFactory : IIllustratedCharacterPartFactory
{
    private readonly IRawIllustratedCharacterParts rawParts;

    public RawIllustratedCharacterPartFactory(IRawIllustratedCharacterParts rawParts)
    {
        this.rawParts = rawParts;
    }

    /// <summary>
    /// Throws InvalidOperationException when the delivery holds no head for the pair.
    /// </summary>
    public IIllustratedCharacterHead Create(IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective)
    {
        var (filePath, head) = Find(rawParts.Heads, head => head.Expression == expression && head.Perspective == perspective);
        return new IllustratedCharacterHead
        {
            Type = IllustratedCharacterPartType.Head,
            Id = head.Id,
            Path = filePath,
            Expression = head.Expression,
            Perspective = head.Perspective,
            Flipped = head.Flipped
        };
    }

    public IIllustratedCharacterBody Create(IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective)
    {
        var (filePath, body) = Find(rawParts.Bodies, body => body.Pose == pose && body.Perspective == perspective);
        return new IllustratedCharacterBody
        {
            Type = IllustratedCharacterPartType.Body,
            Id = body.Id,
            Path = filePath,
            Pose = body.Pose,
            Perspective = body.Perspective,
            Flipped = body.Flipped
        };
    }

    private static (string filePath, T part) Find<T>(IDictionary<string, IEnumerable<T>> parts, System.Func<T, bool> predicate)
    {
        return parts.SelectMany(pair => pair.Value.Select(part => (pair.Key, part))).First(pair => predicate(pair.part));
    }
}
