/*
 * Identifies the course a stack item comes from by slug, project and url, and nests that course's
 * review status.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewStackItemSourceCourse
{
    public string Slug { get; set; }

    public string Title { get; set; }

    public string ProjectId { get; set; }

    public string Url { get; set; }

    public ReviewStackItemStatus ReviewStatus { get; set; }
}
