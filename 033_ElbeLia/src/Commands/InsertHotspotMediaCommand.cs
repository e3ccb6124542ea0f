using Zaldaren.Design.Commands;
namespace ElbeLia.Commands;

public sealed class InsertHotspotMediaCommand : BaseCommand
{
    internal InsertHotspotMediaCommand()
    {

    }

    public override string Text => Properties.Resources.Hotspot;

    public override string ToolTipTitle => Properties.Resources.InsertHotspotInteraction;

    protected override void OnUpdate()
    {
        
    }

    /// <summary>
    /// Expects values[0] to be a LabeledGraphicInteraction. An empty argument list or any other
    /// type does nothing.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        if (!IsNullOrEmpty(values))
        {
            object value0 = values[0];
            if (value0 is LabeledGraphicInteraction hi)
            {
                // If the user cancels the media browser, the graphic keeps its current image.
                if (new MediaBrowser().Browse(out string file))
                {
                    var image = hi.GetImage();

                    var shape = ShapeFactory.Create<InteractionPicture>(shape =>
                    {
                        shape.Initialize(hi.Slide as ISlide, file);
                    });
                    
                    // The old image is detached only after the new picture exists, so a failed
                    // creation leaves the existing image in place.
                    if(shape != null)
                    {
                        if(image != null)
                        {
                            image.Parent = null;
                            hi.Shapes.Remove(image);
                        }

                        shape.Parent = hi;
                        shape.Center(hi.Location);
                        // Sent to the back so it sits beneath the interaction's other shapes.
                        shape.SendToBack();
                    }
                }
            }
        }
    }
}
