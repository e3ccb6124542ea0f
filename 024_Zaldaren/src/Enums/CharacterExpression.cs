/*
 * Lists the expressions a character can show, each tagged with an attribute naming the same-named
 * CharacterPose as its partner pose.
 */
namespace Zaldaren.Enums;

public enum CharacterExpression {
    /// <summary>
    /// Neutral is fixed at zero, so a default or unset value reads as Neutral; the rest count up in
    /// order, making Angry 11.
    /// </summary>
    [CharacterPartnerPose(CharacterPose.Neutral)]
    Neutral = 0,
    [CharacterPartnerPose(CharacterPose.Happy)]
    Happy,
    [CharacterPartnerPose(CharacterPose.Talking)]
    Talking,
    [CharacterPartnerPose(CharacterPose.Thinking)]
    Thinking,
    [CharacterPartnerPose(CharacterPose.Surprised)]
    Surprised,
    [CharacterPartnerPose(CharacterPose.Asking)]
    Asking,
    [CharacterPartnerPose(CharacterPose.Disappointed)]
    Disappointed,
    [CharacterPartnerPose(CharacterPose.Stressed)]
    Stressed,
    [CharacterPartnerPose(CharacterPose.Worried)]
    Worried,
    [CharacterPartnerPose(CharacterPose.Confused)]
    Confused,
    [CharacterPartnerPose(CharacterPose.Alarmed)]
    Alarmed,
    [CharacterPartnerPose(CharacterPose.Angry)]
    Angry,
}
