/*
 * Eight keys with implicit values 0 to 7, assigned in declaration order.
 */
namespace Zaldaren.Ioc;

public enum SynchronizerKeys
{
    Characters,

    Templates,

    ReviewItems,

    Products,

    VersionStatus,

    TeamSlidesFolders,

    TeamSlidesTemplates,

    Notifications
}
