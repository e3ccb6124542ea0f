using System;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    /// <summary>
    /// Marks a parameter that must not be empty (a contract note for readers and analyzers).
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
    internal sealed class NotEmptyAttribute : Attribute
    {
    }
}
