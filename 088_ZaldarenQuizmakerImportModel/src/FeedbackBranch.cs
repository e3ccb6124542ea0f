/*
 * Records which kind of branch feedback takes, from PublishBranchType, and the GUID of the branch
 * target.
 */
using System;
namespace Zaldaren.QuizmakerImport.Model;

[Serializable]
public sealed class FeedbackBranch : ImportBase
{
    public FeedbackBranch(object feedbackBranch)
    {
        this.Type = GetProperty<int>(feedbackBranch, "PublishBranchType");
        this.BranchGuid = GetProperty<System.Guid>(feedbackBranch, "BranchGuid");
    }

    public System.Guid BranchGuid { get; private set; }
    public int Type { get; private set; }
}
