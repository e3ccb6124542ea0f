/*
 * Describes one review stack item: its variants, the course it comes from with that course's
 * review status, and whether it may be published.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewStackItemResponseArgs
{
    public string Id { get; set; }

    public string Title { get; set; }

    public ReviewStackItemVariant[] Variants { get; set; }

    public ReviewStackItemSourceCourse SourceCourse { get; set; }

    public ReviewStackCanPublish CanPublish { get; set; }
}
