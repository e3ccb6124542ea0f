using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Packaging.Characters.Model
{
    /// <summary>
    /// Creates a list of character poses to use when packaging.
    /// </summary>
    internal sealed class IllustratedCharacterPosesFactory : IIllustratedCharacterPosesFactory
    {
        /// <summary>
        /// Only this expression and the perspective below feed the thumbnail cross product, so each
        /// thumbnail pose appears at most once per rendered-supporting pose.
        /// </summary>
        private const IllustratedCharacterExpression Expression = IllustratedCharacterExpression.Neutral;
        private const IllustratedCharacterPerspective Perspective = IllustratedCharacterPerspective.Front;

        /// <summary>
        /// Creates all thumbnail poses that should be generated during packaging.
        /// All fullcrop, facecrop, and headcrop poses with the Neutral expression and Front perspective, 
        /// as well as the Talking pose facing left (hero).
        /// </summary>
        /// <returns>A collection of Tuples of Expression, Pose, and Perspective.</returns>
        public IEnumerable<Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective>> CreatePackageThumbnailPoses()
        {
            List<IllustratedCharacterExpression> expressions = new List<IllustratedCharacterExpression> {Expression};

            // Every pose value is taken, so a new pose added to the enum joins the thumbnails
            // automatically if it supports rendering in Front.
            List<IllustratedCharacterPose> poses = Enum.GetValues(typeof (IllustratedCharacterPose)).Cast<IllustratedCharacterPose>().ToList();

            List<IllustratedCharacterPerspective> perspectives = new List<IllustratedCharacterPerspective>
            {
                Perspective
            };

            // The cross product is filtered by SupportsRendered on both expression and pose; a
            // pose that only supports native output in Front is dropped here.
            var posesList = expressions.SelectMany(expression => poses, (expression, pose) => new {expression, pose}).SelectMany(pair => perspectives, (pair, perspective) => new {pair, perspective}).Where(item => item.pair.expression.SupportsRendered(item.perspective) && item.pair.pose.SupportsRendered(item.perspective)).Select(item => Tuple.Create(item.pair.expression, item.pair.pose, item.perspective)).ToList();

            // Added after the filter, so this left-facing hero pose is always included even though
            // the filtered list only holds Front entries.
            posesList.Add( Tuple.Create(
                IllustratedCharacterExpression.Neutral,
                IllustratedCharacterPose.Talking,
                IllustratedCharacterPerspective.Left));

            return posesList;
        }

        /// <summary>
        /// Creates all review poses that should be generated during packaging.
        /// All Rendered poses.
        /// </summary>
        /// <returns>A collection of Tuples of Expression, Pose, and Perspective.</returns>
        public IEnumerable<Tuple<IllustratedCharacterExpression, IllustratedCharacterPose, IllustratedCharacterPerspective>> CreateReviewPoses()
        {
            // Every expression, pose and perspective is crossed, so with E, P and V enum values up
            // to E*P*V tuples are checked; for example 3*10*2 gives 60 candidates before
            // filtering.
            var posesList = Enum.GetValues(typeof(IllustratedCharacterExpression)).Cast<IllustratedCharacterExpression>()
                                .SelectMany(expression => Enum.GetValues(typeof(IllustratedCharacterPose)).Cast<IllustratedCharacterPose>(), (expression, pose) => new { expression, pose })
                                .SelectMany(pair => Enum.GetValues(typeof(IllustratedCharacterPerspective)).Cast<IllustratedCharacterPerspective>(), (pair, perspective) => new { pair, perspective })
                                .Where(item => item.pair.expression.SupportsRendered(item.perspective) && item.pair.pose.SupportsNative(item.perspective))
                                .Select(item => Tuple.Create(item.pair.expression, item.pair.pose, item.perspective))
                                .ToList();
            
            return posesList;
        }
    }
}
