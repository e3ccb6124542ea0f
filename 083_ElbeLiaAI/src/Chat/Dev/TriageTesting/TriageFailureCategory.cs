using System.ComponentModel;

namespace ElbeLia.AI.Chat.Dev.TriageTesting;

/// <summary>
/// Why a triage sample fell short of its case's expectations, judged on a single sample. Each
/// named member carries a <see cref="DescriptionAttribute"/>, the sentence a breakdown shows
/// next to its count; <see cref="TriageTestingTabViewModel.Describe"/> falls back to the member
/// name without one.
/// </summary>
internal enum TriageFailureCategory
{
    /// <summary>The expected mode was picked, but not the expected agent.</summary>
    [Description("wrong agent")] WrongAgent,

    /// <summary>Rated very bad or good but the assistant claims it cannot do the job.</summary>
    [Description("said it can't")] CapabilityDenied,

    /// <summary>Rated very bad or good but the effect is missing even though the assistant claims to have done it.</summary>
    [Description("claimed an edit it didn't make")] ClaimedUnperformedEdit,
    /// <summary>
    /// The members from here on have no XML summary. Their Description is the text shown in the
    /// breakdown.
    /// </summary>
    [Description("handoff failure")] HandoffFailure,
    [Description("expected tool not called")] ExpectedToolMissing,
    [Description("forbidden tool called")] ForbiddenToolCalled,
    [Description("judge gave no verdict")] JudgeNoVerdict,
    [Description("error")] Error
}
