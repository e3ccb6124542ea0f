/*
 * Holds the current illustrated choice: character id, expression, an optional pose and
 * perspective, with defaults of neutral expression and front perspective. The configuration is
 * built on demand and cached until a setter clears the cache. While no pose has been chosen
 * explicitly, the pose follows the expression's partner pose.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using System.Windows.Forms;
    using ThreeSixty.Model;

    internal sealed class IllustratedCharacterSelection : CharacterSelection, IIllustratedCharacterSelection
    {
        /// <summary>
        /// Each setter that changes a value nulls this, so the next read of Configuration rebuilds
        /// it.
        /// </summary>
        private ICharacterConfiguration cachedConfiguration;
        private IllustratedCharacterExpression expression;
        /// <summary>
        /// Null means no pose chosen yet; EffectivePose then derives one from the expression.
        /// </summary>
        private IllustratedCharacterPose? pose;
        private IllustratedCharacterPerspective perspective;
        private readonly ICharacterConfigurationFactory characterConfigurationFactory;

        public override ICharacterConfiguration Configuration
        {
            get
            {
                // A character id, held in the base class, must be set before the configuration can
                // be read.
                if (string.IsNullOrEmpty(characterId))
                {
                    throw new System.InvalidOperationException("Configuration property cannot be queried before setting character!");    
                }
                return cachedConfiguration ?? (cachedConfiguration = characterConfigurationFactory.CreateIllustrated(characterId, Expression, EffectivePose, Perspective));
            }
        }

        private IllustratedCharacterExpression Expression => expression;

        /// <summary>
        /// For example, while pose is null, SetExpression changes the effective pose as well,
        /// because the partner is taken from the new expression.
        /// </summary>
        private IllustratedCharacterPose EffectivePose => pose ?? expression.GetPartner();

        private IllustratedCharacterPerspective Perspective => perspective;

        public IllustratedCharacterSelection(ICharacterConfigurationFactory characterConfigurationFactory)
        {
            this.characterConfigurationFactory = characterConfigurationFactory;
            this.expression = IllustratedCharacterExpression.Neutral;
            this.perspective = IllustratedCharacterPerspective.Front;
        }

        public void SetCharacter(string newCharacterId)
        {
            // Expression, pose and perspective are kept when the character changes.
            cachedConfiguration = null;
            characterId = newCharacterId;
        }

        public void SetExpression(IllustratedCharacterExpression newExpression)
        {
            cachedConfiguration = null;
            expression = newExpression;
        }

        public void SetPose(IllustratedCharacterPose newPose)
        {
            // If no pose was chosen and the requested pose equals the current partner pose, pose
            // stays null, so it keeps following later expression changes. Once a different pose is
            // set, it stays fixed.
            if (pose == null && EffectivePose.Equals(newPose))
            {
                return;
            }

            cachedConfiguration = null;
            pose = newPose;
        }

        public void SetPerspective(IllustratedCharacterPerspective newPerspective)
        {
            cachedConfiguration = null;
            perspective = newPerspective;
        }
    }
}
