/*
 * Holds one variant of a review stack item as a mutable, serializable record: slug, title,
 * project, target locale, pending change count, link and review status.
 */
using System;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public record ReviewStackItemVariant
{
    public string Slug { get; set; }
    public string Title { get; set; }
    public string ProjectId { get; set; }
    public string TargetLocale { get; set; }
    public int PendingChangesCount { get; set; }
    public string Url { get; set; }
    public ReviewStackItemStatus ReviewStatus { get; set; }
}
