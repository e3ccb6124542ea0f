/*
 * Immutable holder for an early access feature's display name, short and long descriptions, and
 * learn-more content id. Each value is stored exactly as passed in, with no null checks or
 * defaults.
 */
using Zaldaren.Configuration;
using Zaldaren;

namespace ElbeLia.StorylineLabs;

public sealed class EarlyAccessFeatureMetadata
{
    public EarlyAccessFeatureMetadata(string name, string shortDescription, string longDescription, InProductContentId learnMoreId)
    {
        Name = name;
        ShortDescription = shortDescription;
        LongDescription = longDescription;
        LearnMoreId = learnMoreId;
    }

    public string Name { get; }
    public string ShortDescription { get; }
    public string LongDescription { get; }
    public InProductContentId LearnMoreId { get; }
}
