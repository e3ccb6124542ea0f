using System.Collections.Generic;
using Zaldaren.Player;

namespace Zaldaren.Design.PreviewModel
{
    /// <summary>
    /// A notification the previewed player sends to the host, under the name the player posts it
    /// with. The preview relays each of AllNotificationTypes as NotificationReceived.
    /// </summary>
    public sealed class PreviewNotification
    {
        private PreviewNotification(string playerPreviewNotificationName)
        {
            PlayerPreviewNotificationName = playerPreviewNotificationName;
        }

        public string PlayerPreviewNotificationName { get; }

        public static IReadOnlyList<PreviewNotification> AllNotificationTypes { get; } = new[]
        {
            new PreviewNotification(PlayerCommand.PreviewCloseAllWebobject),
            new PreviewNotification(PlayerCommand.PreviewClicked),
            new PreviewNotification(PlayerCommand.PreviewEmailTo),
            new PreviewNotification(PlayerCommand.PreviewEmailResults),
            new PreviewNotification(PlayerCommand.PreviewOpenSwf),
            new PreviewNotification(PlayerCommand.PreviewOpenUrl),
            new PreviewNotification(PlayerCommand.PreviewOpenVideo),
            new PreviewNotification(PlayerCommand.PreviewOpenWebobject),
            new PreviewNotification(PlayerCommand.PreviewPrintResults),
            new PreviewNotification(PlayerCommand.PreviewPrintSlide),
            new PreviewNotification(PlayerCommand.PreviewReplay),
            new PreviewNotification(PlayerCommand.PreviewSlideComplete),
            new PreviewNotification(PlayerCommand.PreviewSlideLayerComplete),
            new PreviewNotification(PlayerCommand.PreviewSlideMissing),
            new PreviewNotification(PlayerCommand.PreviewZoomImage),
            new PreviewNotification(PlayerCommand.PreviewPictureInPicture),
            new PreviewNotification(PlayerCommand.PreviewFullScreen)
        };

        public override string ToString() => PlayerPreviewNotificationName;
    }
}
