/*
 * Bundles one review round: the edit, before image, after images, instruction, round number,
 * optional plan.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;

internal sealed record ImageAreaReviewRequest(
    ImageAreaEditRequest Edit,
    string BeforeDataUri,
    IReadOnlyList<string> AfterDataUris,
    string Instruction,
    int Round,
    ImageAreaEditPlan? Plan = null
);
