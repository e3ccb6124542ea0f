/*
 * Builds display text for triggers from localized resource strings. GetShortTitle picks title
 * templates by the kind of object hosting the trigger and passes them, with any panel-applied name
 * and the host's display name, to FormatShortTitle. FormatPanelDescriptionForGroupedResult
 * reshapes a multi-line panel description into at most four CRLF-separated lines: the text before
 * the first indented line, the event text, the if clause on its own line, and an else line when
 * one starts at column zero. The helpers below do their replacements through string.Replace.
 */
using Design = Zaldaren.Design;
using System;
namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Resolves short (sidebar / history / toolbox) titles for triggers. Caption preview uses
/// <c>TriggerControl.CreateCaptionTitle</c> instead, which consumes the richer
/// <c>SummaryText</c> / <c>TriggerText</c> API on <c>TriggerData</c> instead.
/// </summary>
internal static class TriggerDisplayTextFormatter
{
    /// <summary>
    /// Resolves the short (sidebar / history / toolbox) title for a trigger. Prefers the
    /// panel-applied <c>TriggerName</c> when the firing host exposes
    /// <see cref="Zaldaren.Design.Triggers.TriggerData.SupportsTriggerName"/>; otherwise falls back
    /// to the per-host generic text. Caption preview uses
    /// <c>TriggerControl.CreateCaptionTitle</c> instead.
    /// </summary>
    /// <param name="trigger">Trigger model object.</param>
    /// <param name="isConditionOnly">True when the trigger has a condition but no action configured.</param>
    /// <param name="includeLayerName">True when slide triggers should include the layer name.</param>
    /// <returns>Short title text, or <c>null</c> when no text can be resolved.</returns>
    internal static string GetShortTitle(
        Zaldaren.Design.Triggers.ITriggerBase trigger,
        bool isConditionOnly = false,
        bool includeLayerName = true)
    {
        // A null trigger, or one whose ITrigger is null, yields null.
        Zaldaren.Design.Triggers.ITrigger? triggerCore = trigger?.ITrigger;

        if (triggerCore is null)
        {
            return null;
        }

        // The panel name is used only when the trigger data reports support for it; otherwise the
        // null name selects the generic templates.
        string panelName = trigger.Data?.SupportsTriggerName == true
            ? trigger.Data.TriggerName
            : null;

        // Slide triggers have no host name and no named default format, so a named slide trigger
        // shows just its panel name.
        string FormatSlideTriggerTitle() => FormatShortTitle(
            panelName,
            isConditionOnly,
            hostDisplayName: null,
            Properties.Resources.VariableUsageSlideTriggerShortTitle,
            Properties.Resources.VariableUsageSlideTriggerConditionShortTitle,
            namedDefaultFormat: null,
            namedConditionFormat: Properties.Resources.VariableUsageNamedSlideTriggerConditionShortTitle);

        // The guarded ISubSlide case comes first, so layers get the layer templates when
        // includeLayerName is true; with it false a layer trigger falls to the slide templates,
        // and hosts of any other type give null.
        return triggerCore switch
        {
            Zaldaren.Design.ISlide =>
                FormatSlideTriggerTitle(),

            Zaldaren.Design.ISubSlide subSlide when includeLayerName =>
                FormatShortTitle(
                    panelName,
                    isConditionOnly,
                    subSlide.DisplayName,
                    Properties.Resources.VariableUsageLayerSlideTriggerShortTitle,
                    Properties.Resources.VariableUsageLayerTriggerConditionShortTitle,
                    Properties.Resources.VariableUsageNamedLayerSlideTriggerShortTitle,
                    Properties.Resources.VariableUsageNamedLayerTriggerConditionShortTitle),

            Zaldaren.Design.ISubSlide =>
                FormatSlideTriggerTitle(),

            Zaldaren.Design.IShape shape =>
                FormatShortTitle(
                    panelName,
                    isConditionOnly,
                    shape.DisplayName,
                    Properties.Resources.VariableUsageShapeTriggerShortTitle,
                    Properties.Resources.VariableUsageShapeTriggerConditionShortTitle,
                    Properties.Resources.VariableUsageNamedShapeTriggerShortTitle,
                    Properties.Resources.VariableUsageNamedShapeTriggerConditionShortTitle),

            _ =>
                null
        };
    }

    private static string FormatShortTitle(
        string panelName,
        bool isConditionOnly,
        string hostDisplayName,
        string defaultTitle,
        string conditionTitle,
        string namedDefaultFormat,
        string namedConditionFormat)
    {
        // With a panel name, {0} is the panel name and {1} the host name; without one, {0} is the
        // host name. For example, a named non-condition slide trigger called Intro returns Intro
        // unchanged, while an unnamed shape trigger fills the shape template with the shape's
        // display name.
        if (panelName is not null)
        {
            if (!isConditionOnly && namedDefaultFormat is null)
            {
                return panelName;
            }

            string panelFormat = isConditionOnly ? namedConditionFormat : namedDefaultFormat;

            return hostDisplayName is null
                ? string.Format(System.Globalization.CultureInfo.CurrentCulture, panelFormat, panelName)
                : string.Format(System.Globalization.CultureInfo.CurrentCulture, panelFormat, panelName, hostDisplayName);
        }

        string title = isConditionOnly ? conditionTitle : defaultTitle;

        return hostDisplayName is null
            ? title
            : string.Format(System.Globalization.CultureInfo.CurrentCulture, title, hostDisplayName);
    }

    internal static string FormatPanelDescriptionForGroupedResult(string panelDescription)
    {
        // Null or empty input is returned unchanged.
        if (string.IsNullOrEmpty(panelDescription))
        {
            return panelDescription;
        }

        string workingText = NormalizeLineEndings(panelDescription);
        // A line break followed by two spaces marks where the indented event lines begin; text
        // without one is flattened into a single trimmed line.
        const string indentedSectionMarker = "\r\n  ";
        int indentedLineBreakIndex = workingText.IndexOf(indentedSectionMarker, StringComparison.Ordinal);

        if (indentedLineBreakIndex < 0)
        {
            string whenOnlyText = CollapseLineBreaks(workingText);
            return CollapseWhitespace(whenOnlyText).Trim();
        }

        string alwaysPlayRaisesText = workingText.Substring(0, indentedLineBreakIndex);
        string alwaysPlayRaisesLine = CollapseWhitespace(CollapseLineBreaks(alwaysPlayRaisesText)).Trim();

        // Indented breaks become spaces, so only line breaks at column zero remain for
        // SplitElseSection to find. For example, A\r\n  B\r\n  C gives the first line A and the
        // event text B C.
        string eventText = CollapseIndentedLineBreaks(
            workingText.Substring(indentedLineBreakIndex + indentedSectionMarker.Length));

        SplitElseSection(eventText, out string whenAndIfText, out string elseSection);

        string whenText = CollapseLineBreaks(whenAndIfText);
        string whenCollapsed = CollapseWhitespace(whenText).Trim();
        string whenLine = InsertIfLineBreak(whenCollapsed);

        if (elseSection == null)
        {
            return alwaysPlayRaisesLine + "\r\n" + whenLine;
        }

        string elseText = CollapseLineBreaks(elseSection);
        string elseCollapsed = CollapseWhitespace(elseText).Trim();

        return alwaysPlayRaisesLine + "\r\n" + whenLine + "\r\n" + elseCollapsed;
    }

    private static void SplitElseSection(string eventText, out string whenAndIfText, out string elseSection)
    {
        elseSection = null;
        whenAndIfText = eventText;

        // The prefix is the literal text of the else template before its placeholder, so the split
        // follows whatever wording the resource holds.
        string elseLinePrefix = GetElseLinePrefix();

        if (string.IsNullOrEmpty(elseLinePrefix))
        {
            return;
        }

        const string lineBreak = "\r\n";
        string separatorWithPrefix = lineBreak + elseLinePrefix;
        int elseLineIndex = eventText.IndexOf(separatorWithPrefix, StringComparison.Ordinal);

        // If the full prefix is not found and it ends in whitespace, the search is retried with
        // the prefix trimmed; a prefix of X plus a space, for example, is retried as X.
        if (elseLineIndex < 0)
        {
            string prefixWithoutTrailingSpace = elseLinePrefix.TrimEnd();

            if (prefixWithoutTrailingSpace.Length > 0 && prefixWithoutTrailingSpace.Length != elseLinePrefix.Length)
            {
                separatorWithPrefix = lineBreak + prefixWithoutTrailingSpace;
                elseLineIndex = eventText.IndexOf(separatorWithPrefix, StringComparison.Ordinal);
            }
        }

        if (elseLineIndex < 0)
        {
            return;
        }

        whenAndIfText = eventText.Substring(0, elseLineIndex);
        // The else section starts after the line break and keeps the prefix itself.
        elseSection = eventText.Substring(elseLineIndex + lineBreak.Length);
    }

    private static string GetElseLinePrefix()
    {
        string format = Zaldaren.Design.Properties.Resources.LegacyPanelElseTriggerFormatString;
        int placeholderIndex = format.IndexOf("{0}", StringComparison.Ordinal);

        if (placeholderIndex < 0)
        {
            // A template without {0} is used whole as the prefix.
            return format;
        }

        return format.Substring(0, placeholderIndex);
    }

    private static string InsertIfLineBreak(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        string ifKeyword = Zaldaren.Design.Properties.Resources.TriggerIf;

        if (string.IsNullOrEmpty(ifKeyword))
        {
            return text;
        }

        // Requiring a space on each side stops the keyword from matching inside a longer word, and
        // only the first match is split. With the keyword written as K, a b K c becomes a b, a
        // line break, then K c.
        string keywordWithSpaces = " " + ifKeyword + " ";
        int keywordIndex = text.IndexOf(keywordWithSpaces, StringComparison.Ordinal);

        if (keywordIndex < 0)
        {
            return text;
        }

        string whenClause = text.Substring(0, keywordIndex).TrimEnd();
        string ifClause = text.Substring(keywordIndex + 1).TrimStart();

        return whenClause + "\r\n" + ifClause;
    }

    private static string CollapseWhitespace(string text)
    {
        // Repeats until no double space remains, since one pass turns four spaces into two; tabs
        // and other whitespace are left as they are.
        while (!string.IsNullOrEmpty(text) && text.Contains("  "))
        {
            text = ReplaceOrdinal(text, "  ", " ");
        }

        return text;
    }

    private static string CollapseIndentedLineBreaks(string text)
    {
        return ReplaceOrdinal(text, "\r\n  ", " ");
    }

    private static string CollapseLineBreaks(string text)
    {
        return ReplaceOrdinal(text, "\r\n", " ");
    }

    private static string NormalizeLineEndings(string text)
    {
        // CRLF is turned into LF first so that the lone-CR step does not double existing pairs,
        // and then every LF becomes CRLF. For example, a\rb\r\nc\nd ends as a, b, c and d joined
        // by CRLF.
        return ReplaceOrdinal(ReplaceOrdinal(ReplaceOrdinal(text, "\r\n", "\n"), "\r", "\n"), "\n", "\r\n");
    }

    private static string ReplaceOrdinal(string text, string oldValue, string newValue)
    {
        // string.Replace with string arguments compares ordinally.
        return text.Replace(oldValue, newValue);
    }
}
