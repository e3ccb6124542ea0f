using System;
using System.Linq;
using System.Web;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Shapes;
using ElbeLia.Import.PowerPoint.Slides;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using System.Collections.Generic;

namespace ElbeLia.Import.PowerPoint.Actions;

internal record ActionContext(
    string OriginalPptxFilePathAndName,
    int? ContainingOriginalSlideIndex,
    OpenXmlPart ParentPart);

internal abstract class ActionImport
{
    /// <summary>
    ///     Gets the ActionImport objects referred to by actions the an OpenXml element.
    /// </summary>
    /// <param name="shapelike">
    /// The shape or (mainly in this case) shape-like element from which to get the actions.
    /// </param>
    /// <param name="actionContext">
    /// The object referencing the parent element and details about the PPTX file being imported.
    /// </param>
    /// <returns>
    /// An enumeration containing any actions referenced.
    /// </returns>
    public static IEnumerable<ActionImport>
        FromShapelike(
            Shapelike shapelike,
            ActionContext actionContext)
        => FromElement(shapelike.NonVisualDrawingPropertiesElement, actionContext);

    /// <summary>
    ///     Gets the ActionImport objects referred to by actions the an OpenXml element.
    /// </summary>
    /// <param name="runProperties">
    /// The run properties element from which to get the actions.
    /// </param>
    /// <param name="actionContext">
    /// The object referencing the parent element and details about the PPTX file being imported.
    /// </param>
    /// <returns>
    /// An enumeration containing any actions referenced.
    /// </returns>
    public static IEnumerable<ActionImport>
        FromRunProperties(
            RunProperties runProperties,
            ActionContext actionContext)
        => FromElement(runProperties, actionContext);

    /// <summary>
    ///     Determines whether actions are defined in the specified <see cref="RunProperties" />.
    /// </summary>
    /// <param name="runProperties">
    /// The <see cref="RunProperties"/> to check.
    /// </param>
    /// <returns>
    /// <c>true</c> if actions are defined for the specified
    /// <see cref="RunProperties"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool RunPropertiesHasAction(RunProperties runProperties)
        => runProperties is not null
        && (runProperties.Elements<HyperlinkOnClick>().Any()
            || runProperties.Elements<HyperlinkOnHover>().Any()
            || runProperties.Elements<HyperlinkOnMouseOver>().Any());

    public abstract ITriggerBase CreateShapeTrigger(IReadOnlyList<SourceSlide> sourceSlides);

    public abstract ITriggerBase CreateTextLinkTrigger(string hyperlinkText, IReadOnlyList<SourceSlide> sourceSlides);

    private ActionEventType EventType { get; }
    protected ActionContext ActionContext { get; }

    /// <summary>
    /// Only click and hover events map to trigger event names; any other event type throws.
    /// </summary>
    protected string OnStringEvent => EventType switch
    {
        ActionEventType.MouseClick => "OnClick",
        ActionEventType.MouseOver => "OnMouseHover",
        _ => throw new Exception("Invalid event type"),
    };

    protected ActionImport(
        ActionEventType eventType,
        ActionContext actionContext)
    {
        EventType = eventType;
        ActionContext = actionContext;
    }

    /// <summary>
    /// A null element yields nothing, so callers may pass shapes without non-visual properties or
    /// runs without properties.
    /// </summary>
    public static IEnumerable<ActionImport>
        FromElement(
            OpenXmlElement element,
            ActionContext actionContext)
    {
        if (element is null)
        {
            yield break;
        }

        // At most one click action and one hover action are produced per element, each taken from
        // the first matching child.
        if (element.GetFirstChild<HyperlinkOnClick>() is { } clickHyperlink
            && FromHyperlink(clickHyperlink, ActionEventType.MouseClick, actionContext) is { } clickAction)
        {
            yield return clickAction;
        }

        // PowerPoint OpenXML actually uses MouseOver for these for some reason.
        if ((element.GetFirstChild<HyperlinkOnHover>() as HyperlinkType
            ?? element.GetFirstChild<HyperlinkOnMouseOver>() as HyperlinkType) is { } hoverHyperlink
            && FromHyperlink(hoverHyperlink, ActionEventType.MouseOver, actionContext) is { } hoverAction)
        {
            yield return hoverAction;
        }
    }

    private static ActionImport? FromHyperlink(
        HyperlinkType hyperlink,
        ActionEventType eventType,
        ActionContext actionContext)
    {
        // A hyperlink with no action attribute is a plain relationship link, so it goes straight
        // to the web, e-mail or file handling.
        var actionText = hyperlink.Action.Nullable();

        // Try to get file/website
        if (actionText == null)
        {
            return WebEmailFileActionImport.FromHyperlink(hyperlink, eventType, actionContext);
        }

        var actionTextParts = actionText.Split(new[] { "://", "?" }, StringSplitOptions.None);
        // Should have 3 parts: ppaction, <action>; <subaction parameters> (though last is optional)
        if (actionTextParts.Length < 2
            || actionTextParts[0] != "ppaction")
        {
            PowerPointImportLog.AssertFail("Invalid action text");
            return null;
        }

        var actionSubType = actionTextParts[1];
        var actionParameters =
            HttpUtility.ParseQueryString(actionTextParts.Length > 2 ? actionTextParts[2] : "");
        switch (actionSubType)
        {
            case "hlinkshowjump":
                return CreateShowJumpAction(actionParameters, eventType, actionContext);
            case "hlinksldjump":
                return CreateSlideJumpAction(hyperlink, eventType, actionContext);
            case "hlinkfile":
            // File and presentation links are handled the same way as a URL, through the
            // hyperlink's relationship.
            case "hlinkpres": // Not sure how to handle these, so just emulate like a URL
                return WebEmailFileActionImport.FromHyperlink(hyperlink, eventType, actionContext);

            // These sub-actions are recognised but have no equivalent here, so they yield no
            // action and log nothing.
            case "noaction":
            case "media":
            case "macro":
            case "customshow":
            case "ole":
            case "program":
                return null;

            // An unknown sub-action is logged and skipped rather than thrown, so one bad link does
            // not stop the import.
            default:
                PowerPointImportLog.AssertFail("Unrecognized action type text");
                return null;
        }
    }

    private static ActionImport? CreateShowJumpAction(
        System.Collections.Specialized.NameValueCollection actionParameters,
        ActionEventType eventType,
        ActionContext actionContext)
    {
        var jump = actionParameters.GetValues("jump") ?? Array.Empty<string>();
        // Exactly one jump value is needed; a missing or repeated "jump" key is logged and yields
        // no action.
        if (jump.Length != 1)
        {
            PowerPointImportLog.AssertFail("Cannot get target slide");
            return null;
        }

        var gotoSlide = jump[0];
        // A numeric jump value is a 1-based slide number, so "jump=3" becomes index 2. Any other
        // text, such as a named target, is resolved by FromTargetText.
        if (int.TryParse(gotoSlide, out var slideNumber))
        {
            PowerPointImportLog.Assert(slideNumber > 0, "Unexpected slide number");
            return SlideJumpActionImport.FromSlideIndex(eventType, slideNumber - 1, actionContext);
        }
        return SlideJumpActionImport.FromTargetText(eventType, gotoSlide, actionContext);
    }

    private static ActionImport? CreateSlideJumpAction(
        HyperlinkType hyperlink,
        ActionEventType eventType,
        ActionContext actionContext)
    {
        var targetSlideId = hyperlink.Id.Nullable();
        if (targetSlideId == null)
        {
            PowerPointImportLog.AssertFail("Cannot get target slide relationship ID");
            return null;
        }

        // The relationship id is looked up on ParentPart, so the context must carry the part that
        // owns this element's relationships.
        if (!actionContext.ParentPart.TryGetPartById(targetSlideId, out var part))
        {
            PowerPointImportLog.AssertFail("Cannot get target part");
            return null;
        }

        if (part is not SlidePart slidePart)
        {
            PowerPointImportLog.AssertFail("Target part is not slide");
            return null;
        }

        // NumberFromSlidePart is 1-based here as well, so 1 is subtracted to get the slide index.
        var slideNumber = slidePart.NumberFromSlidePart();
        return SlideJumpActionImport.FromSlideIndex(eventType, slideNumber - 1, actionContext);
    }
}
