/*
 * Defines the MessagePack data shapes for two payloads. The subscription response nests Data, then
 * GetSubscription, then Features, and gives each feature its own status and term fields. The
 * user-permissions response maps names to string arrays. Every type uses property names as its
 * wire keys, so renaming a property changes the serialized format.
 */
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

[MessagePackObject(true)]
public sealed record OrcaGetSubscriptionResponse
{
    public GetSubscriptionData Data { get; init; }

    [MessagePackObject(true)]
    public sealed record GetSubscriptionData
    {
        public GetSubscription GetSubscription { get; init; }
    }

    [MessagePackObject(true)]
    public sealed record GetSubscription
    {
        public string Id { get; init; }
        public string Plan { get; init; }
        /// <summary>
        /// This is typed as object, so it holds whatever runtime type the deserializer produces,
        /// and callers must check that type before use.
        /// </summary>
        public object Start_Date { get; init; }
        public object End_Date { get; init; }
        public Features Features { get; init; }
    }

    [MessagePackObject(true)]
    public sealed record Features
    {
        public AiAssistant Ai_Assistant { get; init; }
        public Localization Localization { get; init; }
    }

    [MessagePackObject(true)]
    public sealed record AiAssistant
    {
        public string Status { get; init; }
        public string Subscription_Status { get; init; }
        public object Term_Start { get; init; }
        public object Term_End { get; init; }
        public bool Trial_Enabled { get; init; }
    }

    [MessagePackObject(true)]
    public sealed record Localization
    {
        public string Status { get; init; }
        public string Plan { get; init; }
        public string Billing_Model { get; init; }
        public int Credit_Limit { get; init; }
        public object Term_Start { get; init; }
        public object Term_End { get; init; }
    }
}

[MessagePackObject(true)]
public sealed class OrcaGetUserPermissionsResponse
{
    public string Aid { get; set; }

    /// <summary>
    /// Each key maps to an array of permission strings, and the dictionary stays null if the
    /// payload omits it.
    /// </summary>
    public Dictionary<string, string[]> Subscription_Permissions { get; set; }
}
