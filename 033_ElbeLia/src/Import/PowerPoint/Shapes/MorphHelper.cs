/*
 * Pairs shapes on a previous slide with shapes on the current slide. Both slides' shapes are first
 * put into buckets keyed by type, and only buckets present on both sides are compared. Within a
 * bucket, every previous/current pair gets the distance between their top-left corners. A series
 * of greedy passes then each accept the nearest pairs that satisfy a condition, removing matched
 * shapes from the bucket lists so later passes only see leftovers. Shapes still unmatched after
 * the last pass are left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using ElbeLia.Import.PowerPoint.OpenXml;

namespace ElbeLia.Import.PowerPoint.Shapes
{
    internal static class MorphHelper
    {
        /// <summary>
        /// Pairs come back in the order they were accepted: by current bucket in dictionary order,
        /// then by pass, then by ascending distance. The caller's lists are not modified, since the
        /// buckets hold fresh copies made by ToList.
        /// </summary>
        public static List<(IShape PrevShape, IShape CurShape)> MatchShapes(List<IShape> prevSlideShapes, List<IShape> curSlideShapes)
        {
            var prevGroups = GroupShapes(prevSlideShapes);
            var curGroups = GroupShapes(curSlideShapes);

            var matchedPairs = new List<(IShape PrevShape, IShape CurShape)>();

            foreach (var curGroup in curGroups)
            {
                // Buckets found only on the previous slide are never visited, and buckets found
                // only on the current slide are skipped here, so their shapes stay unpaired.
                if (!prevGroups.TryGetValue(curGroup.Key, out var prevGroupShapes))
                {
                    // No matching group in previous slide
                    continue;
                }

                var curShapes = curGroup.Value;
                var prevShapes = prevGroupShapes;

                // Step 1: Calculate distances between all pairs of shapes
                var distances = CalculateDistances(prevShapes, curShapes);

                // Step 2: Apply conditions in priority order
                if (curGroup.Key == Zaldaren.Design.Properties.Resources.SvgDefaultTypeName)
                {
                    // Shapes in the SVG bucket pair only when their names match exactly, and no
                    // distance fallback runs, so differently named SVGs remain unmatched.
                    MatchByCondition(
                        distances,
                        prevShapes,
                        curShapes,
                        matchedPairs,
                        (prevShape, curShape) => prevShape.Name == curShape.Name);
                }
                else
                {
                    // Passes run from strictest to loosest, and a shape taken by an earlier pass
                    // is excluded from all later ones. So two pictures from the same source file
                    // pair up even if a nearer picture only shares their fill colour.
                    MatchByCondition(
                        distances,
                        prevShapes,
                        curShapes,
                        matchedPairs,
                        (prevShape, curShape) => prevShape is Zaldaren.Design.Shapes.Picture && curShape is Zaldaren.Design.Shapes.Picture && prevShape.Asset.OriginalFilename == curShape.Asset.OriginalFilename);

                    // Match by InternalPlainText if shapes have non-empty values
                    MatchByCondition(
                        distances,
                        prevShapes,
                        curShapes,
                        matchedPairs,
                        (prevShape, curShape) => !string.IsNullOrWhiteSpace(prevShape.InternalPlainText)
                                                 && !string.IsNullOrWhiteSpace(curShape.InternalPlainText)
                                                 && prevShape.InternalPlainText == curShape.InternalPlainText);

                    // Match by fill color
                    MatchByCondition(
                        distances,
                        prevShapes,
                        curShapes,
                        matchedPairs,
                        (prevShape, curShape) => ColorHelper(prevShape.Appearance.SolidFill.Color) == ColorHelper(curShape.Appearance.SolidFill.Color));

                    // Match by border color
                    MatchByCondition(
                        distances,
                        prevShapes,
                        curShapes,
                        matchedPairs,
                        (prevShape, curShape) => ColorHelper(prevShape.Appearance.SolidLine.Color) == ColorHelper(curShape.Appearance.SolidLine.Color));

                    // Fallback: Minimum distances
                    MatchByDistance(distances, prevShapes, curShapes, matchedPairs);
                }
            }

            return matchedPairs;
        }

        private static Dictionary<string, List<IShape>> GroupShapes(IEnumerable<IShape> shapes)
        {
            // The key is the type name, suffixed with "+Text" when the shape is not a text box and
            // has any text; whitespace-only text counts, since only empty text is tested. So a
            // text-bearing shape of type T never shares a bucket with an empty one of type T,
            // while text boxes group together either way.
            return shapes.GroupBy(shape => shape.TypeNameWithoutId != Zaldaren.Design.Properties.Resources.TextBox && !string.IsNullOrEmpty(shape.InternalPlainText)
                       ? shape.TypeNameWithoutId + "+Text"
                       : shape.TypeNameWithoutId)
                   .ToDictionary(g => g.Key, g => g.ToList());
        }

        private static List<(IShape PrevShape, IShape CurShape, double Distance)> CalculateDistances(
            List<IShape> prevShapes,
            List<IShape> curShapes)
        {
            var distances = new List<(IShape PrevShape, IShape CurShape, double Distance)>();

            foreach (var prevShape in prevShapes)
            {
                foreach (var curShape in curShapes)
                {
                    // Every combination is measured, so buckets of m and n shapes yield m × n
                    // entries. Only top-left corners are compared, so size changes do not affect
                    // the distance.
                    var distance = prevShape.Location.TopLeft().Distance(curShape.Location.TopLeft());
                    distances.Add((prevShape, curShape, distance));
                }
            }

            return distances;
        }

        private static void MatchByCondition(
            List<(IShape PrevShape, IShape CurShape, double Distance)> distances,
            List<IShape> prevShapes,
            List<IShape> curShapes,
            List<(IShape PrevShape, IShape CurShape)> matchedPairs,
            Func<IShape, IShape, bool> condition)
        {
            // The Contains filters drop pairs whose shapes an earlier pass already consumed.
            var sortedDistances = distances
                                  .Where(pair => condition(pair.PrevShape, pair.CurShape) && prevShapes.Contains(pair.PrevShape) && curShapes.Contains(pair.CurShape))
                                  .OrderBy(pair => pair.Distance)
                                  .ToList();

            foreach (var pair in sortedDistances)
            {
                // Rechecked because a nearer pair in this same pass may already have taken one of
                // the shapes. With A–X 3, B–X 4 and B–Y 6, the loop accepts A–X, skips B–X because
                // X is gone, then accepts B–Y.
                if (prevShapes.Contains(pair.PrevShape) && curShapes.Contains(pair.CurShape))
                {
                    matchedPairs.Add((pair.PrevShape, pair.CurShape));
                    // Removing shapes from the shared bucket lists is what makes a match exclusive
                    // across this pass and all later ones.
                    prevShapes.Remove(pair.PrevShape);
                    curShapes.Remove(pair.CurShape);
                }
            }
        }

        private static Color ColorHelper(ThemeColor themeColor)
        {
            // An explicit colour is used as is; Color.Empty means the colour comes from the theme,
            // so it is resolved against the current drawing theme before comparing.
            return themeColor.Color != Color.Empty ? themeColor.Color : themeColor.ToColor(ProjectProvider.DrawingTheme);
        }

        private static void MatchByDistance(
            List<(IShape PrevShape, IShape CurShape, double Distance)> distances,
            List<IShape> prevShapes,
            List<IShape> curShapes,
            List<(IShape PrevShape, IShape CurShape)> matchedPairs)
        {
            // This last pass has no condition, so leftovers pair purely by nearest top-left
            // corner. When the counts differ, the surplus on the larger side stays unmatched.
            var sortedDistances = distances.Where(pair => prevShapes.Contains(pair.PrevShape) && curShapes.Contains(pair.CurShape))
                                           .OrderBy(pair => pair.Distance)
                                           .ToList();

            foreach (var pair in sortedDistances)
            {
                // This is the same exclusivity check as in MatchByCondition.
                if (prevShapes.Contains(pair.PrevShape) && curShapes.Contains(pair.CurShape))
                {
                    matchedPairs.Add((pair.PrevShape, pair.CurShape));
                    prevShapes.Remove(pair.PrevShape);
                    curShapes.Remove(pair.CurShape);
                }
            }
        }
    }
}
