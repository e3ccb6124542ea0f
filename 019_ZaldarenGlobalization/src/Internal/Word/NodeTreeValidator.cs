/*
 * Gathers translation units during a tree traversal and, once traversal ends, checks them against
 * a separately enumerated unit list matched by node GUID. Visit must run for every node before
 * Finish is called, since Finish reads only the units collected so far. Finish offers repeated
 * GUIDs a chance to repair their IDs, then counts per type the tree units with no matching list
 * entry and the list units with no equal tree unit. Any mismatch is sent silently to the error
 * reporter, and the total source character count is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Text;

namespace Zaldaren.Globalization.Internal.Word
{
    internal class NodeTreeValidator : ProjectVisitor.IProjectNodeVisitor<ITranslationNode>
    {
        /// <summary>
        /// Reference list the tree is compared against; it is only enumerated inside Finish.
        /// </summary>
        private readonly IEnumerable<ITranslationUnit> legacyEnumeratedTranslationUnits;
        private readonly List<ITranslationUnit> nodes = new List<ITranslationUnit>();
        /// <summary>
        /// Sum of SourceText lengths of the kept units, returned by Finish.
        /// </summary>
        private long charCount;

        public NodeTreeValidator(IEnumerable<ITranslationUnit> legacyEnumeratedTranslationUnits)
        {
            this.legacyEnumeratedTranslationUnits = legacyEnumeratedTranslationUnits;
        }


        public void OnTraversalStart()
        {
        }

        /// <summary>
        /// Keeps only ITranslationUnit nodes not marked ISkipValidatingThisTranslationUnit; other
        /// nodes add nothing to the count.
        /// </summary>
        public void Visit(ITranslationNode node)
        {
            var typeNode = node as ITranslationUnit;

            if (typeNode!=null && !(node is ISkipValidatingThisTranslationUnit))
            {
                nodes.Add(typeNode);
                charCount += typeNode.SourceText.Length;
            }
        }

        public long Finish()
        {
            var duplicateGuids = new HashSet<Guid>();

            foreach (var repeatingNode in nodes.OfType<ITranslationNode>())
            {
                // Add returns false for a GUID already seen, so the first node keeps its ID and
                // only later repeats are offered repair: for GUIDs A, B, A only the third node is
                // repaired.
                if (!duplicateGuids.Add(repeatingNode.TranslationNodeGuid))
                {
                    // We could possibly fix this up in nodes that are on the surface repeatable but actually provide the same functionality
                    if (repeatingNode is IRepairableTranslationNode repairable)
                    {
                        repairable.TryRepairingId();
                    }
                }
            }

            // Skip-marked and Captions-format units are left out, and the lookup can hold several
            // units under one GUID.
            var validTranslationUnits = legacyEnumeratedTranslationUnits.Where(unit => !(unit is ISkipValidatingThisTranslationUnit) && unit.TranslationUnitFormat != TranslationUnitFormat.Captions)
                .ToLookup(t => t.TranslationNodeGuid, t => t);

            var comparer = new TranslationUnitComparer();
            // Holds tree units under the comparer's equality, so the later loop can detect list
            // units with no equal tree unit.
            var overallHash = new HashSet<ITranslationUnit>(comparer);
            var extraTypes = new Dictionary<Type, int>();
            var missingTypes = new Dictionary<Type, int>();
            var enforceAllEnglishSourceTextStayInSync = false;
            foreach (var typeNode in nodes)
            {
                // Once any tree unit has a type with this name, the flag stays true for the rest
                // of the loop.
                enforceAllEnglishSourceTextStayInSync |= typeNode.GetType().Name == "QuestionBankScenes"; // Fixing for now. This system is in a bit of flux
                overallHash.Add(typeNode);
                // The GUID is known but no unit stored under it is equal by the comparer, so the
                // tree unit counts as extra.
                if (validTranslationUnits.Contains(typeNode.TranslationNodeGuid) && !validTranslationUnits[typeNode.TranslationNodeGuid].Contains(typeNode, comparer))
                {
                    if (extraTypes.ContainsKey(typeNode.GetType()))
                    {
                        extraTypes[typeNode.GetType()] += 1;
                    } else
                    {
                        extraTypes[typeNode.GetType()] = 1;
                    }
                }
                // A GUID absent from the list also counts the tree unit as extra.
                if (!validTranslationUnits.Contains(typeNode.TranslationNodeGuid))
                {
                    if (extraTypes.ContainsKey(typeNode.GetType()))
                    {
                        extraTypes[typeNode.GetType()] += 1;
                    }
                    else
                    {
                        extraTypes[typeNode.GetType()] = 1;
                    }
                }
            }

            foreach (var typeNode in validTranslationUnits.SelectMany(t => t))
            {
                // Add returning true means no equal unit was in the tree; adding it also keeps an
                // equal list duplicate from being counted twice.
                if (overallHash.Add(typeNode))
                {
                    if (missingTypes.ContainsKey(typeNode.GetType()))
                    {
                        missingTypes[typeNode.GetType()] += 1;
                    }
                    else
                    {
                        missingTypes[typeNode.GetType()] = 1;
                    }
                }
            }
            if (!enforceAllEnglishSourceTextStayInSync)
            {
                // Without the flag, a single missing unit whose type name contains
                // "TranslatableString" is tolerated; a count of two or more is still reported.
                var translatableString = missingTypes.Keys.FirstOrDefault(key => key.Name.Contains("TranslatableString", StringComparison.Ordinal));
                if (translatableString != null && missingTypes[translatableString] == 1)
                {
                    missingTypes.Remove(translatableString);
                }
            }
            if (extraTypes.Concat(missingTypes).Any())
            {
                var ex = new Exception("OpenXMLTranslating warning: translation tree issue");
                ex.Data["Extra Types"] = string.Join(Environment.NewLine, extraTypes.Select(kvp => $"{kvp.Key} unexpectedly appeared {kvp.Value} times in the tree"));
                ex.Data["Missing Types"] = string.Join(Environment.NewLine, missingTypes.Select(kvp => $"{kvp.Key} appeared {kvp.Value} times in the list, but was missing from the tree"));
                // The report is not awaited, so Finish neither waits nor throws for it.
                Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
            }
            return charCount;
        }
    }
}
