/*
 * Renders a string as wrapped text in which every bracketed section becomes an underlined,
 * clickable button, and reports clicks by the section's zero-based index. Setting Text rebuilds
 * the inlines of one inner TextBlock through UpdateContents, which splits the string with a regex
 * and adds plain runs and action buttons in order. A FontSize change also rebuilds, because each
 * run and button carries its own size. Foreground and ActionForeground changes instead repaint the
 * pieces already built. A click raises OnAction first and then runs ActionCommand if it accepts
 * the index.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Utility;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf.Controls
{
    public class ActionLabel : WrapPanel
    {
        /// <summary>
        /// The only child of the panel; every run and action button lives in its Inlines, so each
        /// callback below reads or rewrites this collection.
        /// </summary>
        private readonly TextBlock textBlock;

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(ActionLabel),
            new UIPropertyMetadata(null, OnTextChanged));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The default of 14.0 is also the size the inner TextBlock starts with, since the
        /// constructor copies FontSize before any value is set.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(
                nameof(FontSize),
                typeof(double),
                typeof(ActionLabel),
                new PropertyMetadata(14.0, OnFontSizeChanged));

        /// <summary>
        /// Runs are painted with this brush one by one, so a change must be pushed to each existing
        /// run (see OnForegroundChanged).
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register(
                nameof(Foreground),
                typeof(Brush),
                typeof(ActionLabel),
                new PropertyMetadata(Brushes.Black, OnForegroundChanged));

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public static readonly DependencyProperty ActionForegroundProperty =
            DependencyProperty.Register(
                nameof(ActionForeground),
                typeof(Brush),
                typeof(ActionLabel),
                new PropertyMetadata(OnActionForegroundChanged));

        /// <summary>
        /// The metadata has no default, so until a brush is set the getter falls back to the inner
        /// TextBlock's foreground; AddActionButton reads through this getter and so picks up the
        /// fallback.
        /// </summary>
        public Brush ActionForeground
        {
            get => (Brush)GetValue(ActionForegroundProperty) ?? textBlock.Foreground;
            set => SetValue(ActionForegroundProperty, value);
        }

        public static readonly DependencyProperty ActionCommandProperty =
            DependencyProperty.Register(
                    nameof(ActionCommand),
                    typeof(ICommand),
                    typeof(ActionLabel),
                    new PropertyMetadata(null)
                );

        public ICommand ActionCommand
        {
            get => (ICommand) GetValue(ActionCommandProperty);
            set => SetValue(ActionCommandProperty, value);
        }
        /// <summary>
        /// Raised with a TypedEventArgs&lt;int&gt; holding the index of the clicked bracketed
        /// section, before ActionCommand is tried.
        /// </summary>
        public event EventHandler OnAction;


        public ActionLabel()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Center;
            VerticalAlignment = VerticalAlignment.Center;

            // Built when the dependency properties still hold their defaults (black, 14, centered
            // alignment), so later changes reach it only through the change callbacks.
            textBlock = new TextBlock
            {
                Foreground = Foreground,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalAlignment = VerticalAlignment,
                HorizontalAlignment = HorizontalAlignment,
                FontSize = FontSize,
                TextWrapping = TextWrapping.Wrap
            };

            Children.Add(textBlock);
        }

        /// <summary>
        /// A new non-empty string is handed to UpdateContents, which clears and refills the
        /// inlines.
        /// </summary>
        private static void OnTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ActionLabel)sender;

            // A null or empty new value clears the previous inlines and returns early.
            if (!(e.NewValue is string newText) || string.IsNullOrEmpty(newText))
            {
                control.textBlock.Inlines.Clear();
                return;
            }

            control.UpdateContents(newText);
        }

        private static void OnFontSizeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ActionLabel)sender;

            if (!(e.NewValue is double newFontSize))
            {
                return;
            }
            control.textBlock.FontSize = newFontSize;
            // Runs and buttons set FontSize themselves, so changing only the TextBlock's size
            // would leave them unchanged; rebuilding recreates them at the new size.
            control.UpdateContents(control.Text); //force an update in the contents
        }

        private static void OnForegroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ActionLabel)sender;

            if (!(e.NewValue is Brush newForegroundColor))
            {
                return;
            }
            control.textBlock.Foreground = newForegroundColor;

            // AddRun gives each run an explicit Foreground, so the new brush must be set on every
            // run found here, not just on the TextBlock.
            foreach (Run run in control.textBlock.FindChildren<Run>())
            {
                run.Foreground = newForegroundColor;
            }
        }

        private static void OnActionForegroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ActionLabel)sender;

            // Setting ActionForeground to null returns here and leaves existing buttons with their
            // old brush; only the next rebuild uses the getter's fallback.
            if (!(e.NewValue is Brush newActionForegroundColor))
            {
                return;
            }

            foreach (Button button in control.textBlock.FindChildren<Button>())
            {
                // Each action button holds a TextBlock as content, and that inner TextBlock is
                // where the action colour is applied.
                button.FindChild<TextBlock>().Foreground = newActionForegroundColor;
            }
        }

        /// <summary>
        /// Worked example: "Press [OK] or [Cancel] now" matches "[OK]" at index 6 and "[Cancel]" at
        /// 14, giving the run "Press ", button "OK" (0), run " or ", button "Cancel" (1), and run "
        /// now".
        /// </summary>
        private void UpdateContents(string newText)
        {
            textBlock.Inlines.Clear();

            if (string.IsNullOrEmpty(newText))
            {
                return;
            }

            // Define the regex pattern to match bracketed sections
            const string pattern = @"\[.*?\]";
            // The lazy .*? stops at the first ']', so "[a][b]" yields two matches; '.' does not
            // match a newline, so a bracket pair split across lines stays plain text.
            MatchCollection matches = Regex.Matches(newText, pattern);

            int lastIndex = 0;
            int buttonNumber = 0;

            foreach (Match match in matches)
            {
                // Add non-bracketed text before the match
                if (lastIndex < match.Index)
                {
                    // Text between matches is added even when it is only spaces, which keeps the
                    // gap between words and buttons.
                    string preText = newText.Substring(lastIndex, match.Index - lastIndex);
                    AddRun(preText);
                }

                // Add the bracketed text as an action button
                string linkText = match.Value.Replace("[", "").Replace("]", "");
                // Every '[' and ']' inside the match is removed, not only the outer pair: in
                // "[a[b]]" the match "[a[b]" becomes the label "ab" and the final "]" stays as
                // plain text.
                AddActionButton(linkText, buttonNumber);
                // The index counts bracketed sections from 0 in reading order; it is stored in the
                // button's Tag and reported on click.
                buttonNumber++;

                lastIndex = match.Index + match.Length;
            }

            // Add any remaining text after the last match
            string remainingText = newText.Substring(lastIndex, newText.Length - lastIndex);
            // Trailing text that is empty or whitespace only is dropped, unlike the text between
            // matches.
            if (string.IsNullOrWhiteSpace(remainingText) == false)
            {
                AddRun(remainingText);
            }
        }

        /// <summary>
        /// The run gets FontSize and Foreground set locally, which is why the font size and
        /// foreground callbacks must rebuild or revisit runs.
        /// </summary>
        private void AddRun(string text)
        {
            textBlock.Inlines.Add(new Run(text)
            {
                FontSize = FontSize,
                Foreground = this.Foreground
            });
        }

        /// <summary>
        /// The button has a transparent background and no border or padding, so only the underlined
        /// text shows; Tag carries the section index for OnActionTextClicked.
        /// </summary>
        private void AddActionButton(string actionText, int buttonNumber)
        {
            var innerTextBlock = new TextBlock
            {
                Text = actionText,
                TextDecorations = System.Windows.TextDecorations.Underline,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment,
                Foreground = ActionForeground,
                FontSize = FontSize,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
            };

            var innerButton = new Button
            {
                Content = innerTextBlock,
                Background = Brushes.Transparent,
                BorderThickness = new Thickness(0),
                Margin = new Thickness(0, 0, 0, -3),
                Padding = new Thickness(0),

                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalAlignment = HorizontalAlignment,
                Cursor = Cursors.Hand,
                Tag = buttonNumber
            };

            innerButton.Click += OnActionTextClicked;

            textBlock.Inlines.Add(innerButton);
        }

        /// <summary>
        /// Tag is unboxed as the int set in AddActionButton; the event is raised first, and the
        /// command runs only when it exists and CanExecute returns true for that index.
        /// </summary>
        private void OnActionTextClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button clickedButton))
            {
                return;
            }

            var actionNumber = (int)clickedButton.Tag;

            OnAction?.Invoke(this, new TypedEventArgs<int>(actionNumber));

            if (ActionCommand?.CanExecute(actionNumber) ?? false)
            {
                ActionCommand.Execute(actionNumber);
            }
        }
    }
}
