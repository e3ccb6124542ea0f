/*
 * Maps a player stage object to the matching design-side object type so publish code can branch on
 * a plain enum value instead of on runtime classes.
 */
using System;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Design.Publish;

public static class StageObjectExtensions {
    /// <summary>
    /// The arms are tried from top to bottom against the object's runtime type. An instance of a
    /// subclass of a listed class is therefore matched by that class's arm. A null argument matches
    /// no type pattern and falls through to the final arm, as does any stage object class not
    /// listed. Both throw InvalidOperationException. Adding a new stage object class requires a new
    /// arm here, or every call with it fails at run time.
    /// </summary>
    public static BridgewaterObjectType GetObjectType(this bwStageObject stageObject) => stageObject switch {
        bwAnnotation                                 => BridgewaterObjectType.Annotation,
        bwObjButton                                  => BridgewaterObjectType.Button,
        bwObjCheckbox                                => BridgewaterObjectType.CheckBox,
        bwObjDragItem                                => BridgewaterObjectType.DragItem,
        bwObjDropArea                                => BridgewaterObjectType.DropArea,
        bwObjDroplist                                => BridgewaterObjectType.DropList,
        bwObjExpandingLabel                          => BridgewaterObjectType.ExpandingLabel,
        bwObjGroup                                   => BridgewaterObjectType.ObjectGroup,
        bwObjImage                                   => BridgewaterObjectType.Image,
        bwObjImageHotspot                            => BridgewaterObjectType.ImageHotspot,
        bwObjRadio                                   => BridgewaterObjectType.Radio,
        bwObjScrollArea                              => BridgewaterObjectType.ScrollArea,
        bwObjSequenceControl                         => BridgewaterObjectType.SequenceControl,
        bwObjSlideFrame                              => BridgewaterObjectType.SlideFrame,
        bwObjSwf                                     => BridgewaterObjectType.Swf,
        bwObjText                                    => BridgewaterObjectType.Text,
        bwObjTextInput                               => BridgewaterObjectType.TextInput,
        bwObjVideo                                   => BridgewaterObjectType.Video,
        bwShuffleGroup                               => BridgewaterObjectType.ShuffleGroup,
        bwStateGroup                                 => BridgewaterObjectType.StateGroup,
        bwVectorShape                                => BridgewaterObjectType.VectorShape,
        bwWebObject                                  => BridgewaterObjectType.WebObject,
        _                                            => throw new InvalidOperationException("Unknown object type")
    };
}
