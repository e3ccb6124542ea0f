/*
 * Pairs a line spacing rule with a float spacing value in one immutable record.
 */
using Zaldaren.Enums;

using DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text;

internal record LineSpacingImport(LineSpacingRule LineSpacingRule, float SpaceWithin);
