/*
 * Kind of captioned media: Unknown is 0, Audio 1 and Video 2.
 */
namespace Zaldaren.ClosedCaptions
{
    public enum MediaType
    {
        Unknown,
        Audio = 1,
        Video = 2
    }
}
