/*
 * Builds a photographic character pose from an id, a default flag and four rectangles: torso,
 * headshot and a thumbnail of each.
 */
using System.Drawing;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

public interface IPhotographicCharacterPoseFactory
{
    IPhotographicCharacterPose Create(
        string poseId,
        bool isDefault,
        Rectangle torso,
        Rectangle headshot,
        Rectangle torsoThumbnail,
        Rectangle headshotThumbnail);
}
