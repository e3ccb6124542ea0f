/*
 * Supplies open settings under which the Open XML SDK replaces every malformed relationship URI
 * with one fixed placeholder address.
 */
using System;
using DocumentFormat.OpenXml.Packaging;

namespace ElbeLia.Import.PowerPoint.OpenXml;

internal class UriRelationshipErrorHandler : RelationshipErrorHandler {
	public static OpenSettings OpenSettings() => new OpenSettings {
		RelationshipErrorHandlerFactory = _ => new UriRelationshipErrorHandler()
	};

	public override string Rewrite(Uri partUri, string id, string uri) => "https://broken-link";
}
