/*
 * Base for scenes that hold messages rather than authored content: subclasses supply the slides,
 * and this base builds a scene object flagged as a message scene with the given name as its id.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish;

public abstract class MessageScene : InfiniteLifetimeMarshalByRefObject, IPlayerScene
{
    public const string BaseName = "MsgScene";

    private readonly string messageSceneName;

    protected MessageScene(string messageSceneName)
    {
        this.messageSceneName = messageSceneName;
    }

    public abstract IList<IPlayerSlide> GetSlides(IPlayerService service);

    public string Id => this.messageSceneName;

    public bwScene GetSceneObject(IPlayerService service)
    {
        // The scene name is used as the id; the second argument is an empty string.
        return new bwScene(this.Id, string.Empty, false)
        {
            FriendlyName = "Message Scene",
            IsMessageScene = true
        };
    }

    public IPlayerSlide GetStartSlide(IPlayerService service)
    {
        // No start slide is defined for message scenes.
        return null;
    }

    public IList<IPlayerSlideDraw> GetSlideDraws(IPlayerService service)
    {
        // Returns a new empty list on each call.
        return new List<IPlayerSlideDraw>();
    }
}
