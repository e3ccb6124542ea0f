using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Zaldaren.Wpf.Controls.MarkdownViewer
{
	public sealed class MarkdownLinkInlineElementHandler : IMarkdownInlineElementHandler
	{
		public string TagName => "link";

		/// <summary>
		/// Foreground used to signal a link whose target was no longer present at the time
		/// the user clicked it.
		/// </summary>
		private static readonly Brush DeadLinkForegroundBrush = Colors.MakeFrozenBrush("#55676E");
		/// <summary>
		/// Disabled link foreground – same dark grey as DeadLinkForegroundBrush but
		/// kept as a separate brush.
		/// </summary>
		private static readonly Brush DisabledLinkForegroundBrush = Colors.MakeFrozenBrush("#55676E");
		/// <summary>
		/// Stores the availability check on each hyperlink so RefreshCommandAvailability can
		/// re-evaluate it later without the handler instance.
		/// </summary>
		private static readonly DependencyProperty CanExecuteCommandProperty = DependencyProperty.RegisterAttached(
			"CanExecuteCommand",
			typeof(Func<bool>),
			typeof(MarkdownLinkInlineElementHandler));

		private readonly Dictionary<string, IMarkdownCommandHandler> commandHandlers =
			new Dictionary<string, IMarkdownCommandHandler>(StringComparer.OrdinalIgnoreCase);

		public MarkdownLinkInlineElementHandler(IEnumerable<IMarkdownCommandHandler> handlers)
		{
			if (handlers == null)
			{
				throw new ArgumentNullException(nameof(handlers));
			}

			foreach (var handler in handlers)
			{
				RegisterCommandHandler(handler);
			}
		}

		/// <summary>
		/// Returns null when the command is missing, unregistered, or there is no visible label,
		/// leaving the caller to render the element some other way.
		/// </summary>
		public Inline CreateInline(MarkdownInlineElementMatch match)
		{
			if (match == null)
			{
				return null;
			}
			if (!match.Attributes.TryGetValue("command", out var commandName)
				|| string.IsNullOrWhiteSpace(commandName))
			{
				return null;
			}
			if (!commandHandlers.TryGetValue(commandName, out var handler))
			{
				return null;
			}

			var accessibleLabel = ResolveAccessibleLabel(match);
			if (accessibleLabel == null)
			{
				return null;
			}

			var hyperlink = new Hyperlink(new Run(accessibleLabel))
			{
				Foreground = MarkdownViewer.HyperlinkBrush,
				Cursor = Cursors.Hand
			};
			// The "name" attribute overrides the spoken name; otherwise screen readers use the
			// visible label.
			AutomationProperties.SetName(
				hyperlink,
				ResolveAccessibleName(match) ?? accessibleLabel);

			var request = new MarkdownCommandRequest(match.Attributes, match.Content);
			hyperlink.SetValue(CanExecuteCommandProperty, new Func<bool>(() => handler.CanExecute(request)));
			hyperlink.Click += (_, args) =>
			{
				// Earlier dead-link marking is cleared on every click so a target that reappears
				// is shown normally again.
				ResetDeadLinkState(hyperlink);
				if (handler.TryExecute(request))
				{
					args.Handled = true;
					return;
				}

				// Only missing target failures get in-place feedback.
				if (handler is IMarkdownLinkTargetCommandHandler linkTargetHandler)
				{
					args.Handled = true;
					ShowDeadLinkFeedback(hyperlink, linkTargetHandler.TargetNotFoundMessage);
				}
			};

			return hyperlink;
		}

		/// <summary>
		/// Re-evaluates whether the hyperlink's command can currently execute and updates
		/// the hyperlink's <see cref="Hyperlink.IsEnabled"/> state and visual appearance.
		/// Disabled links are shown in a de-emphasised colour so the user can tell at a
		/// glance that the action is not available — they cannot be clicked.
		/// </summary>
		internal static void RefreshCommandAvailability(Hyperlink hyperlink)
		{
			if (hyperlink.GetValue(CanExecuteCommandProperty) is not Func<bool> canExecute)
			{
				return;
			}
			var enabled = canExecute();
			// Skipping unchanged state avoids overwriting dead-link styling on every refresh.
			if (hyperlink.IsEnabled == enabled)
			{
				return;
			}
			hyperlink.IsEnabled = enabled;
			// Update foreground to reflect the new enabled/disabled state; an enabled link
			// that shows dead-link feedback (strikethrough) keeps the dead-link colour.
			var isDeadLink = ReferenceEquals(hyperlink.TextDecorations, TextDecorations.Strikethrough);
			if (!enabled)
			{
				hyperlink.Foreground = GetDisabledLinkForeground();
			}
			else if (isDeadLink)
			{
				hyperlink.Foreground = DeadLinkForegroundBrush;
			}
			else
			{
				hyperlink.Foreground = MarkdownViewer.HyperlinkBrush;
			}
		}

		private static Brush GetDisabledLinkForeground()
		{
			// In high contrast mode the system grey text brush is used so the colour follows the
			// user's theme.
			return SystemParameters.HighContrast
				? SystemColors.GrayTextBrush
				: DisabledLinkForegroundBrush;
		}

		private void RegisterCommandHandler(IMarkdownCommandHandler handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException(nameof(handler));
			}
			if (string.IsNullOrWhiteSpace(handler.Command))
			{
				throw new ArgumentException("Command must be a non-empty string.", nameof(handler));
			}

			// A later handler with the same command, ignoring case, replaces an earlier one.
			commandHandlers[handler.Command] = handler;
		}

		/// <summary>
		/// Surfaces in-place "this link no longer leads anywhere" feedback the moment
		/// the user clicks.
		/// </summary>
		private static void ShowDeadLinkFeedback(Hyperlink hyperlink, string message)
		{
			hyperlink.Foreground = DeadLinkForegroundBrush;
			hyperlink.TextDecorations = TextDecorations.Strikethrough;
			AutomationProperties.SetHelpText(hyperlink, message);
			hyperlink.ToolTip = message;
			// Zero delay shows the failure message as soon as the pointer rests on the link.
			ToolTipService.SetInitialShowDelay(hyperlink, 0);
		}

		private static void ResetDeadLinkState(Hyperlink hyperlink)
		{
			hyperlink.Foreground = MarkdownViewer.HyperlinkBrush;
			hyperlink.ClearValue(Inline.TextDecorationsProperty);
			hyperlink.ToolTip = null;
			AutomationProperties.SetHelpText(hyperlink, string.Empty);
		}

		private static string ResolveAccessibleLabel(MarkdownInlineElementMatch match)
		{
			if (!string.IsNullOrWhiteSpace(match.Content))
			{
				return match.Content;
			}

			if (match.Attributes.TryGetValue("text", out var label) && !string.IsNullOrWhiteSpace(label))
			{
				return label;
			}

			return null;
		}

		private static string ResolveAccessibleName(MarkdownInlineElementMatch match)
		{
			if (!match.Attributes.TryGetValue("name", out var name) || string.IsNullOrWhiteSpace(name))
			{
				return null;
			}
			return name;
		}
	}
}
