/*
 * Builds a pose record from an id, a default flag and four crop rectangles, giving it fresh random
 * storage names for the image and its thumbnail.
 */
using System;
using System.Drawing;
using Zaldaren.ContentLibrary.Core.Internal;
using Zaldaren.Drawing;
using ElbeLia.Shared;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal sealed class PhotographicCharacterPoseFactory : IPhotographicCharacterPoseFactory
{
    public IPhotographicCharacterPose Create(string poseId, bool isDefault, Rectangle torso, Rectangle headshot,
        Rectangle torsoThumbnail, Rectangle headshotThumbnail)
    {
        return new PhotographicCharacterPose
        {
            Id = poseId,
            IsDefault = isDefault,
            Path = GenerateNewId(),
            ThumbnailPath = GenerateNewId(),
            Torso = torso,
            Headshot = headshot,
            TorsoThumbnail = torsoThumbnail,
            HeadshotThumbnail = headshotThumbnail
        };
    }


    private static string GenerateNewId()
    {
        // The "N" format gives 32 hex digits without hyphens, and each call makes a new GUID, so
        // Path and ThumbnailPath get different values.
        return Guid.NewGuid().ToString("N");
    }
}
