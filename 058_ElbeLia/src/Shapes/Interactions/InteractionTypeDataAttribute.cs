/*
 * Describes interaction types for the user interface. An attribute placed on InteractionType enum
 * members carries a subtype such as Interaction or Survey, a tab image name and a command name.
 * Static helpers read that attribute back by reflection. Each reflection helper finds the enum
 * field whose name matches the value, uses the first InteractionTypeDataAttribute on it, and falls
 * back to a default when there is none. Descriptions and tab names come from switch tables over
 * the shared resources instead, and the attribute's own Description and TabName always return
 * empty strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Shared;

namespace ElbeLia.Shapes.Interactions;

/// <summary>
/// Written on an enum member as [InteractionTypeData(subType, imageName, commandName)], since C#
/// drops the Attribute suffix, and read only through reflection in InteractionTypeDataValues.
/// </summary>
public sealed class InteractionTypeDataAttribute : Attribute
{
    /// <summary>
    /// The single constructor assigns all three fields, so these initial values (Interaction and an
    /// empty string) are always overwritten.
    /// </summary>
    readonly InteractionSubType subType = InteractionSubType.Interaction;
    readonly string tabImageName = string.Empty;
    readonly string commandName;

    public InteractionTypeDataAttribute(InteractionSubType subType, string tabImageName, string commandName)
    {
        this.subType = subType;
        this.tabImageName = tabImageName;
        this.commandName = commandName;
    }

    public InteractionSubType SubType => subType;

    /// <summary>
    /// Always empty, like TabName below; the localized text comes from
    /// InteractionTypeDataValues.Description and TabName instead.
    /// </summary>
    public string Description => string.Empty;

    public string TabName => string.Empty;

    public string TabImageName => tabImageName;

    public string CommandName => commandName;
}

/// <summary>
/// Every member is static. Callers pass an InteractionType value and get the data tied to that enum
/// member, either from its attribute or from resource tables.
/// </summary>
public sealed class InteractionTypeDataValues
{
    public static bool IsSurvey(InteractionType type)
    {
        // Enum members are public static fields of the enum type, so the member's name from
        // ToString finds its FieldInfo. Passing false skips inherited attributes, and only the
        // first attribute is used.
        var fieldInfo = type.GetType().GetField(type.ToString());
        var attributes = (InteractionTypeDataAttribute[])
            fieldInfo.GetCustomAttributes(typeof(InteractionTypeDataAttribute), false);
        // Members without the attribute count as not being surveys.
        if (attributes.Length == 0)
            return false;
        return attributes[0].SubType == InteractionSubType.Survey;
    }

    public static InteractionSubType GetInteractionSubType(InteractionType type)
    {
        var fieldInfo = type.GetType().GetField(type.ToString());
        var attributes = (InteractionTypeDataAttribute[])
            fieldInfo.GetCustomAttributes(typeof(InteractionTypeDataAttribute), false);
        // Members without the attribute default to Interaction, the same value as the attribute's
        // field default.
        if (attributes.Length == 0)
            return InteractionSubType.Interaction;
        return attributes[0].SubType;
    }

    public static string Description(InteractionType type)
    {
        // Example: InteractionType.Essay gives the InteractionTypeEssayDescription resource. Any
        // member not listed here gives an empty string instead of throwing, unlike the numeric
        // type helpers.
        return type switch
        {
            InteractionType.TrueFalse => Shared.Properties.Resources.InteractionTypeTrueFalseDescription,
            InteractionType.MultiResponse => Shared.Properties.Resources.InteractionTypeMultiResponseDescription,
            InteractionType.MultiChoice => Shared.Properties.Resources.InteractionTypeMultiChoiceDescription,
            InteractionType.FillInTheBlank => Shared.Properties.Resources.InteractionTypeFillInTheBlankDescription,
            InteractionType.WordBank => Shared.Properties.Resources.InteractionTypeWordBankDescription,
            InteractionType.MatchingDragDrop => Shared.Properties.Resources.InteractionTypeMatchingDragDropDescription,
            InteractionType.MatchingDropDown => Shared.Properties.Resources.InteractionTypeMatchingDropDownDescription,
            InteractionType.SequenceDragDrop => Shared.Properties.Resources.InteractionTypeSequenceDragDropDescription,
            InteractionType.SequenceDropDown => Shared.Properties.Resources.InteractionTypeSequenceDropDownDescription,
            InteractionType.Numeric => Shared.Properties.Resources.InteractionTypeNumericDescription,
            InteractionType.HotSpot => Shared.Properties.Resources.InteractionTypeHotSpotDescription,
            InteractionType.FreeFormDragDrop => Shared.Properties.Resources.InteractionTypeFreeFormDragDropDescription,
            InteractionType.FreeFormPickOne => Shared.Properties.Resources.InteractionTypeFreeFormPickOneDescription,
            InteractionType.FreeFormPickMany => Shared.Properties.Resources.InteractionTypeFreeFormPickManyDescription,
            InteractionType.FreeFormTextEntry => Shared.Properties.Resources.InteractionTypeFreeFormTextEntryDescription,
            InteractionType.FreeFormHotspot => Shared.Properties.Resources.InteractionTypeFreeFormHotspotDescription,
            InteractionType.FreeFormShortcutKey => Shared.Properties.Resources.InteractionTypeFreeFormShortcutKeyDescription,
            InteractionType.LikertScale => Shared.Properties.Resources.InteractionTypeLikertScaleDescription,
            InteractionType.PickOne => Shared.Properties.Resources.InteractionTypePickOneDescription,
            InteractionType.PickMany => Shared.Properties.Resources.InteractionTypePickManyDescription,
            InteractionType.WhichWord => Shared.Properties.Resources.InteractionTypeWhichWordDescription,
            InteractionType.ShortAnswer => Shared.Properties.Resources.InteractionTypeShortAnswerDescription,
            InteractionType.Essay => Shared.Properties.Resources.InteractionTypeEssayDescription,
            InteractionType.RankingDragDrop => Shared.Properties.Resources.InteractionTypeRankingDragDropDescription,
            InteractionType.RankingDropDown => Shared.Properties.Resources.InteractionTypeRankingDropDownDescription,
            InteractionType.HowMany => Shared.Properties.Resources.InteractionTypeHowManyDescription,
            InteractionType.Tabs => Shared.Properties.Resources.InteractionTypeTabsDescription,
            InteractionType.LabeledGraphic => Shared.Properties.Resources.InteractionTypeLabeledGraphicDescription,
            InteractionType.Results => Shared.Properties.Resources.InteractionTypeResultsDescription,
            _ => string.Empty
        };
    }

    public static string TabName(InteractionType type)
    {
        // Lists the same members as Description but reads the TabName resources; unlisted members
        // also give an empty string.
        return type switch
        {
            InteractionType.TrueFalse => Shared.Properties.Resources.InteractionTypeTrueFalseTabName,
            InteractionType.MultiResponse => Shared.Properties.Resources.InteractionTypeMultiResponseTabName,
            InteractionType.MultiChoice => Shared.Properties.Resources.InteractionTypeMultiChoiceTabName,
            InteractionType.FillInTheBlank => Shared.Properties.Resources.InteractionTypeFillInTheBlankTabName,
            InteractionType.WordBank => Shared.Properties.Resources.InteractionTypeWordBankTabName,
            InteractionType.MatchingDragDrop => Shared.Properties.Resources.InteractionTypeMatchingDragDropTabName,
            InteractionType.MatchingDropDown => Shared.Properties.Resources.InteractionTypeMatchingDropDownTabName,
            InteractionType.SequenceDragDrop => Shared.Properties.Resources.InteractionTypeSequenceDragDropTabName,
            InteractionType.SequenceDropDown => Shared.Properties.Resources.InteractionTypeSequenceDropDownTabName,
            InteractionType.Numeric => Shared.Properties.Resources.InteractionTypeNumericTabName,
            InteractionType.HotSpot => Shared.Properties.Resources.InteractionTypeHotSpotTabName,
            InteractionType.FreeFormDragDrop => Shared.Properties.Resources.InteractionTypeFreeFormDragDropTabName,
            InteractionType.FreeFormPickOne => Shared.Properties.Resources.InteractionTypeFreeFormPickOneTabName,
            InteractionType.FreeFormPickMany => Shared.Properties.Resources.InteractionTypeFreeFormPickManyTabName,
            InteractionType.FreeFormTextEntry => Shared.Properties.Resources.InteractionTypeFreeFormTextEntryTabName,
            InteractionType.FreeFormHotspot => Shared.Properties.Resources.InteractionTypeFreeFormHotspotTabName,
            InteractionType.FreeFormShortcutKey => Shared.Properties.Resources.InteractionTypeFreeFormShortcutKeyTabName,
            InteractionType.LikertScale => Shared.Properties.Resources.InteractionTypeLikertScaleTabName,
            InteractionType.PickOne => Shared.Properties.Resources.InteractionTypePickOneTabName,
            InteractionType.PickMany => Shared.Properties.Resources.InteractionTypePickManyTabName,
            InteractionType.WhichWord => Shared.Properties.Resources.InteractionTypeWhichWordTabName,
            InteractionType.ShortAnswer => Shared.Properties.Resources.InteractionTypeShortAnswerTabName,
            InteractionType.Essay => Shared.Properties.Resources.InteractionTypeEssayTabName,
            InteractionType.RankingDragDrop => Shared.Properties.Resources.InteractionTypeRankingDragDropTabName,
            InteractionType.RankingDropDown => Shared.Properties.Resources.InteractionTypeRankingDropDownTabName,
            InteractionType.HowMany => Shared.Properties.Resources.InteractionTypeHowManyTabName,
            InteractionType.Tabs => Shared.Properties.Resources.InteractionTypeTabsTabName,
            InteractionType.LabeledGraphic => Shared.Properties.Resources.InteractionTypeLabeledGraphicTabName,
            InteractionType.Results => Shared.Properties.Resources.InteractionTypeResultsTabName,
            _ => string.Empty
        };
    }

    /// <summary>
    /// Returns an Image although its name suggests a name: it builds a key from the attribute's
    /// TabImageName and returns whatever SR.GetTempImage gives for it. Example: with tab image name
    /// "X", a member whose subtype is Survey uses "NewSurveyInteraction.X", and any other subtype
    /// uses "NewGradedInteraction.X". Members without the attribute return null.
    /// </summary>
    public static Image TabImageName(InteractionType type)
    {
        var fieldInfo = type.GetType().GetField(type.ToString());
        var attributes = (InteractionTypeDataAttribute[])
            fieldInfo.GetCustomAttributes(typeof(InteractionTypeDataAttribute), false);
        if (attributes.Length == 0)
            return null;
        // IsSurvey repeats the same reflection lookup and reads the same first attribute, so the
        // folder choice matches the subtype checked above.
        if (IsSurvey(type))
            return SR.GetTempImage("NewSurveyInteraction." + attributes[0].TabImageName);
        return SR.GetTempImage("NewGradedInteraction." + attributes[0].TabImageName);
    }

    public static string CommandName(InteractionType type)
    {
        // Returns the command name exactly as given to the attribute's constructor, which can be
        // null if null was passed. Members without the attribute give an empty string.
        var fieldInfo = type.GetType().GetField(type.ToString());
        var attributes = (InteractionTypeDataAttribute[])
            fieldInfo.GetCustomAttributes(typeof(InteractionTypeDataAttribute), false);
        if (attributes.Length == 0)
            return string.Empty;
        return attributes[0].CommandName;
    }
}
