/*
 * Lists twelve facial expressions, each tagged with a CharacterPartnerPose attribute that names
 * the CharacterPose member of the same name.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum CharacterExpression
    {
        /// <summary>
        /// Values 0 to 11 match CharacterPose one to one, so a cast gives the same result today;
        /// only the attribute keeps the link by name if either enum is renumbered.
        /// </summary>
        [CharacterPartnerPose(CharacterPose.Neutral)]
        Neutral = 0,
        [CharacterPartnerPose(CharacterPose.Happy)]
        Happy = 1,
        [CharacterPartnerPose(CharacterPose.Talking)]
        Talking = 2,
        [CharacterPartnerPose(CharacterPose.Thinking)]
        Thinking = 3,
        [CharacterPartnerPose(CharacterPose.Surprised)]
        Surprised = 4,
        [CharacterPartnerPose(CharacterPose.Asking)]
        Asking = 5,
        [CharacterPartnerPose(CharacterPose.Disappointed)]
        Disappointed = 6,
        [CharacterPartnerPose(CharacterPose.Stressed)]
        Stressed = 7,
        [CharacterPartnerPose(CharacterPose.Worried)]
        Worried = 8,
        [CharacterPartnerPose(CharacterPose.Confused)]
        Confused = 9,
        [CharacterPartnerPose(CharacterPose.Alarmed)]
        Alarmed = 10,
        [CharacterPartnerPose(CharacterPose.Angry)]
        Angry = 11,
    }
}
