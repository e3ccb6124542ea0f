/*
 * Connects a labeled drop-down inside a matching drop-down interaction to the player objects built
 * for a slide. AddChild looks up the interaction's scroll area on the player slide and finds its
 * shuffle group. For a drop-list stage object, it replaces the list data with a single item keyed
 * by the choice id, renders the selection text image and then adds the object to the group.
 * GetChild never returns an object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Shapes;
using Zaldaren.DataModel.Storyline.Shapes.Interactions;
using Zaldaren.Design;
using Zaldaren.Design.Accessibility;
using Zaldaren.Design.DataModel.Shapes.Controls;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.LiveCaptioning;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Ai;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Model.TextParagraphs.Converter;
using Zaldaren.Player;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Model;

namespace ElbeLia.DataModel.Shapes.Interactions
{
    [Serializable]
    public sealed class InteractionLabeledDropDown
        : LabeledDropDown<InteractionLabeledDropDownShapeModel>,
            IInteractionLabeledDropDownShape,
            ISerializable
    {
        public InteractionLabeledDropDown()
            : base(new InteractionLabeledDropDownShapeModel()) { }

        public InteractionLabeledDropDown(InteractionLabeledDropDownShapeModel model)
            : base(model) { }

        private InteractionLabeledDropDown(
            SerializationInfo info,
            StreamingContext context
        ) : base(info, context) { }

        /// <summary>
        /// Locates the parent shape's player object by its UniqueKey. Only a scroll area is
        /// searched, and the first shuffle group among its direct objects is returned. The result
        /// is null when the slide, the parent or a matching group is missing.
        /// </summary>
        private bwShuffleGroup GetInteractionGroup(bwSlideBase slideObj)
        {
            if (slideObj != null && this.Parent != null)
            {
                if (slideObj.FindObject(this.Parent.UniqueKey) is bwObjScrollArea scrollArea)
                {
                    foreach (bwStageObject stageObject in scrollArea.Objects.Objects)
                    {
                        if (stageObject is bwShuffleGroup shuffleGroup)
                        {
                            return shuffleGroup;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing is added unless both the shuffle group and an IMatchingDropDownInteractionShape
        /// parent exist. Once both exist, stageObj is added to the group whether or not it is a
        /// drop list.
        /// </summary>
        public void AddChild(IPlayerService service, bwSlideBase slideObj, bwStageObject stageObj)
        {
            var group = this.GetInteractionGroup(slideObj);
            if (group != null)
            {
                var dropdown = this.Parent as IMatchingDropDownInteractionShape;
                if (dropdown != null)
                {
                    if (stageObj is bwObjDroplist list)
                    {
                        var items = new List<bwListItemData>();
                        // The single item keeps the list's current TextData and carries an item
                        // value of the form choices.<id>. For example, if ChoiceIdFromId returns 3
                        // for this shape's UniqueKey, the value is "choices.3".
                        var itemData = new bwListItemData()
                        {
                            TextData = list.Data.TextData,
                            ItemData = $"choices.{dropdown.ChoiceIdFromId(this.UniqueKey)}",
                        };

                        items.Add(itemData);
                        var data = new bwObjectData();
                        data.ItemList = items;

                        var text = service.Factory.CreateTextData();

                        //need to force an update of the dropdown
                        list.Data = data;
                        // The new data object receives fresh text data from the player factory,
                        // while the original text data stays on the item built above.
                        list.Data.TextData = text;

                        // Renders the selection text into the list from the drop-down's text,
                        // format, slide size and right-to-left setting.
                        InteractionBase.SetSelectTextEmf(
                            service,
                            this.DropDown,
                            slideObj,
                            this.DropDown as ITextBaseFormat,
                            this.DropDown.Slide.Size,
                            list,
                            this.DropDown.Text,
                            this.DropDown.RightToLeft
                        );
                    }
                    group.AddObject(stageObj);
                }
            }
        }

        /// <summary>
        /// Child lookup is not supported here; it always returns null.
        /// </summary>
        public bwStageObject GetChild(bwSlideBase slideObj, object tag)
        {
            return null;
        }
    }
}
