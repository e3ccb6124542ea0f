/*
 * Label-specific font-size command; all behaviour comes from the base class.
 */
#nullable enable

using Zaldaren.Design.UI.Ribbon.Widgets;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Font;

public sealed class RibbonThreeSixtyDegreeMediaLabelFontSizeCommand:RibbonThreeSixtyDegreeMediaFontSizeCommand{}
