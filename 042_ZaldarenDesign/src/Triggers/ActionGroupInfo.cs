/*
 * Extension method that turns an ActionGroup value into display text, taking most strings from
 * design resources and some from stock resources.
 */
using System;
using Zaldaren.Resources;
using DesignResources = Zaldaren.Design.Properties.Resources;
using StockResourceStrings = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design.Triggers;

public static class ActionGroupInfo
{
    public static string GetDescription(this ActionGroup actionGroup)
    {
        // Any value outside the seven listed cases, such as an integer cast to ActionGroup, throws
        // ArgumentOutOfRangeException. InteractionsActions is looked up by string key at run time
        // instead of through a typed property.
        return actionGroup switch
        {
            ActionGroup.None => StockResourceStrings.None,
            ActionGroup.CommonActions => DesignResources.ActionGroupCommonActions,
            ActionGroup.MediaActions => DesignResources.ActionGroupMediaActions,
            ActionGroup.InteractionsActions => StockResources.GetString("ActionGroupInteractionsActions"),
            ActionGroup.ProjectActions => StockResourceStrings.ActionGroupProjectName,
            ActionGroup.MoreActions => DesignResources.ActionGroupMoreActions,
            ActionGroup.QuizActions => DesignResources.ActionGroupQuizActions,
            _ => throw new ArgumentOutOfRangeException(nameof(actionGroup))
        };
    }
}
