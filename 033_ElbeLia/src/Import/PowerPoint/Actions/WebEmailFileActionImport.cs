/*
 * Turns a hyperlink in an imported slide into a trigger that opens a web address or local file, or
 * sends an email. FromHyperlink resolves the hyperlink's relationship in its parent part to a URI,
 * resolving relative ones against the presentation's path. It keeps only existing files and
 * mailto, http and https targets. The trigger methods then pick the email or open action from the
 * stored flag.
 */
using Zaldaren.Design.Triggers;
using DocumentFormat.OpenXml.Drawing;
using ElbeLia.Import.PowerPoint.OpenXml;
using ElbeLia.Import.PowerPoint.Slides;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ElbeLia.Import.PowerPoint.Actions;

internal class WebEmailFileActionImport : ActionImport
{
	public static WebEmailFileActionImport FromHyperlink(HyperlinkType hyperlink, ActionEventType eventType, ActionContext actionContext)
	{
		var relationshipId = OpenXmlTypes.Nullable(hyperlink.Id);
		if (relationshipId == null)
		{
			PowerPointImportLog.AssertFail("Cannot get relationship ID");
			return null;
		}

		// Missing IDs or relationships are logged as assertion failures and yield no action.
		var relationship = actionContext.ParentPart.HyperlinkRelationships.FirstOrDefault(rel => rel.Id == relationshipId);
		if (relationship == null)
		{
			PowerPointImportLog.AssertFail("Cannot get relationship");
			return null;
		}

		Uri uri;

		if (relationship.Uri.IsAbsoluteUri)
		{
			uri = relationship.Uri;
		}
		else
		{
			var baseUri = new Uri(actionContext.OriginalPptxFilePathAndName, UriKind.Absolute);
			// Relative targets are stored URL-encoded, for example a space as %20. They are
			// resolved against the presentation's own path as stored, and LocalPath decodes them
			// once, so that it points to the real file.
			var relativeUri = relationship.Uri.OriginalString;

			// For example, a deck at C:\Decks\a.pptx with target Docs/My%20Notes.pdf resolves to
			// the local path C:\Decks\Docs\My Notes.pdf.
			uri = new Uri(baseUri, relativeUri);
		}

		// A file link is kept as a decoded local path, and only when that file exists at import
		// time.
		if (uri.IsFile)
		{
			if (File.Exists(uri.LocalPath))
			{
				return new WebEmailFileActionImport(eventType, actionContext, uri.LocalPath, isEmail: false);
			}
			else
			{
				PowerPointImportLog.AssertFail("File not found");
				return null;
			}
		}

		switch (uri.Scheme.ToLowerInvariant())
		{
			case "mailto":
				return new WebEmailFileActionImport(eventType, actionContext, uri.AbsoluteUri, isEmail: true);

			case "http":
			case "https":
				return new WebEmailFileActionImport(eventType, actionContext, uri.AbsoluteUri, isEmail: false);

			// Any other scheme, such as ftp, is dropped without an assertion.
			default:
				return null;
		}
	}

	private string Address { get; }

	private bool IsEmail { get; }

	private WebEmailFileActionImport(ActionEventType eventType, ActionContext actionContext, string address, bool isEmail)
		: base(eventType, actionContext)
	{
		Address = address;
		IsEmail = isEmail;
	}

	public override ITriggerBase? CreateShapeTrigger(IReadOnlyList<SourceSlide> sourceSlides)
	{
		ITriggerBase trigger = TriggerBaseCreator.Create();
		trigger.Data.OnStringEvent = OnStringEvent;

		if (IsEmail)
		{
			trigger.Data.Action = Zaldaren.Design.Triggers.Action.sendEmail;
			trigger.Data.Email = Address;
		}
		else
		{
			trigger.Data.Action = Zaldaren.Design.Triggers.Action.jumpToFileUrl;
			trigger.Data.Open = Address;
		}

		return trigger;
	}

	public override ITriggerBase? CreateTextLinkTrigger(string hyperlinkText, IReadOnlyList<SourceSlide> sourceSlides)
	{
		// Unlike the shape trigger, a text link uses the hyperlink trigger type and also stores
		// the link text as custom string data.
		var trigger = TriggerBaseCreator.CreateHyperLinkTrigger();
		if (IsEmail)
		{
			trigger.Data.Action = Zaldaren.Design.Triggers.Action.sendEmail;
			trigger.Data.Email = Address;
		}
		else
		{
			trigger.Data.Action = Zaldaren.Design.Triggers.Action.jumpToFileUrl;
			trigger.Data.Open = Address;
		}

		trigger.Data.OnStringEvent = OnStringEvent;

		trigger.Data.CustomActionData.StringData = hyperlinkText;

		return trigger;
	}
}
