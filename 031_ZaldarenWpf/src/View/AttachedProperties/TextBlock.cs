using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Documents;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    /// <summary>
    /// Attached formatted text of a text block: the link message boxes' text, in which each
    /// [url|label] token becomes a link that opens its address (a token without "|" stays as its
    /// plain text), as in the Windows Forms link label's text.
    /// </summary>
    public static class TextBlock
    {
        public static readonly DependencyProperty FormattedTextProperty =
            DependencyProperty.RegisterAttached("FormattedText", typeof(string), typeof(TextBlock),
                new FrameworkPropertyMetadata(null, FormattedTextChanged));

        private static readonly Regex LinkTokenRegex = new Regex(@"\[[^\]]+\]");

        public static string GetFormattedText(DependencyObject element) => (string)element.GetValue(FormattedTextProperty);

        public static void SetFormattedText(DependencyObject element, string value) => element.SetValue(FormattedTextProperty, value);

        private static void FormattedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not System.Windows.Controls.TextBlock textBlock)
                return;

            textBlock.Inlines.Clear();
            var text = (string)e.NewValue ?? string.Empty;
            var plainStart = 0;
            foreach (Match match in LinkTokenRegex.Matches(text))
            {
                textBlock.Inlines.Add(new Run(text.Substring(plainStart, match.Index - plainStart)));
                var token = match.Value.Substring(1, match.Value.Length - 2);
                var split = token.IndexOf('|');
                if (split < 0 || !Uri.TryCreate(token.Substring(0, split), UriKind.Absolute, out var uri))
                {
                    textBlock.Inlines.Add(new Run(split < 0 ? token : token.Substring(split + 1)));
                }
                else
                {
                    var link = new Hyperlink(new Run(token.Substring(split + 1))) { NavigateUri = uri };
                    link.RequestNavigate += (sender, args) => Process.Start(new ProcessStartInfo(args.Uri.AbsoluteUri) { UseShellExecute = true });
                    textBlock.Inlines.Add(link);
                }
                plainStart = match.Index + match.Length;
            }
            textBlock.Inlines.Add(new Run(text.Substring(plainStart)));
        }
    }
}
