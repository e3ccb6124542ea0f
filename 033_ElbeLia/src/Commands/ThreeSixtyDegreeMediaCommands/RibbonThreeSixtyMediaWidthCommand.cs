/*
 * Adds nothing to RibbonShapeWidthCommand; only this distinct command type is new.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonThreeSixtyMediaWidthCommand : RibbonShapeWidthCommand
{
}
