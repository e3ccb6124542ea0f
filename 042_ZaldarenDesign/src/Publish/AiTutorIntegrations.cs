/*
 * Builds the strings the AI Tutor integration needs from a project and an AiLearnerCourseApiKey: a
 * key id, the learner token, and the bundle URL. BundleUrlOverride is process-wide static state
 * that replaces the key's own URL for every caller.
 */
using System.Text;

using Zaldaren.ThreeSixty.Model.AI;

using Newtonsoft.Json;
using System;

namespace Zaldaren.Design.Publish;

// encodes the user_token as base64(JSON({ keyId, courseId, userId }))
public static class AiTutorIntegrations
{
    public static string MintEndpointOverride { get; set; }
    public static string BundleUrlOverride { get; set; }

    public static string KeyId(Guid projectGuid, string courseId)
    {
        // The D format writes the GUID as hyphenated hex groups without braces.
        return $"sl_{projectGuid:D}_{courseId}";
    }

    public static string Encode(AiLearnerCourseApiKey apiKey, string authorUserId)
    {
        var payload = new
        {
            keyId = apiKey.Key,
            courseId = apiKey.SubscriptionId,
            userId = "learner_" + authorUserId,
        };
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload)));
    }

    public static string BundleUrl(AiLearnerCourseApiKey apiKey)
    {
        // A whitespace-only override counts as unset, and a set one is trimmed before use.
        if (!string.IsNullOrWhiteSpace(BundleUrlOverride))
        {
            return BundleUrlOverride.Trim();
        }
        return apiKey.BundleUrl;
    }
}
