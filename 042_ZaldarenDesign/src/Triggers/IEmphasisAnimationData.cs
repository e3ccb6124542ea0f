/*
 * Identifies an emphasis animation by the GUID of its shape and the GUID of the animation itself.
 */
using System;

namespace Zaldaren.Design.Triggers;

public interface IEmphasisAnimationData
{
    Guid ShapeGuid { get; set; }

    Guid EmphasisAnimationGuid { get; set; }
}
