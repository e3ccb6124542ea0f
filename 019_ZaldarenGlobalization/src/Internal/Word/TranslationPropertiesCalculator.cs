using System.Collections.Generic;
using System.Linq;
using Zaldaren.ProjectVisitor;

namespace Zaldaren.Globalization.Internal.Word;

/// <summary>
/// Counts words and characters and finds the shortest id length that stays collision-free for every
/// text unit in the project.
/// </summary>
internal sealed class TranslationPropertiesCalculator : IProjectNodeVisitor<ITranslationNode>
{
    private bool hasErrored;

    private IDisplayedTranslationNode lastDisplayableNode;

    private readonly ITranslationPropertiesHelper translationPropertiesHelper;

    /// <summary>
    /// Entry i-1 holds the length-i ids seen since the last displayed node.
    /// </summary>
    private readonly List<HashSet<string>> viableSets;

    /// <summary>
    /// Lengths from 1 to 16 with no collision so far; a length is removed after its first collision
    /// and never added back.
    /// </summary>
    private readonly HashSet<int> sets;

    public TranslationPropertiesCalculator(
        ITranslationPropertiesHelper translationPropertiesHelper)
    {
        this.translationPropertiesHelper = translationPropertiesHelper;
        viableSets = new List<HashSet<string>>(16);
        sets = new HashSet<int>();

        for (var i = 1; i <= 16; i++)
        {
            sets.Add(i);
            viableSets.Add(new HashSet<string>());
        }
    }

    /// <summary>
    /// The shortest surviving length. For example, if lengths 1 to 3 collided, it is 4. If every
    /// length collided, it falls back to 16.
    /// </summary>
    public int IdLength => sets.DefaultIfEmpty(16).Min();

    public ProjectContentCounts Counter { get; } = new();

    public void OnTraversalStart()
    {
    }

    public void Visit(ITranslationNode node)
    {
        // A displayed, non-suppressed node starts a new group, so ids are compared only among text
        // units that follow the same displayed node.
        if (node is IDisplayedTranslationNode displayedNode
            && node is not ISuppressedDisplayedTranslationNode
            )
        {
            // store for later when we find out this node is a translation node
            lastDisplayableNode = displayedNode;

            // Reset per node
            foreach (var set in viableSets)
            {
                set.Clear();
            }
        }
        else if (node is ITranslationTextUnit textUnit)
        {
            // The displayed node is counted only once, and only when a text unit follows it.
            if (lastDisplayableNode != null)
            {
                translationPropertiesHelper.CountNode(lastDisplayableNode, Counter);
                lastDisplayableNode = null;
            }

            translationPropertiesHelper.CountNode(node, Counter);

            // count words

            var wordCount = 0;
            var charCount = 0;
            // True while inside a word. For example, "  ab c" gives 2 words and 3 characters.
            var isInWhitespace = false; // begins on non-whitespace guarantees beginning a word
            var sourceText = textUnit.SourceText;
            for (var i = 0; i < sourceText.Length; i++)
            {
                var isWhiteSpace = char.IsWhiteSpace(sourceText[i]);
                if (isWhiteSpace)
                {
                    isInWhitespace = false;
                    continue;
                }

                charCount++;

                if (isInWhitespace)
                {
                    continue;
                }

                wordCount++;
                isInWhitespace = true;
            }

            Counter.Words += wordCount;
            Counter.Chars += charCount;

            // the id is based on the translation guid and the id length, so the break id stays stable when the text changes.
            for (var i = 1; i <= 16; i++)
            {
                var id = OpenXmlWordTranslation.CreateId(textUnit.TranslationNodeGuid, i);
                // A duplicate id means this length cannot identify every text unit in the group.
                if (!viableSets[i - 1].Add(id))
                {
                    // This is set only when the 16-character id collides, and it stays set for the
                    // rest of the traversal.
                    hasErrored = hasErrored || !(i < 16);

                    // we must keep the same break id for this translation project, so remove this
                    // length from the potential character sets
                    sets.Remove(i);
                }
            }
        }
    }
}
