/*
 * For any marker animation other than None, starts a fill and sets the line style on the given
 * vector data.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Enums;

namespace Zaldaren.Design.Publish;

public static class MarkerAnimationPublisher
{
    public static void Publish(MarkerAnimation markerAnimation, bwVectorData bwVectorData)
    {
        if (markerAnimation != MarkerAnimation.None)
        {
            bwVectorData.StartFill();
            bwVectorData.SetLineStyle();
        }
    }
}
