/*
 * Carries the shape and emphasis animation that an emphasis trigger action points at, as strings,
 * either filled from an existing trigger's data or set through init.
 */
using Zaldaren;
using System.ComponentModel;
using Zaldaren.Design.Triggers.EmphasisAnimation;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Data for emphasis animation trigger actions.
/// </summary>
internal sealed class EmphasisAnimationDataModel
{
    [Description("The id of the shape to emphasize")]
    public string ShapeId { get; init; }

    [Description("The Id of the emphasis animation being targeted. ONLY use a known emphasis animation Id from context or a tool call reponse")]
    public string EmphasisAnimationId { get; init; }

    public EmphasisAnimationDataModel() { }

    /// <summary>
    /// The shape id is the shape guid's unique key, while the animation id is the plain guid text,
    /// so the two ids come in different forms.
    /// </summary>
    public EmphasisAnimationDataModel(Zaldaren.Design.Triggers.IEmphasisAnimationData emphasisAnimationData)
    {
        ShapeId = emphasisAnimationData.ShapeGuid.GetUniqueKey();
        EmphasisAnimationId = emphasisAnimationData.EmphasisAnimationGuid.ToString();
    }
}
