using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Zaldaren.Model.Text;
using Zaldaren.Text.Xml;

namespace Zaldaren.Text
{
    /// <summary>
    /// Has helper methods for dealing with IContent's boxed spans.
    /// </summary>
    public sealed class BoxedSpansHelper
    {
        /// <summary>
        /// Shown in place of a variable that exists but is not valid, so the broken reference stays
        /// visible in the text.
        /// </summary>
        private const string InvalidVariableReplacement = " ! ";

        /// <summary>
        /// Expands the variables in the <see cref="IContent"/>.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static IContent ExpandVariables(IContent content)
        {
            StringBuilderContent expandableContent = new StringBuilderContent(content);
            KeyValuePair<Range, ISpanStyle>[] boxedSpans = content.EffectiveSpanStylesWithRanges(new SpanStyle()).Where(pair => pair.Value.VariableName != null).ToArray();

            // No boxed spans means nothing to expand, so the original content is returned and the
            // copy is discarded.
            if(boxedSpans.Length == 0)
            {
                return content;
            }

            // Running difference between the new and old lengths. Each recorded range was measured
            // on the original text, so it is shifted by the growth from earlier replacements. For
            // example, if a 5-character value becomes "%name%" (6 characters), offset becomes 1
            // and the next range moves right by one.
            int offset = 0;
            foreach (KeyValuePair<Range, ISpanStyle> boxedSpan in boxedSpans)
            {
                Range boxedRange = boxedSpan.Key.Offset(offset);
                string sourceVariableName = boxedSpan.Value.VariableName;

                string variableText = "%" + sourceVariableName + "%";

                // The boxed value is deleted before the %name% text is inserted, so the insertion
                // lands exactly where the old value began.
                expandableContent.Delete(boxedRange);
                expandableContent.Insert(new InsertionPoint(boxedRange.Begin, InsertionStyleInheritance.FromPrevious), variableText);
          
                // Copies the boxed span's style and then drops only the boxed/variable part, so
                // formatting such as decoration or links is kept.
                SpanStyle spanStyle = new SpanStyle(boxedSpan.Value);
                spanStyle.ClearBoxedStyle();

                // Since we have inserted the variableName at the end, we don't need to/shouldn't set the boxed/variable styling
                // However, we do need to set any decoration/link styling to the section where the old text was removed
                expandableContent.SetSpanStyle(new Range(boxedRange.Begin, boxedRange.Begin + variableText.Length), spanStyle);
                offset += variableText.Length - boxedRange.Length;
            }

            return expandableContent;
        }

        /// <summary>
        /// Expands the variables in the <see cref="ITextDocument"/>. Returns the XML and the text of the document. 
        /// </summary>
        /// <param name="textDocument"></param>
        /// <returns></returns>
        public static (string Xml, string Text) ExpandVariables(ITextDocument textDocument)
        {
            // So that we don't have to add a new method to the iTextDocument interface we'll do this with xml/strings and the Serializer to clone things
            IContent expandedContent = ExpandVariables(Serializer.LoadDocument(textDocument.State).Content);
            // The document is round-tripped through XML to get an independent copy, so the
            // editor's own document is never changed.
            return (Serializer.SaveDocument(new Zaldaren.Text.Xml.Document(expandedContent)), expandedContent.Text);
        }
        
        /// <summary>
        /// Replaces all variables with their replacement values.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="getReplacement"></param>
        /// <returns></returns>
        public static IContent CollapseVariables(IContent content, Func<string, VariableReplacement> getReplacement)
        {
            StringBuilderContent collapseableContent = new StringBuilderContent(content);
            
            // Get all of the ranges and values that are used to combine the variables
            IEnumerable<VariableReplacementRange> replacementRanges = GetReplacementRanges(collapseableContent.Text, getReplacement);

            // We need to adjust the replacement ranges so that the offset is tracked properly
            int offset = 0;
            
            // Matches whose replacement has a null Value are skipped and left as plain %name%
            // text. Because the offset is not adjusted for them, later ranges stay correct.
            foreach (VariableReplacementRange replacement in replacementRanges.Where(val => val.Value != null))
            {
                Range range = replacement.Range.Offset(offset);

                // The style is read before the deletion, while the character at range.Begin is
                // still the opening %.
                ISpanStyle spanStyle = collapseableContent.GetSpanStyleAt(range.Begin);
                SpanStyle spanStyleWithVariableName = spanStyle != null ? new SpanStyle(spanStyle) : new SpanStyle();

                // Marks the inserted text as a boxed variable, which ExpandVariables later finds
                // through its VariableName.
                spanStyleWithVariableName.SetBoxedStyle(replacement.Name, replacement.IsValid, replacement.Exists);
              
                collapseableContent.Delete(range);

                string replacedValue = GetReplacementString(replacement);

                // InsertionStyleInheritance.None is used because the style is set explicitly on
                // the next line.
                collapseableContent.Insert(new InsertionPoint(range.Begin, InsertionStyleInheritance.None), replacedValue);
                collapseableContent.SetSpanStyle(new Range(range.Begin, range.Begin + replacedValue.Length), spanStyleWithVariableName);

                // Uses the unshifted range length, which is the length of the original %name%
                // match.
                offset += replacedValue.Length - replacement.Range.Length;
            }

            return collapseableContent;
        }

        private static string GetReplacementString(VariableReplacementRange replacement)
        {
            // The real value is used when the variable is valid or does not exist. Only a variable
            // that exists but is invalid gets the placeholder.
            if (!replacement.Exists || replacement.IsValid)
            {
                return replacement.Value;
            }

            return InvalidVariableReplacement;
        }

        /// <summary>
        /// Replaces all variables with their replacement values.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="getReplacement"></param>
        public static int CollapseVariables(IWritableDocument document, Func<string, VariableReplacement> getReplacement)
        {
            // Get all of the ranges and values that are used to combine the variables
            IEnumerable<VariableReplacementRange> replacementRanges = GetReplacementRanges(document.Content.Text, getReplacement);

            // We need to adjust the replacement ranges so that the offset is tracked properly
            int offset = 0;

            foreach (VariableReplacementRange replacement in replacementRanges.Where(val => val.Value != null))
            {
                Range range = replacement.Range.Offset(offset);

                // Since we collapse to a lower length, we need to apply the span style that we'll use for the variable 
                // so that the word doesn't change in length after collapsing the variable
                ISpanStyle spanStyle = document.Content.SpanStyleAt(range.Begin);
                SpanStyle spanStyleWithVariableName = spanStyle != null ? new SpanStyle(spanStyle) : new SpanStyle();

                spanStyleWithVariableName.SetBoxedStyle(replacement.Name, replacement.IsValid, replacement.Exists);

                // Delete the variable name and value that was inserted when a variable was added
                document.Delete(range);

                string replacedValue = GetReplacementString(replacement);

                // Insert the replaced value
                document.Insert(new InsertionPoint(range.Begin, InsertionStyleInheritance.None), new StringContent(replacedValue), null, null);
                document.Apply(new Range(range.Begin, range.Begin + replacedValue.Length), spanStyleWithVariableName);

                offset += replacedValue.Length - replacement.Range.Length;
            }

            return offset;
        }

        /// <summary>
        /// Matches % followed by one or more word characters or dots, followed by %. For example,
        /// "%user.name%" yields the group "user.name", while "%%" and "% x%" yield no match.
        /// </summary>
        public static readonly Regex VariableRegex = new Regex($"\\%(?<{VariableGroupName}>[\\w.]+)\\%", RegexOptions.Compiled);

        public const string VariableGroupName = "variableName";

        /// <summary>
        /// Gets a collection of <see cref="VariableReplacementRange"/> for the provided <paramref name="text"/> and <paramref name="getReplacement"/>.
        /// </summary>
        /// <param name="text">The text that is being inspected for variable names.</param>
        /// <param name="getReplacement">Provides the replacement when given the variable name.</param>
        /// <returns></returns>
        public static IEnumerable<VariableReplacementRange> GetReplacementRanges(string text, Func<string, VariableReplacement> getReplacement)
        {
            // The matches can overlap. For example, "%a%b%" contains both %a% and %b%, which share
            // the middle %. PrioritizeExistingVariables resolves such overlaps. getReplacement is
            // called once per match and must not return null, because its result is used when
            // building each range.
            return PrioritizeExistingVariables(
                VariableRegex
                    .OverlappingMatches(text)
                    .Select(match =>
                    {
                        // Get the name of the variable
                        string name = match.Groups[VariableGroupName].Value;

                        VariableReplacement replacement = getReplacement.Invoke(name);

                        return new VariableReplacementRange(name, new Range(match.Index, match.Index + match.Length), replacement);
                    }));
        }

        /// <summary>
        /// Removes newly typed variable references if they intersect with an existing variable reference.
        /// </summary>
        /// <param name="replacementRanges"></param>
        /// <returns></returns>
        private static IEnumerable<VariableReplacementRange> PrioritizeExistingVariables(
            IEnumerable<VariableReplacementRange> replacementRanges)
        {
            // The list is materialised so items can be removed while walking it. This only
            // compares neighbours, so it assumes the matches arrive in text order.
            List<VariableReplacementRange> replacementRangeList = replacementRanges.ToList();

            int i = 0;
            
            // After a removal the same position is compared again against the new neighbour. This
            // lets a chain of overlaps such as "%a%b%c%" collapse one pair at a time.
            while (i < replacementRangeList.Count - 1)
            {
                VariableReplacementRange replacementRange = replacementRangeList[i];
                VariableReplacementRange nextRange = replacementRangeList[i + 1];

                if (replacementRange.Range.Intersects(nextRange.Range))
                {
                    // If they are both valid, remove the next
                    if (replacementRange.Exists || !nextRange.Exists)
                    {
                        // If the first one is valid and the next one isn't, then remove the second one
                        replacementRangeList.Remove(nextRange);
                    }
                    else
                    {
                        // If the first one is invalid (i.e., newly typed) && the second one is valid , then remove the first
                        replacementRangeList.Remove(replacementRange);

                        // Do not increment (i++), order of above condition is important
                        continue;
                    }
                }

                // Advances only when no removal happened at this position, or when the next range
                // was removed and the current one still needs checking against its new neighbour.
                i++;
            }

            return replacementRangeList;
        }
    }
}
