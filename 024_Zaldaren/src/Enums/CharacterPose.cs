/*
 * Character poses numbered explicitly from 0 to 33, so the numbers hold even if members are
 * reordered.
 */
namespace Zaldaren.Enums;

public enum CharacterPose
{
    Neutral = 0,
    Happy = 1,
    Talking = 2,
    Thinking = 3,
    Surprised = 4,
    Asking = 5,
    Disappointed = 6,
    Stressed = 7,
    Worried = 8,
    Confused = 9,
    Alarmed = 10,
    Angry = 11,
    /// <summary>
    /// Pointer1 to Pointer5 take 12 to 16 and are separate from the single Pointing pose at 18.
    /// </summary>
    Pointer1 = 12,
    Pointer2 = 13,
    Pointer3 = 14,
    Pointer4 = 15,
    Pointer5 = 16,
    Gesturing = 17,
    Pointing = 18,
    ThumbsUp = 19,
    ThumbsDown = 20,
    HoldingBriefcase = 21,
    HoldingFolder = 22,
    HoldingPapers = 23,
    HoldingSign = 24,
    HoldingPoster = 25,
    Handshake = 26,
    TablePhone = 27,
    TableArmsCrossed = 28,
    TableComputer = 29,
    TableComputerPhone = 30,
    TableHeadset = 31,
    TableHeadsetComputer = 32,
    Wheelchair = 33,
}
