/*
 * Reads the adjustment values of a shape's preset geometry into a list of floats, one per guide in
 * document order. Each "val" formula is parsed and passed with its position to ConvertValue, which
 * chooses the divisor from the preset type.
 */
using System;
using ElbeLia.Import.PowerPoint.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal sealed class AdjustmentsImport
    {
        public AdjustmentsImport(Shapelike shapelike)
        {
            // Values starts empty, so a shape without preset geometry or an adjust list still
            // exposes an empty list.
            Values = new List<float>();

            // Some shapes also have them directly
            if (shapelike.PresetGeometry?.AdjustValueList?.Elements<ShapeGuide>() is not { } formulas)
            {
                return;
            }

            ShapeTypeValues? presetGeometry = shapelike.PresetGeometry?.Preset.Nullable();

            // Convert into range
            var adjustments = new List<float>();

            foreach (ShapeGuide item in formulas)
            {
                // A guide whose formula is missing, lacks the "val " prefix or fails to parse is
                // logged and still added as 0, so later guides keep their index.
                float value = 0;

                if (item.Formula.Nullable() is not { } formula || !formula.StartsWith("val ", StringComparison.InvariantCultureIgnoreCase))
                {
                    PowerPointImportLog.AssertFail("Cannot get shape adjustment value");
                }
                else if (!float.TryParse(formula.Substring("val ".Length), out value))
                {
                    PowerPointImportLog.AssertFail("Cannot parse formula value");
                }

                // The index is the count added so far, so the first guide is index 0.
                float converted = ConvertValue(presetGeometry, adjustments.Count, value);

                adjustments.Add(converted);
            }

            Values = adjustments;
        }

        public List<float> Values { get; }

        /// <summary>
        /// Example: "val 5400000" on a Pie gives 90, while "val 50000" on any other preset gives
        /// 0.5. On a BlockArc only indexes 0 and 1 use 60000.
        /// </summary>
        private static float ConvertValue(ShapeTypeValues? presetGeometry, int index, float value)
        {
            if (presetGeometry is
                ShapeTypeValues.PieWedge or
                ShapeTypeValues.Pie or
                ShapeTypeValues.Chord or
                ShapeTypeValues.Arc)
            {
                return value / 60000f;
            }

            if (presetGeometry is ShapeTypeValues.BlockArc && index < 2)
            {
                return value / 60000f;
            }

            return value / 100000f;
        }
    }
}
