using System;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

/// <summary>
/// Creates the parts of a new package: each part gets its own id and its own entry name in the
/// package, as the content library's parts metadata lists them.
/// </summary>
internal sealed class IllustratedCharacterPartFactory : IIllustratedCharacterPartFactory
{
    public IIllustratedCharacterHead Create(IllustratedCharacterExpression expression, IllustratedCharacterPerspective perspective)
    {
        return new IllustratedCharacterHead
        {
            Type = IllustratedCharacterPartType.Head,
            Id = GenerateNewId(),
            Path = GenerateNewId(),
            Expression = expression,
            Perspective = perspective
        };
    }

    public IIllustratedCharacterBody Create(IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective)
    {
        return new IllustratedCharacterBody
        {
            Type = IllustratedCharacterPartType.Body,
            Id = GenerateNewId(),
            Path = GenerateNewId(),
            Pose = pose,
            Perspective = perspective
        };
    }

    private static string GenerateNewId()
    {
        return Guid.NewGuid().ToString("N");
    }
}
