/*
 * Exposes a read-write starting teeter direction, implemented by TeeterEmphasisAnimation over its
 * property bag.
 */
using Zaldaren.DataModel.Animations.Emphasis;

namespace Zaldaren.Design.Animations;

public interface IShapeTeeterAnimation
{
    TeeterDirection TeeterDirection { get; set; }
}
