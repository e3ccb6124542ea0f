/*
 * Holds an API key with its enabled flag, subscription identifier and bundle location.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AI;

[MessagePackObject(true)]
public sealed class AiLearnerCourseApiKey
{
    public string Key { get; set; }
    public bool Enabled { get; set; }
    public string SubscriptionId { get; set; }

    public string BundleUrl { get; set; }
}
