namespace Zaldaren.ThreeSixty.Model
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// US and EU keep their upper-case spelling to match the API names.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Names match API")]
    public enum SubscriptionRegion
    {
        Unknown,
        US,
        EU,
        Global,
        NotSelected,
        Cn
    }
}
