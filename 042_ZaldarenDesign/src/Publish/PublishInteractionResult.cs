namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// The answer given to a publish warning.
    /// </summary>
    public readonly record struct PublishInteractionResult(PublishInteractionOutcome Outcome, bool SuppressFuturePrompts = false);
}
