/*
 * Finds the storyline paragraph that best matches a PowerPoint paragraph, given its shape id and
 * paragraph index. The PowerPoint text comes from a nested map supplied at construction. Each
 * candidate is scored by Levenshtein edit distance against that text and grouped by score, and the
 * lowest-scoring group wins. Ties are broken by comparing each candidate's Index with the
 * paragraph's position among the shape's non-empty paragraphs, listed in descending index order.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Design.Shapes;

namespace ElbeLia.Import.PowerPoint.Text;

internal class ParagraphHelper
{
    /// <summary>
    ///  [ShapeId] → [ParagraphIndex] → [ParagraphText] string
    /// </summary>
    IReadOnlyDictionary<long, Dictionary<int, string>> ParagraphTextByIndexByShapeId { get; }

    public ParagraphHelper(IReadOnlyDictionary<long, Dictionary<int, string>> paragraphTextByIndexByShapeId)
    {
        ParagraphTextByIndexByShapeId = paragraphTextByIndexByShapeId;
    }

    public IParagraphShape? MatchingParagraphShape(IParagraphs storylineParagraphs, long shapeId, int paragraphIndex)
    {
        var costingsAboutParagraphsByCosting = new Dictionary<int, List<IParagraphShape>>();
        IParagraphShape? matchingParagraph = null;

        // A missing or empty text adds no candidates, so bestCost stays int.MaxValue, the lookup
        // below fails and null is returned.
        var pptParagraphText = GetParagraphText(shapeId, paragraphIndex);

        // fewer edits required to reach pptParagraphText, lower the cost.
        var bestCost = int.MaxValue;
        if (!string.IsNullOrEmpty(pptParagraphText))
        {
            foreach (var storylineParagraph in storylineParagraphs)
            {
                if (storylineParagraph == null)
                {
                    continue;
                }

                var storylineParagraphText = storylineParagraph.Text;

                var cost = LevenshteinDistance(pptParagraphText, storylineParagraphText);
                // For example, "cat" against "cut" costs 1, and "cat" against "cats" also costs 1,
                // so those two candidates tie.
                bestCost = Math.Min(cost, bestCost);

                AddCostingLeg(costingsAboutParagraphsByCosting, cost, storylineParagraph);
            }
        }

        if (!costingsAboutParagraphsByCosting.TryGetValue(bestCost, out var paragraphs))
        {
            return null;
        }

        if (paragraphs.Count == 1)
        {
            return paragraphs[0];
        }

        // else paragraphs.Count > 1,
        var matchingParagraphDistance = int.MaxValue;
        var pptParagraphs = GetPptParagraphsInZaldarenFormat(shapeId);
        // With non-empty paragraphs at indices 0, 1 and 2, the list is ordered 2, 1, 0, so index 0
        // maps to position 2. This text is non-empty and present in the map, so its index is in
        // the list and FindIndex finds it.
        var pptParagraphZaldarenIndex = PowerpointParagraphIndexToZaldarenParagraphIndexLeg(paragraphIndex, pptParagraphs);
        foreach (var paragraph in paragraphs)
        {
            var dist = Math.Abs(pptParagraphZaldarenIndex - paragraph.Index);
            // The strict comparison keeps the earliest candidate when distances are equal. For
            // example, position 2 against Index 1 and Index 3 picks Index 1, because it comes
            // first in storyline order.
            if (dist < matchingParagraphDistance)
            {
                matchingParagraphDistance = dist;
                matchingParagraph = paragraph;
            }
        }
        return matchingParagraph;
    }

    string? GetParagraphText(long shapeId, int paragraphIndex)
    {
        if (!ParagraphTextByIndexByShapeId.TryGetValue(shapeId, out var textByIndex))
        {
            return null;
        }

        if (!textByIndex.TryGetValue(paragraphIndex, out var text))
        {
            return null;
        }

        return text;
    }

    /// <summary>
    /// Keeps every paragraph that shares a cost, so all paragraphs tied at the best cost reach the
    /// tie-break.
    /// </summary>
    static void AddCostingLeg(Dictionary<int, List<IParagraphShape>> costings, int cost, IParagraphShape paragraph)
    {
        if (costings == null)
        {
            return;
        }

        // use the cost as the dictionary key.
        if (costings.TryGetValue(cost, out var paragraphs))
        {
            // if paragraphs exist for this level.
            paragraphs.Add(paragraph);
        }
        else
        {
            // if none exist then create a new storage unit and add it too.
            var newParagraphs = new List<IParagraphShape>();
            newParagraphs.Add(paragraph);

            // save it
            costings[cost] = newParagraphs;
        }
    }

    // Implementation of the Levenshtein edit distance string comparison algorithm.
    static int LevenshteinDistance(string source, string target)
    {
        var n = source.Length;
        var m = target.Length;
        // Cell [i, j] holds the distance between the first i characters of source and the first j
        // characters of target.
        var distance = new int[n + 1, m + 1];

        if (n == 0)
        {
            return m;
        }
        if (m == 0)
        {
            return n;
        }

        // Turning a prefix into the empty string costs its length, which fills the first column
        // and the first row.
        for (var i = 0; i <= n; distance[i, 0] = i++) { }
        for (var j = 0; j <= m; distance[0, j] = j++) { }

        int cost;
        for (var i = 1; i <= n; i++)
        {
            for (var j = 1; j <= m; j++)
            {
                // Characters are compared one at a time, ordinally and case-sensitively.
                cost = (target[j - 1] == source[i - 1]) ? 0 : 1;

                // Each cell takes the cheapest of a deletion, an insertion or a substitution, and
                // a substitution is free when the characters match.
                distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + cost);
            }
        }
        return distance[n, m];
    }

    List<ParagraphMetadata> GetPptParagraphsInZaldarenFormat(long shapeId)
    {
        // An unknown shape yields an empty list.
        var textByIndex = ParagraphTextByIndexByShapeId.TryGetValue(shapeId, out var result) ? result : [];

        var paragraphMetaDataList = new List<ParagraphMetadata>();
        foreach (var index in textByIndex.Keys)
        {
            var text = textByIndex[index];
            // Empty paragraphs are dropped, so positions count only paragraphs that have text.
            if (!string.IsNullOrEmpty(text))
            {
                paragraphMetaDataList.Add(new ParagraphMetadata(index, text));
            }
        }

        // Sorting ascending and then reversing leaves the list in descending index order, so
        // position 0 is the highest index.
        paragraphMetaDataList.Sort((item1, item2) => item1.Index.CompareTo(item2.Index));
        paragraphMetaDataList.Reverse();
        return paragraphMetaDataList;
    }

    static int PowerpointParagraphIndexToZaldarenParagraphIndexLeg(int pptParagraphIndex, List<ParagraphMetadata> pptParagraphs)
    {
        return pptParagraphs.FindIndex(item => item.Index == pptParagraphIndex);
    }
}

internal record ParagraphMetadata(int Index, string Text)
{
    public override string ToString()
    {
        return $"paragraphIndex: {Index}, paragraphText: {Text}";
    }
}
