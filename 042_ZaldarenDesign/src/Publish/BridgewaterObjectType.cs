/*
 * Object types for publishing, from Annotation (0) to StateGroup (22); members are numbered by
 * position, so inserting one shifts all that follow.
 */
namespace Zaldaren.Design.Publish
{
    public enum BridgewaterObjectType
    {
        Annotation,
        Button,
        CheckBox,
        DragItem,
        DropArea,
        DropList,
        Emf,
        ExpandingLabel,
        ObjectGroup,
        ScrollArea,
        SequenceControl,
        SlideFrame,
        Swf,
        Text,
        TextInput,
        Video,
        ShuffleGroup,
        VectorShape,
        WebObject,
        Image,
        ImageHotspot,
        Radio,
        StateGroup
    }
}
