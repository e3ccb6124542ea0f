/*
 * Eight keys numbered 0 to 7 in order, from Review at 0 to ReviewRpc at 7.
 */
namespace Zaldaren.Ioc;

public enum UploadClientKeys
{
    Review,

    TeamSlides,

    Lift,

    ReviewItemPublish,

    TeamSlidesPublish,

    LiftPublish,

    LocalAppData,

    ReviewRpc
}
