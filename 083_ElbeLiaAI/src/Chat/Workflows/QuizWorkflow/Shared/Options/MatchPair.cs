/*
 * Holds the left and right items of one pairing, copied field by field after the base copy carries
 * over the Id.
 */
using Zaldaren;
namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;

internal class MatchPair : Option
{
    public string LeftItem { get; set; }
    public string RightItem { get; set; }

    public MatchPair()
    {
    }

    public MatchPair(MatchPair other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        LeftItem = other.LeftItem;
        RightItem = other.RightItem;
    }
}
