/*
 * Defines the sequence drag-and-drop item, a word-bank item stored under "seqDragDropItem" and
 * painted by SequenceDragDropItemLayer. It is hidden from the timeline and cannot be formatted.
 * Its publish hooks add nothing of their own: the stage-object data hook returns null, the publish
 * path is empty and no player events are added.
 */
using Zaldaren;
using System;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class SequenceDragDropItem : WordBankItem, ISequenceDragDropItemShape
{
    public new const string LocalName = "seqDragDropItem";
    protected override System.Xml.Linq.XName XName => LocalName;

    public override bool CanPublish => true;

    /// <summary>
    /// The base method still runs, but its result is discarded and null is returned.
    /// </summary>
    protected override Zaldaren.Bridgewater.Player.Objects.Data.bwObjectData CreateStageObjectDataInstance(Zaldaren.Design.Publish.Player.ObjectDataEventArgs2 e) { base.CreateStageObjectDataInstance(e);  return null;}

    public override string GetPublishPath() { return string.Empty; }
      
    protected override void AddPlayerEventsCore(Zaldaren.Player.IPlayerService service, 
        Zaldaren.Bridgewater.Player.Objects.IPlayerTimeline timeLine, 
                          Zaldaren.Bridgewater.Player.Objects.StageObjects.bwStageObject stageObj)
    {
    }

    public SequenceDragDropItem()
    {
    }

    public SequenceDragDropItem(SequenceDragDropItem other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    public SequenceDragDropItem(System.Xml.Linq.XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// This private constructor is used by runtime serialization to rebuild the item.
    /// </summary>
    SequenceDragDropItem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    public override void Initialize(ISlideBase slide)
    {
      base.Initialize(slide);
      // Set after base.Initialize, so this value replaces whatever the base assigned.
      ShowInTimeline = false;
    }

    public override bool CanFormat { get { return false; } }

    protected override System.Type LayerType => typeof(SequenceDragDropItemLayer);

    protected override bool UsesTimeline { get { return false; } }
  }
