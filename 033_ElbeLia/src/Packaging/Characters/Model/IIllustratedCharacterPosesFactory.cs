/*
 * Yields expression, pose and perspective triples for two pose sets: package thumbnails and review
 * poses.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model;

internal interface IIllustratedCharacterPosesFactory
{
    /// <summary>
    /// Each tuple keeps that order, so Item1 is the expression, Item2 the pose and Item3 the
    /// perspective.
    /// </summary>
    IEnumerable<Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective>> CreatePackageThumbnailPoses();

    IEnumerable<Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective>> CreateReviewPoses();
}
