/*
 * Lists the three hotspot outline shapes: oval, rectangle and freeform.
 */
namespace ElbeLia.UI.Interaction.FormView
{
    public enum HotspotType
    {
        Oval,
        Rectangle,
        Freeform
    }
}
