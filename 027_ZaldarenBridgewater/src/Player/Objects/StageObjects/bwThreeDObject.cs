using System.Xml.Serialization;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects;

public class bwThreeDObject : bwStageObject
{
    public bwThreeDObject() { }
    public bwThreeDObject(DrawingTheme drawingTheme) : base(drawingTheme) { }

    /// <summary>
    /// Element name this stage object is written under in the slide XML.
    /// </summary>
    public const string XML_NODE_NAME = "object3d";

    /// <summary>
    /// The model file goes with the slide as well as the object itself.
    /// </summary>
    public override void AddSlideMapAsset(SlideMap.bwSlideMapRef slideRef)
    {
        base.AddSlideMapAsset(slideRef);
        Data?.ThreeDObjectData?.AddSlideMapAsset(slideRef);
    }
}
