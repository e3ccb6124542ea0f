/*
 * Displays a string in a WPF TextBlock, showing each case-insensitive occurrence of a search term
 * as a run with a yellow background and black text. The Content and Term dependency properties
 * each rebuild the Inlines collection through CreateInline when they change, pairing the new value
 * with the other property's current value, so the result does not depend on which one is set
 * first.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Zaldaren.Collections.Generic;

namespace ElbeLia.AssetLibrary.Controls
{
    internal sealed class SearchTermHighlightTextBlock : TextBlock
    {
        /// <summary>
        /// Defaults to an empty string, and a change also triggers a new measure and render pass.
        /// </summary>
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content",
            typeof(string),
            typeof(SearchTermHighlightTextBlock),
            new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                OnContentChanged));

        public string Content
        {
            get { return (string) GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnContentChanged(d, (string) e.NewValue);
        }

        /// <summary>
        /// The new text is combined with the current Term, because the two values are stored as
        /// separate properties.
        /// </summary>
        private static void OnContentChanged(DependencyObject d, string newText)
        {
            SearchTermHighlightTextBlock homeBoardBlock = (SearchTermHighlightTextBlock) d;
            homeBoardBlock.CreateInline(newText, homeBoardBlock.Term);
        }

        public static readonly DependencyProperty TermProperty = DependencyProperty.Register(
            "Term",
            typeof(string),
            typeof(SearchTermHighlightTextBlock),
            new FrameworkPropertyMetadata(string.Empty,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
                OnTermChanged));

        public string Term
        {
            get { return (string) GetValue(TermProperty); }
            set { SetValue(TermProperty, value); }
        }

        private static void OnTermChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OnTermChanged(d, (string) e.NewValue);
        }

        private static void OnTermChanged(DependencyObject d, string newTerm)
        {
            SearchTermHighlightTextBlock homeBoardBlock = (SearchTermHighlightTextBlock) d;
            homeBoardBlock.CreateInline(homeBoardBlock.Content, newTerm);
        }

        private void AddText(string text)
        {
            Inlines.Add(text);
        }

        /// <summary>
        /// The match's own text is used, so the original casing in Content is kept even though
        /// matching ignores case.
        /// </summary>
        private void AddTerm(string text)
        {
            Run run = new Run(text);
            run.Background = Brushes.Yellow;
            run.Foreground = Brushes.Black;
            Inlines.Add(run);
        }

        private void CreateInline(string text, string term)
        {
            // Clearing first stops the runs from an earlier text or term from piling up.
            Inlines.Clear();

            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            int lastIndex = 0;

            // A null or empty term skips matching, so the whole text is added as one plain segment
            // below.
            if (!string.IsNullOrEmpty(term))
            {
                // Escaping makes the term match literally, so "a.b" matches only a real dot. The
                // matches do not overlap.
                Regex
                    .Matches(text, Regex.Escape(term), RegexOptions.IgnoreCase)
                    .Cast<Match>()
                    .ForEach(match =>
                    {
                        // For "abcab" and "ab", the first match at 0 adds no plain text and sets
                        // lastIndex to 2. The next match at 3 adds plain "c", then a highlighted
                        // "ab", and sets lastIndex to 5.
                        if (match.Index > lastIndex)
                        {
                            AddText(text.Substring(lastIndex, match.Index - lastIndex));
                        }

                        AddTerm(match.Value);
                        lastIndex = match.Index + match.Value.Length;
                    });
            }

            // This adds the text after the last match. When nothing matched, lastIndex is still 0
            // and the whole text is added.
            if (lastIndex < text.Length)
            {
                AddText(text.Substring(lastIndex));
            }
        }
    }
}
