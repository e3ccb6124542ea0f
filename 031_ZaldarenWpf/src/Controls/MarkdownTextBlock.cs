/*
 * Renders a small markdown subset as the TextBlock's inlines. Each change to Markdown clears the
 * old inlines, and GetInlines splits the string into plain, bold, italic and hyperlink runs. Link
 * targets resolve through GetUri. A click on a "command:" URI runs an ICommand property of that
 * name on the hyperlink's DataContext; any other click goes to CommonUtils.OpenLink.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Zaldaren.Wpf.Controls
{
    public sealed class MarkdownTextBlock : TextBlock
    {
        public static readonly DependencyProperty MarkdownProperty =
            DependencyProperty.Register(
                nameof(Markdown),
                typeof(string),
                typeof(Controls.MarkdownTextBlock),
                new UIPropertyMetadata(null, OnMarkdownChanged));

        public string Markdown
        {
            get => (string)(GetValue(MarkdownProperty));
            set => SetValue(MarkdownProperty, value);
        }

        private static void OnMarkdownChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = (MarkdownTextBlock)sender;
            // Clearing before the null check means null or an empty string leaves the block blank
            // instead of keeping the previous text.
            textBlock.Inlines.Clear();

            var markdownText = (string)(e.NewValue);
            if (string.IsNullOrEmpty(markdownText))
            {
                return;
            }

            textBlock.Inlines.AddRange(GetInlines(markdownText));
        }

        private static IEnumerable<Inline> GetInlines(string markdownText)
        {
            var inlines = new List<Inline>();
            // Bold is listed before italic so "**" is not read as an empty italic pair, and the
            // lazy groups stop at the first closing marker. Example: "Say **hi** and *bye*" gives
            // "Say ", bold "hi", " and ", italic "bye".
            var regex = new Regex(@"\*\*(.*?)\*\*|\*(.*?)\*|\[(.*?)\]\((.*?)\)");
            var matches = regex.Matches(markdownText);

            // startIndex is the end of the previous match; the gap before each match becomes a
            // plain Run.
            var startIndex = 0;
            foreach (Match match in matches)
            {
                if (match.Index > startIndex)
                {
                    inlines.Add(new Run(markdownText.Substring(startIndex, match.Index - startIndex)));
                }

                if (match.Groups[1].Success)
                {
                    // Bold text
                    inlines.Add(new Run(match.Groups[1].Value) { FontWeight = FontWeights.Bold });
                }
                else if (match.Groups[2].Success)
                {
                    // Italic text
                    inlines.Add(new Run(match.Groups[2].Value) { FontStyle = FontStyles.Italic });
                }
                else if (match.Groups[3].Success && match.Groups[4].Success)
                {
                    // Hyperlink
                    var hyperlink = new Hyperlink(new Run(match.Groups[3].Value))
                    {
                        NavigateUri = GetUri(match.Groups[4].Value),
                    };
                    HyperlinkWebToolTip.ApplyIfHttpOrHttps(hyperlink);
                    hyperlink.RequestNavigate += (_, args) =>
                    {
                        if (args.Uri.Scheme == "command")
                        {
                            // For "command:Refresh?id=7" this yields "Refresh", and Execute below
                            // receives the Query "?id=7", question mark included.
                            var commandName = args.Uri.AbsolutePath;
                            // GetProperty needs an exact, case-sensitive public property name; if
                            // none exists or its value is not an ICommand, the click does nothing.
                            var commandProperty = hyperlink.DataContext?.GetType().GetProperty(commandName);
                            if (commandProperty?.GetValue(hyperlink.DataContext) is ICommand command)
                            {
                                command.Execute(args.Uri.Query);
                            }
                        }
                        else
                        {
                            CommonUtils.OpenLink(args.Uri.AbsoluteUri);
                        }

                        args.Handled = true;
                    };
                    inlines.Add(hyperlink);
                }

                startIndex = match.Index + match.Length;
            }

            // Text after the last match, or the whole string when nothing matched, becomes a final
            // plain Run.
            if (startIndex < markdownText.Length)
            {
                inlines.Add(new Run(markdownText.Substring(startIndex)));
            }

            return inlines;
        }

        private static System.Uri GetUri(string linkOrIpcId)
        {
            // Absolute URIs pass through. Otherwise the string is tried as an InProductContentId
            // name, ignoring case. If both fail, a fixed web address is used.
            if (System.Uri.TryCreate(linkOrIpcId, System.UriKind.Absolute, out var uri))
            {
                return uri;
            }

            if (System.Enum.TryParse<InProductContentId>(linkOrIpcId, ignoreCase: true, out var ipcId))
            {
                return new System.Uri(Instances.InProductContent.GetUrl(ipcId, false));
            }

            return new System.Uri("https://www.elearning-vendor.example/");
        }
    }
}
