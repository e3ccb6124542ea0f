/*
 * An online video's source type, embed code and URI, title, description, keywords, size, duration,
 * frame rate, and restriction flag with reason. GetThumbnail takes a preferred Size and returns an
 * IOnlineVideoThumbnail.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Model;

public interface IOnlineVideo
{
    VideoSourceType SourceType { get; }

    string EmbedCode { get; }

    string Title { get; }

    string Description { get; }

    IList<string> Keywords { get; }

    Size Dimensions { get; }

    TimeSpan Duration { get; }

    int FrameRate { get; }

    bool Restricted { get; }

    string RestrictedReason { get; }

    Uri EmbedUri { get; }

    IOnlineVideoThumbnail GetThumbnail(Size preferredSize);
}
