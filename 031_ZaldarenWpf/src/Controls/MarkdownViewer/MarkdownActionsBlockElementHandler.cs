/*
 * Builds the UI for an "actions" block: an optional question shown above a wrapping row of
 * buttons. Each "button" tag inside the block's content is matched to a registered command handler
 * by its "command" attribute, ignoring case. Tags with no handler or no label are dropped. The
 * block renders only when it has a non-blank question or at least one button; otherwise
 * CreateElement returns null. Handlers are registered once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
    public sealed class MarkdownActionsBlockElementHandler : IMarkdownBlockElementHandler
    {
        /// <summary>
        /// Attribute on the actions tag that holds the question text; a blank value counts as no
        /// question.
        /// </summary>
        private const string QuestionAttributeName = "question";
        private const string ButtonTagName = "button";

        /// <summary>
        /// Margins in device-independent units around the whole block and below the question.
        /// </summary>
        private const double PanelTopMargin = 16;
        private const double PanelBottomMargin = 4;
        private const double QuestionBottomMargin = 8;

        public string TagName => "actions";

        /// <summary>
        /// Keyed by command name with case ignored, so "Save" and "save" find the same handler.
        /// </summary>
        private readonly Dictionary<string, IMarkdownCommandHandler> commandHandlers =
            new Dictionary<string, IMarkdownCommandHandler>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Registers every handler in the sequence and fails with an exception on a null sequence
        /// or on any null or blank-command handler.
        /// </summary>
        public MarkdownActionsBlockElementHandler(IEnumerable<IMarkdownCommandHandler> handlers)
        {
            if (handlers is null)
            {
                throw new ArgumentNullException(nameof(handlers));
            }

            foreach (var handler in handlers)
            {
                this.RegisterCommandHandler(handler);
            }
        }

        /// <summary>
        /// Returns null for a null match, or for a block with neither a question nor any usable
        /// button. The question, when present, is added before the buttons, so it appears above
        /// them in the stacked panel.
        /// </summary>
        public UIElement CreateElement(MarkdownBlockElementMatch match)
        {
            if (match is null)
            {
                return null;
            }

            var buttonsPanel = new WrapPanel();
            // Buttons keep the order of their tags in the content, and unusable ones are skipped
            // without affecting the rest.
            foreach (var buttonMatch in MarkdownCustomElementParser.MatchAll(match.Content, ButtonTagName))
            {
                var button = this.CreateButton(buttonMatch);
                if (button is not null)
                {
                    buttonsPanel.Children.Add(button);
                }
            }

            var hasButtons = buttonsPanel.Children.Count > 0;
            var hasQuestion = match.Attributes.TryGetValue(QuestionAttributeName, out var question) &&
                !string.IsNullOrWhiteSpace(question);
            if (!hasButtons && !hasQuestion)
            {
                return null;
            }

            var actionsPanel = new MarkdownActionsPanel
            {
                Margin = new Thickness(0, PanelTopMargin, 0, PanelBottomMargin)
            };

            if (hasQuestion)
            {
                var questionText = question.Trim();
                var questionViewer = CreateQuestion(questionText, hasButtons);
                actionsPanel.Children.Add(questionViewer);
                // The trimmed question also names the panel for UI automation.
                AutomationProperties.SetName(actionsPanel, questionText);
            }

            if (hasButtons)
            {
                // Left-indents the buttons by the page padding so that they line up with the
                // question text.
                buttonsPanel.Margin = new Thickness(MarkdownTextDefaults.PagePadding.Left, 0, 0, 0);
                actionsPanel.Children.Add(buttonsPanel);
            }

            return actionsPanel;
        }

        /// <summary>
        /// Creates a viewer that shows the action block's question in the default markdown font.
        /// </summary>
        private static FlowDocumentScrollViewer CreateQuestion(string questionText, bool hasButtons)
        {
            // The question is plain text in a single zero-margin paragraph.
            var paragraph = new Paragraph(new Run(questionText))
            {
                Margin = new Thickness(0)
            };

            var document = new FlowDocument(paragraph)
            {
                FontFamily = new FontFamily(MarkdownTextDefaults.FontName),
                FontSize = 14,
                TextAlignment = TextAlignment.Left,
                PagePadding = MarkdownTextDefaults.PagePadding
            };

            var viewer = MarkdownFlowLayout.CreateViewer(document);
            // The gap below the question is used only when buttons follow it.
            viewer.Margin = new Thickness(0, 0, 0, hasButtons ? QuestionBottomMargin : 0);
            return viewer;
        }

        private MarkdownActionButton CreateButton(MarkdownBlockElementMatch buttonMatch)
        {
            // A button needs a non-blank "command" attribute with a registered handler; otherwise
            // it is dropped.
            if (!buttonMatch.Attributes.TryGetValue(MarkdownCommandRequest.CommandAttributeName, out var command) ||
                string.IsNullOrWhiteSpace(command) ||
                !this.commandHandlers.TryGetValue(command, out var commandHandler))
            {
                return null;
            }

            // A button with no usable label is dropped as well.
            var caption = ResolveButtonLabel(buttonMatch);
            if (caption is null)
            {
                return null;
            }

            // The request carries every attribute of the button tag and its inner content, so a
            // handler and the button's "once" and "submit" checks read the same data.
            return new MarkdownActionButton
            {
                Text = caption,
                CommandHandler = commandHandler,
                Request = new MarkdownCommandRequest(buttonMatch.Attributes, buttonMatch.Content)
            };
        }

        /// <summary>
        /// The button's visible label is its inner content, falling back to the <c>text</c>
        /// attribute when there is no inner content.
        /// </summary>
        private static string ResolveButtonLabel(MarkdownBlockElementMatch buttonMatch)
        {
            // Trimmed inner content wins; for example, the content "  Yes " gives "Yes" even when
            // a text attribute is also present.
            if (!string.IsNullOrWhiteSpace(buttonMatch.Content))
            {
                return buttonMatch.Content.Trim();
            }

            if (buttonMatch.Attributes.TryGetValue(MarkdownCommandRequest.TextAttributeName, out var text) &&
                !string.IsNullOrWhiteSpace(text))
            {
                return text.Trim();
            }

            return null;
        }

        private void RegisterCommandHandler(IMarkdownCommandHandler handler)
        {
            if (handler is null)
            {
                throw new ArgumentNullException(nameof(handler));
            }

            // A blank command name throws, since such a handler could never be matched by a
            // button.
            if (string.IsNullOrWhiteSpace(handler.Command))
            {
                throw new ArgumentException("Command must be a non-empty string.", nameof(handler));
            }

            // A later handler for the same command replaces an earlier one.
            this.commandHandlers[handler.Command] = handler;
        }
    }
}
