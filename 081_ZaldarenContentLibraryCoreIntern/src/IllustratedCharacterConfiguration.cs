/*
 * Identifies an illustrated character by its id plus expression, pose and perspective, with a hash
 * code built from all four values.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class IllustratedCharacterConfiguration : CharacterConfiguration, IIllustratedCharacterConfiguration
    {
        private readonly IllustratedCharacterExpression expression;
        private readonly IllustratedCharacterPose pose;
        private readonly IllustratedCharacterPerspective perspective;

        public override CharacterType CharacterType => CharacterType.Illustrated;
        public IllustratedCharacterExpression Expression => expression;
        public IllustratedCharacterPose Pose => pose;
        public IllustratedCharacterPerspective Perspective => perspective;

        public IllustratedCharacterConfiguration(string characterId, IllustratedCharacterExpression expression, IllustratedCharacterPose pose, IllustratedCharacterPerspective perspective) : base(characterId)
        {
            this.expression = expression;
            this.pose = pose;
            this.perspective = perspective;
        }

        /// <summary>
        /// Each step multiplies by 397 and xors in the next value, and a null id contributes 0. For
        /// example, with an id hash of 0, expression 1, pose 2 and perspective 3: 0^1=1, then
        /// 397^2=399, then 158403^3=158400. In the default unchecked context, the multiplications
        /// wrap on overflow.
        /// </summary>
        public override int GetHashCode()
            => ((((CharacterId != null ? CharacterId.GetHashCode() : 0) * 397) ^ (int)expression) * 397 ^ (int)pose) * 397 ^ (int)perspective;

    }
}
