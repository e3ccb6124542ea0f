/*
 * Label-specific font-name command with behaviour identical to its base.
 */
#nullable enable

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;

public sealed class RibbonThreeSixtyDegreeMediaLabelFontNameCommand:RibbonThreeSixtyDegreeMediaFontNameCommand{}
