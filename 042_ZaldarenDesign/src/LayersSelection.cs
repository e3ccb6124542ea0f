/*
 * Where layers appear: stage, timeline, or both.
 */
namespace Zaldaren.Design;

public enum LayersSelection
{
    Stage,
    Timeline,
    Both
}
