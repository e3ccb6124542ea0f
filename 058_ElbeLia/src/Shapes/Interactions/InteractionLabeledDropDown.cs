/*
 * Builds a labeled drop-down shape, saved under the XML name intrLabelDropDown, whose stage object
 * goes into a shuffle group when the player output is built. AddChild asks GetInteractionGroup for
 * the first shuffle group inside the scroll area that has the parent shape's key. For a drop-list
 * object, it then replaces the list's data with one item whose value is "choices." plus the
 * parent's choice id for this shape. Finally it adds the object to the group. Nothing is added
 * unless that group exists and the parent is a matching drop-down interaction.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes.Interactions;

[Serializable]
public sealed class InteractionLabeledDropDown : LabeledDropDown, IInteractionLabeledDropDownShape
{
    public const string LocalName = "intrLabelDropDown";

    protected override XName XName => LocalName;

    public InteractionLabeledDropDown()
    {
    }

    public InteractionLabeledDropDown(InteractionLabeledDropDown other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
    }

    public InteractionLabeledDropDown(XElement xelement, IXContext context)
        : base(xelement, context)
    {
    }

    InteractionLabeledDropDown(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// Returns the first shuffle group among the objects of the stage object found under the
    /// parent's UniqueKey. It returns null when the slide is null, the shape has no parent, the
    /// object found is not a scroll area, or the area holds no shuffle group.
    /// </summary>
    private bwShuffleGroup GetInteractionGroup(bwSlideBase slideObj)
    {
        if (slideObj is not null)
            if (Parent != null)
            {
                var scrollArea = slideObj.FindObject((Parent as ICollectionItem).UniqueKey) as bwObjScrollArea;
                if (scrollArea is not null)
                    foreach (var obj in scrollArea.Objects.Objects)
                        if (obj is bwShuffleGroup shuffleGroup)
                            return shuffleGroup;
            }

        return null;
    }

    public void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
    {
        var group = GetInteractionGroup(slideObj);
        if (group is not null)
            if (Parent is IMatchingDropDownInteractionShape parent)
            {
                if (stageObj is bwObjDroplist list)
                {
                    // The list ends up with exactly one item that pairs the list's original text
                    // data with an id: if ChoiceIdFromId returns 3, the id is "choices.3".
                    var bwData = new bwObjectData { ItemList = [] };
                    var itemData = new bwListItemData
                    {
                        TextData = list.Data.TextData,
                        ItemData = "choices." + parent.ChoiceIdFromId(UniqueKey)
                    };
                    bwData.ItemList.Add(itemData);
                    // The item above read list.Data.TextData before list.Data is replaced, so the
                    // original text lives on only in the item, while the list gets a fresh empty
                    // text data.
                    var newTextData = new bwTextData();
                    list.Data = bwData;
                    list.Data.TextData = newTextData;
                    list.AccLabel = UniqueKey;
                    InteractionBase.SetSelectTextEmf(service, DropDown, slideObj, DropDown as ITextBaseFormat, DropDown.Slide.Size, list,
                        DropDown.Text, ((Zaldaren.Design.Shapes.ITextBoxBase)DropDown).RightToLeft);
                }

                // Stage objects that are not drop lists are added to the group unchanged.
                group.AddObject(stageObj);
            }
    }

    /// <summary>
    /// Always returns null, whatever the slide or tag.
    /// </summary>
    public bwStageObject GetChild(bwSlideBase slideObj, object tag)
    {
        return null;
    }
}
