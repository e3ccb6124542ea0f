/*
 * Holds a chosen photographic character and its pose, and builds the matching configuration lazily
 * through the factory. The result is cached until SetPose swaps the pose.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
    using ThreeSixty.Model;
    internal sealed class PhotographicCharacterSelection : CharacterSelection, IPhotographicCharacterSelection
    {
        private readonly ICharacterConfigurationFactory characterConfigurationFactory;

        private string poseId;
        private ICharacterConfiguration cachedConfiguration;

        /// <summary>
        /// Built on first read from the base characterId and the current poseId. Later reads return
        /// the same instance until SetPose clears it.
        /// </summary>
        public override ICharacterConfiguration Configuration => cachedConfiguration ??= characterConfigurationFactory.CreatePhotographic(characterId, poseId);

        public PhotographicCharacterSelection(
            string characterId,
            string poseId,
            ICharacterConfigurationFactory characterConfigurationFactory)
            : base(characterId)
        {
            this.poseId = poseId;
            this.characterConfigurationFactory = characterConfigurationFactory;
        }

        public void SetPose(string newPoseId)
        {
            cachedConfiguration = null;
            poseId = newPoseId;
        }
    }
}
