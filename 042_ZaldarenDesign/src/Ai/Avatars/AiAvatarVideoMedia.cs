/*
 * Holds a generated video's URL and thumbnail; the copy constructor copies both strings directly.
 */
using System;

namespace Zaldaren.Design.Ai.Avatars;

[Serializable]
public sealed class AiAvatarVideoMedia : IAiAvatarVideoMedia
{
    public string Url { get; set; }

    public string Thumbnail { get; set; }

    public AiAvatarVideoMedia()
    {
    }

    public AiAvatarVideoMedia(AiAvatarVideoMedia other, CopyOptions copyOptions)
    {
        Url = other.Url;
        Thumbnail = other.Thumbnail;
    }
}
