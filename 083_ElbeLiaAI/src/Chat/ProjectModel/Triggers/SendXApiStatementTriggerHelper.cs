/*
 * Updates the xAPI statement of a send-statement trigger from the model's verb and target fields.
 * Other actions drop their statement data, and a model with none of the four fields leaves the
 * trigger as it is. Existing data is reused, or created when absent, before the verb and then the
 * target are applied.
 */
using Action = Zaldaren.Design.Triggers.Action;
using Enums = Zaldaren.Enums;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

internal static class SendXApiStatementTriggerHelper
{
    internal static void Apply(ITriggerBase trigger, TriggerModel triggerModel, ProjectModelHelper projectModelHelper)
    {
        if (trigger.Data.Action != Action.SendXApiStatement)
        {
            trigger.Data.XApiStatementData = null;
            return;
        }

        if (triggerModel.XApiVerb == null
            && triggerModel.XApiTargetType == null
            && string.IsNullOrEmpty(triggerModel.XApiStatementTargetId)
            && string.IsNullOrEmpty(triggerModel.XApiCustomTarget))
        {
            return;
        }

        // Statement data is created only once at least one field is supplied, so an empty model
        // never adds it.
        trigger.Data.XApiStatementData ??= XApiStatementDataCreator.Create();

        var statementData = (XApiStatementData)trigger.Data.XApiStatementData;
        // Advanced statements are left untouched, including their verb and target.
        if (statementData.StatementType == Enums.XApiStatementType.Advanced)
            return;

        // The verb is stored even when the target below cannot be resolved.
        if (triggerModel.XApiVerb.HasValue)
            statementData.Verb = triggerModel.XApiVerb.Value;

        var priorTargetType = statementData.TargetType;
        // Without a target type in the model the current type is kept, so a new id alone retargets
        // a statement of the same kind.
        var targetType = triggerModel.XApiTargetType ?? statementData.TargetType;

        switch (targetType)
        {
            case XApiTargetType.Slide:
                // Slide and shape targets change only when the id resolves; an unknown id leaves
                // the previous target as it was.
                if (!string.IsNullOrEmpty(triggerModel.XApiStatementTargetId)
                    && projectModelHelper.TryGetRootSlideForXApiTarget(
                        triggerModel.XApiStatementTargetId,
                        out var targetSlide))
                {
                    statementData.TargetType = XApiTargetType.Slide;
                    statementData.TargetGuid = targetSlide.Guid;
                    statementData.CustomTarget = TriggerDefaults.XApiStatementData.CustomTarget;
                }
                break;

            // As with slides, an id that names no shape leaves the earlier target untouched.
            case XApiTargetType.Object:
                if (!string.IsNullOrEmpty(triggerModel.XApiStatementTargetId))
                {
                    var targetShape = projectModelHelper.GetShapeFromId(triggerModel.XApiStatementTargetId);
                    if (targetShape != null)
                    {
                        statementData.TargetType = XApiTargetType.Object;
                        statementData.TargetGuid = targetShape.Guid;
                        statementData.CustomTarget = TriggerDefaults.XApiStatementData.CustomTarget;
                    }
                }
                break;

            case XApiTargetType.Custom:
                if (!string.IsNullOrEmpty(triggerModel.XApiCustomTarget))
                {
                    statementData.TargetType = XApiTargetType.Custom;
                    statementData.CustomTarget = triggerModel.XApiCustomTarget;
                    // A fresh guid is made when switching to a custom target or when none exists;
                    // a target that is already custom and has a guid keeps it and changes only its
                    // text.
                    if (priorTargetType != XApiTargetType.Custom || statementData.TargetGuid == Guid.Empty)
                        statementData.TargetGuid = Guid.NewGuid();
                }
                break;
        }
    }
}
