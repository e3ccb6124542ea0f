/*
 * Chooses the marquee for the team slides view from the connection status and from whether the
 * manifest holds any templates. Disconnected pairs its message with a NullButton. Unavailable
 * pairs its message with a ZaldarenStatusButton. Connected returns a NullMarquee.
 */
using System;
using System.Linq;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Resources.Properties;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;

internal static class MarqueeFactory
{
	public static IMarquee Create(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus)
	{
		switch (connectionStatus)
		{
			case ConnectionStatus.Disconnected:
				// Any() only decides which message is shown; the button is the same for both
				// branches.
				return teamSlidesManifest.Templates.Any()
					? new Marquee(Resources.Properties.Resources.DisconnectedWithTeamSlides, new NullButton())
					: new Marquee(Resources.Properties.Resources.DisconnectedWithoutTeamSlides, new NullButton());
			case ConnectionStatus.Unavailable:
				return teamSlidesManifest.Templates.Any()
					? new Marquee(Resources.Properties.Resources.UnavailableWithTeamSlides, new ZaldarenStatusButton())
					: new Marquee(Resources.Properties.Resources.UnavailableWithoutTeamSlides, new ZaldarenStatusButton());
			case ConnectionStatus.Connected:
				return new NullMarquee();
			default:
				// An undefined ConnectionStatus value throws, reporting the value it received.
				throw new ArgumentOutOfRangeException(nameof(connectionStatus), connectionStatus, null);
		}
	}
}
