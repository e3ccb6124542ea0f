namespace Zaldaren.Design.Publish
{
    /// <summary>How a publish ended, as the publish tracking records it.</summary>
    public enum PublishOutcome
    {
        Success,
        Cancelled,
        Failed
    }
}
