/*
 * A content control that parses its Markdown property with Markdig and shows the rendered elements
 * stacked in a panel. A change of Markdown, CompactLists or DocumentFontSize clears and rebuilds
 * the whole panel, while ShowActionButtons and IsBusy only update elements already rendered.
 * Inline, literal and block handlers live in static lists shared by all viewers and guarded by one
 * lock. Each render copies these lists into the viewer's renderer, so a registration takes effect
 * at the next render. Links hooked by AttachHyperlinkNavigation are passed to the application's
 * link opener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Markdig;
using Markdig.Syntax;
using System.Windows;
using System.Windows.Navigation;

namespace Zaldaren.Wpf.Controls.MarkdownViewer;

public class MarkdownViewer : ContentControl
{
    /// <summary>
    /// Shared frozen brush for link text, available to other rendering classes in the assembly.
    /// </summary>
    internal static readonly Brush HyperlinkBrush = Colors.MakeFrozenBrush("#227AC6");

    public static readonly DependencyProperty MarkdownProperty = DependencyProperty.Register(
        nameof(Markdown), typeof(string), typeof(MarkdownViewer), new PropertyMetadata(string.Empty, OnMarkdownChanged));

    public static readonly DependencyProperty ShowActionButtonsProperty = DependencyProperty.Register(
        nameof(ShowActionButtons), typeof(bool), typeof(MarkdownViewer), new PropertyMetadata(true, OnShowActionButtonsChanged));

    public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
        nameof(IsBusy), typeof(bool), typeof(MarkdownViewer), new PropertyMetadata(false, OnIsBusyChanged));

    public static readonly DependencyProperty CompactListsProperty = DependencyProperty.Register(
        nameof(CompactLists), typeof(bool), typeof(MarkdownViewer), new PropertyMetadata(false, OnRenderOptionChanged));

    /// <summary>
    /// NaN means unset; rendering then falls back to the default document font size.
    /// </summary>
    public static readonly DependencyProperty DocumentFontSizeProperty = DependencyProperty.Register(
        nameof(DocumentFontSize), typeof(double), typeof(MarkdownViewer), new PropertyMetadata(double.NaN, OnRenderOptionChanged));

    private readonly StackPanel contentPanel;
    /// <summary>
    /// One renderer per viewer, reused for every render and reconfigured before each one.
    /// </summary>
    private readonly MarkdownRenderer markdownRenderer = new MarkdownRenderer();

    public string Markdown
    {
        get => (string)GetValue(MarkdownProperty);
        set => SetValue(MarkdownProperty, value);
    }

    public bool ShowActionButtons
    {
        get => (bool)GetValue(ShowActionButtonsProperty);
        set => SetValue(ShowActionButtonsProperty, value);
    }

    public bool IsBusy
    {
        get => (bool)GetValue(IsBusyProperty);
        set => SetValue(IsBusyProperty, value);
    }

    public bool CompactLists
    {
        get => (bool)GetValue(CompactListsProperty);
        set => SetValue(CompactListsProperty, value);
    }

    public double DocumentFontSize
    {
        get => (double)GetValue(DocumentFontSizeProperty);
        set => SetValue(DocumentFontSizeProperty, value);
    }

    /// <summary>
    /// A single lock guards all three handler lists and the snapshots taken from them.
    /// </summary>
    private static readonly object GlobalHandlersLock = new object();
    private static readonly List<IMarkdownInlineElementHandler> InlineElementHandlers = new List<IMarkdownInlineElementHandler>();
    private static readonly List<IMarkdownLiteralInlineHandler> LiteralInlineHandlers = new List<IMarkdownLiteralInlineHandler>();
    private static readonly List<IMarkdownBlockElementHandler> BlockElementHandlers = new List<IMarkdownBlockElementHandler>();

    /// <summary>
    /// Returns a new array that merges inline and block tag names, with names differing only in
    /// case kept once.
    /// </summary>
    public static IReadOnlyCollection<string> RegisteredInlineTagNames
    {
        get
        {
            lock (GlobalHandlersLock)
            {
                return InlineElementHandlers.Select(handler => handler.TagName)
                    .Concat(BlockElementHandlers.Select(handler => handler.TagName))
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .ToArray();
            }
        }
    }

    public MarkdownViewer()
    {
        contentPanel = new StackPanel();
        Content = contentPanel;
    }

    /// <summary>
    /// Replaces any handler with the same tag name, ignoring case, and appends the new one at the
    /// end. A null handler or blank tag name throws before the lists are touched.
    /// </summary>
    public static void RegisterInlineElementHandler(IMarkdownInlineElementHandler handler)
    {
        if (handler is null)
        {
            throw new ArgumentNullException(nameof(handler));
        }

        if (string.IsNullOrWhiteSpace(handler.TagName))
        {
            throw new ArgumentException("Tag name must be a non-empty string.", nameof(handler));
        }

        lock (GlobalHandlersLock)
        {
            InlineElementHandlers.RemoveAll(existing => string.Equals(existing.TagName, handler.TagName, StringComparison.OrdinalIgnoreCase));
            InlineElementHandlers.Add(handler);
        }
    }

    /// <summary>
    /// Literal handlers have no tag, so a new handler replaces one of the same runtime type.
    /// </summary>
    public static void RegisterLiteralInlineHandler(IMarkdownLiteralInlineHandler handler)
    {
        if (handler is null)
        {
            throw new ArgumentNullException(nameof(handler));
        }

        lock (GlobalHandlersLock)
        {
            var handlerType = handler.GetType();
            LiteralInlineHandlers.RemoveAll(existing => existing.GetType() == handlerType);
            LiteralInlineHandlers.Add(handler);
        }
    }

    /// <summary>
    /// Same replace-by-tag rule as for inline handlers, kept in a separate list.
    /// </summary>
    public static void RegisterBlockElementHandler(IMarkdownBlockElementHandler handler)
    {
        if (handler is null)
        {
            throw new ArgumentNullException(nameof(handler));
        }

        if (string.IsNullOrWhiteSpace(handler.TagName))
        {
            throw new ArgumentException("Tag name must be a non-empty string.", nameof(handler));
        }

        lock (GlobalHandlersLock)
        {
            BlockElementHandlers.RemoveAll(existing => string.Equals(existing.TagName, handler.TagName, StringComparison.OrdinalIgnoreCase));
            BlockElementHandlers.Add(handler);
        }
    }

    /// <summary>
    /// Hooks navigation only for links that have a target URI; other links are left untouched.
    /// </summary>
    public static void AttachHyperlinkNavigation(Hyperlink hyperlink)
    {
        if (hyperlink is null || hyperlink.NavigateUri is null)
        {
            return;
        }

        hyperlink.RequestNavigate += OnHyperlinkRequestNavigate;
    }

    public void Refresh()
    {
        RenderMarkdown(Markdown ?? string.Empty);
    }

    /// <summary>
    /// Clearing comes first, so blank input leaves the viewer empty. Options and handler snapshots
    /// are set before parsing so the render sees current values, and null elements from the
    /// renderer are dropped. Action buttons and command links are refreshed last because both act
    /// on the new elements.
    /// </summary>
    private void RenderMarkdown(string markdown)
    {
        contentPanel.Children.Clear();

        if (string.IsNullOrWhiteSpace(markdown))
        {
            return;
        }

        markdownRenderer.CompactLists = CompactLists;
        markdownRenderer.FontSize = double.IsNaN(DocumentFontSize) ? MarkdownTextDefaults.FontSize : DocumentFontSize;

        lock (GlobalHandlersLock)
        {
            markdownRenderer.InlineElementHandlers = InlineElementHandlers.ToArray();
            markdownRenderer.LiteralInlineHandlers = LiteralInlineHandlers.ToArray();
            markdownRenderer.BlockElementHandlers = BlockElementHandlers.ToArray();
        }

        var document = Markdig.Markdown.Parse(markdown, MarkdownRenderer.Pipeline);
        var elements = markdownRenderer.Render(document, markdown);

        foreach (var element in elements.Where(element => element is not null))
        {
            contentPanel.Children.Add(element);
        }

        ApplyActionButtonEnabledState();
        RefreshCommandLinks();
    }

    /// <summary>
    /// Passes every hyperlink found in the rendered content to the link handler's availability
    /// refresh.
    /// </summary>
    private void RefreshCommandLinks()
    {
        foreach (var hyperlink in FindHyperlinks(contentPanel))
        {
            MarkdownLinkInlineElementHandler.RefreshCommandAvailability(hyperlink);
        }
    }

    /// <summary>
    /// Depth-first walk of the logical tree that also descends into each hyperlink after yielding
    /// it.
    /// </summary>
    private static IEnumerable<Hyperlink> FindHyperlinks(DependencyObject element)
    {
        foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
        {
            if (child is Hyperlink hyperlink)
            {
                yield return hyperlink;
            }

            foreach (var nested in FindHyperlinks(child))
            {
                yield return nested;
            }
        }
    }

    /// <summary>
    /// Only top-level Panel children that hold a MarkdownActionButton are touched. The search goes
    /// down through Panel children only, so buttons inside other kinds of containers are not
    /// reached.
    /// </summary>
    private void ApplyActionButtonEnabledState()
    {
        foreach (var child in contentPanel.Children)
        {
            if (child is Panel panel && ContainsActionButton(panel))
            {
                SetActionButtonsEnabled(panel, ShowActionButtons);
            }
        }
    }

    /// <summary>
    /// Sets IsEnabled on each MarkdownActionButton found through nested Panels.
    /// </summary>
    private static void SetActionButtonsEnabled(DependencyObject element, bool isEnabled)
    {
        if (element is MarkdownActionButton actionButton)
        {
            actionButton.IsEnabled = isEnabled;
            return;
        }

        if (element is not Panel panel)
        {
            return;
        }

        foreach (var child in panel.Children)
        {
            if (child is DependencyObject dependencyObject)
            {
                SetActionButtonsEnabled(dependencyObject, isEnabled);
            }
        }
    }

    private static bool ContainsActionButton(DependencyObject element)
    {
        if (element is MarkdownActionButton)
        {
            return true;
        }

        if (element is not Panel panel)
        {
            return false;
        }

        foreach (var child in panel.Children)
        {
            if (child is DependencyObject dependencyObject && ContainsActionButton(dependencyObject))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The event is marked handled before the null check, so default navigation never runs for
    /// these links; the absolute URI goes to CommonUtils.OpenLink.
    /// </summary>
    private static void OnHyperlinkRequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        e.Handled = true;

        if (e.Uri is null)
        {
            return;
        }

        CommonUtils.OpenLink(e.Uri.AbsoluteUri);
    }

    /// <summary>
    /// Renders from the new value, treating null as empty.
    /// </summary>
    private static void OnMarkdownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MarkdownViewer viewer)
        {
            viewer.RenderMarkdown(e.NewValue as string ?? string.Empty);
        }
    }

    /// <summary>
    /// List compaction and font size affect every element, so the whole document is rendered again.
    /// </summary>
    private static void OnRenderOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MarkdownViewer viewer)
        {
            viewer.Refresh();
        }
    }

    /// <summary>
    /// Only updates the enabled state of existing buttons, without rendering again.
    /// </summary>
    private static void OnShowActionButtonsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MarkdownViewer viewer)
        {
            viewer.ApplyActionButtonEnabledState();
        }
    }

    /// <summary>
    /// Checks command link availability again without rendering again.
    /// </summary>
    private static void OnIsBusyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is MarkdownViewer viewer)
        {
            viewer.RefreshCommandLinks();
        }
    }
}
