/*
 * Maps a service denial reason to a specific exception type; any other reason, including null,
 * yields ReviewItemUnknownException.
 */
using System;
namespace Zaldaren.Design.Publish.ThreeSixty.Model;

public static class ReviewStackPublishingExceptionFactory
{
	public static Exception CreateException(string denialReason)
	{
		return denialReason switch
		{
			"soft_deleted" => new ReviewItemSoftDeletedException(),
			"access_denied" => new ReviewItemAccessDeniedException(),
			"unowned" => new ReviewItemUnownedException(),
			_ => new ReviewItemUnknownException()
		};
	}
}
